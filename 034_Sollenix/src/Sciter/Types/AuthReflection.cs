/*
 * Builds the protobuf file descriptor for Auth.proto once, from five concatenated string pieces
 * that are Base64-decoded into the serialized descriptor, and exposes it through Descriptor. The
 * descriptor is linked to OperationResultReflection's descriptor as a dependency and binds the
 * UserAuthState and UserAuthStateOperationalResult classes to it.
 */
using System;

namespace SolleNix.Sciter.Types {
  /// <summary>Holder for reflection information generated from Auth.proto</summary>
  public static class AuthReflection {

    #region Descriptor
    /// <summary>File descriptor for Auth.proto</summary>
    public static Google.Protobuf.Reflection.FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static Google.Protobuf.Reflection.FileDescriptor descriptor;

    /// <summary>
    /// The static constructor runs before the first access to Descriptor, so the getter never sees
    /// an unset field.
    /// </summary>
    static AuthReflection() {
      // The type-info entries must follow the order of the messages in the decoded descriptor, and
      // each name array lists that message's properties.
      descriptor = Google.Protobuf.Reflection.FileDescriptor.FromGeneratedCode(
          System.Convert.FromBase64String(la.lb.DR() + la.lb.Dr() + la.lb.DS() + la.lb.Ds() + la.lb.DT()),
          new Google.Protobuf.Reflection.FileDescriptor[] { global::SolleNix.Sciter.Types.OperationResultReflection.Descriptor, },
          new Google.Protobuf.Reflection.GeneratedClrTypeInfo(null, null, new Google.Protobuf.Reflection.GeneratedClrTypeInfo[] {
            new Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(global::SolleNix.Sciter.Types.UserAuthState), global::SolleNix.Sciter.Types.UserAuthState.Parser, new[]{ "Status" }, null, null, null, null),
            new Google.Protobuf.Reflection.GeneratedClrTypeInfo(typeof(global::SolleNix.Sciter.Types.UserAuthStateOperationalResult), global::SolleNix.Sciter.Types.UserAuthStateOperationalResult.Parser, new[]{ "Result", "AuthState" }, null, null, null, null),
          }));
    }
    #endregion

  }

}
