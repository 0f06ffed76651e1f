#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace SolleNix.Sciter.Types {

  /// <summary>Holder for reflection information generated from application_settings.proto</summary>
  public static class ApplicationSettingsReflection {
    #region Descriptor
    /// <summary>File descriptor for application_settings.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    /// <summary>
    /// Set only by the static constructor, which runs before Descriptor can be read.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    static ApplicationSettingsReflection() {
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "ChxhcHBsaWNhdGlvbl9zZXR0aW5ncy5wcm90bxIPQWRHdWFyZC5TY2l0ZXIi",
            "8QEKF0FwcGxpY2F0aW9uU2V0dGluZ3NEdG9EYXRhEkQKA2xvZxgBIAEoDjI3",
            "LkFkR3VhcmQuU2NpdGVyLkFwcGxpY2F0aW9uU2V0dGluZ3NEdG9EYXRhLkxv",
            "Z0xldmVsEi0KBHRoZW1lGAIgASgOMh8uQWRHdWFyZC5TY2l0ZXIuQ29sb3JU",
            "aGVtZRI/CgpmaWx0ZXJzX3YyGAMgASgOMisuQWRHdWFyZC5TY2l0ZXIuQXBw",
            "bGljYXRpb25TZXR0aW5nc0R0b0RhdGEuSW50ZXJ2YWwiLgoITG9nTGV2ZWwS",
            "CAoETlVMTBAAEgsKB0RFQlVHSU5HIGQSCAoESU5GTx0yIg8KCEludGVydmFs",
            "EgMKAlYxIhgKCkNvbG9yVGhlbWUSCgoGU3lzdGVtIpQBChpBcHBsaWNhdGlv",
            "blNjaGVkdWxlckR0b0RhdGESRAoJZnJlcXVlbmN5GAEgASgOMjEuQWRHdWFy",
            "ZC5TY2l0ZXIuQXBwbGljYXRpb25TY2hlZHVsZXJEdG9EYXRhLkZyZXF1ZW5j",
            "eSIkCglGcmVxdWVuY3kSCAoETU9OVEgQABIICgRXRUVLEAFiBnByb3RvMw=="));
      // The empty array means the descriptor imports no other files. The enum types and the
      // property names are matched in order to the descriptor's enums and fields. The second name
      // array lists the message's single oneof.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(
              new[] { typeof(global::SolleNix.Sciter.Types.LogLevel), typeof(global::SolleNix.Sciter.Types.FilterUpdateInterval), typeof(global::SolleNix.Sciter.Types.UpdateChannel), typeof(global::SolleNix.Sciter.Types.ColorTheme), typeof(global::SolleNix.Sciter.Types.SystemColorTheme), },
              (pb::Extension[])null,
              new pbr::GeneratedClrTypeInfo[] {
                new pbr::GeneratedClrTypeInfo(typeof(global::SolleNix.Sciter.Types.ApplicationSettings), global::SolleNix.Sciter.Types.ApplicationSettings.Parser,
                    new[] { "Field1", "Field2", "Field3", "Field4", "Field5", "Field6", "Field7", "Field8", "Field9", "Field10", "Field11" },
                    new[] { "Field5" },
                    null, null, null)
              }));
    }
    #endregion

  }
}

#endregion Designer generated code
