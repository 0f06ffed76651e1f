/*
 * Decodes the embedded descriptor bytes for the browser settings schema into a protobuf file
 * descriptor. It registers one enum and two message classes, so BrowsersList and Browser can fetch
 * their descriptors by index.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Sollenix.Service.Models {

  /// <summary>Reflection-based registration of this file</summary>
  public static partial class BrowserAssistantSettingsReflection {
    #region Descriptor
    private static pbr::FileDescriptor descriptor;
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    static BrowserAssistantSettingsReflection() {
      // Runs once, before Descriptor is first read. The joined Base64 pieces form the serialized
      // descriptor and must be kept intact as a whole.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CiBCcm93c2VyQXNzaXN0YW50U2V0dGluZ3MucHJvdG8iLAoOQnJvd3NlcnNM",
            "aXN0EgwKA1VJRBgBIAEoCUICSAESAiABKAssCgdCcm93c2VyEgIgASgJEgIg",
            "ASgJEgIgASgOMhsuQnJvd3NlckFwcGxpY2F0aW9uU3RhdGUqRAobQnJvd3Nl",
            "ckFwcGxpY2F0aW9uU3RhdGUSEQoNTk9UX1JVTk5JTkcQABIPCgtSVU5OSU5H",
            "X09OEAFiBnByb3RvMw=="));
      // Order matters here: BrowsersList comes first and Browser second, matching the MessageTypes
      // indexes those classes read. BrowserApplicationState is passed as the file's enum type.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Sollenix.Service.Models.BrowserApplicationState), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Sollenix.Service.Models.BrowsersList), global::Sollenix.Service.Models.BrowsersList.Parser, new[]{ "Uid", "BrowsersProxy" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Sollenix.Service.Models.Browser), global::Sollenix.Service.Models.Browser.Parser, new[]{ "Uid", "Name", "Id", "State" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
