/*
 * Builds the protobuf file descriptor for the authentication messages once per process from
 * embedded serialized bytes, and exposes it so UserAuthState can look up its message descriptor at
 * index 0.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace Sollenix.Service.Models {

  /// <summary>Reflection-based registration of this file</summary>
  public static partial class AuthReflection {
    #region Descriptor
    private static pbr::FileDescriptor descriptor;
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    static AuthReflection() {
      // The static constructor runs before the first read of Descriptor, so callers never see it
      // unset.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "CgpBdXRoLnByb3RvGhVBcHBzTWFuYWdlbWVudC5wcm90byIQCg5Vc2VyQXV0",
            "aFR8ITTqLjWSDDByFUtkItfyAY1DBdqDBcKqjk15yjQ="));
      // No dependencies are passed, and the single type entry binds UserAuthState, its parser and
      // its Email property to the descriptor's first message.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Sollenix.Service.Models.UserAuthState), global::Sollenix.Service.Models.UserAuthState.Parser, new[]{ "Email" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
