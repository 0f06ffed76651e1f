using System;
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using pb = global::Google.Protobuf;
using pbr = global::Google.Protobuf.Reflection;

namespace Sollenix.Global.Model.Protobuf {
  /// <summary>Holder for reflection information.</summary>
  public static class DomainReflection {
    #region Descriptor
    /// <summary>File descriptor.</summary>
    public static pbr::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbr::FileDescriptor descriptor;

    static DomainReflection() {
      // The pieces are joined before decoding, so only the joined text has to be valid Base64.
      byte[] descriptorData = global::System.Convert.FromBase64String(
      string.Concat(
        "ChJQcm90b2J1Zi9Eb20ucHJvdG8aGlByb3RvYnVmL0Zyb3p0QmxvY2tTdGF0",
        "dXMucHJvdG8iNAoGRG9tYWluEgsKA1VpZBgBIAEoCRIMCgROYW1lGAIgASgJ",
        "Eg8KB0VuYWJsZWQYAyABKAgiMwoLRG9tYWluc0xpc3QSCwoDVWlkGAEgASgJ",
        "Eg4KBkRvbWFpbhgCIAEoCRIKCgJJZBgDIAEoCUI0qgIxQWRndWFyZC5HbG9i",
        "YWwuTW9kZWwuUHJvdG9idWYuU2hhcmVkLCBWZXJzaW9uPTIuMGIGcHJvdG8z"));
      // Order matters: entry i binds to MessageTypes[i]. So Domain.Descriptor reads index 0 and
      // DomainsList sits at 1. Each name array lists CLR properties in the message's field order.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[0],
          new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::Sollenix.Global.Model.Protobuf.Domain), global::Sollenix.Global.Model.Protobuf.Domain.Parser, new[]{ "Uid", "Name", "Enabled" }, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::Sollenix.Global.Model.Protobuf.DomainsList), global::Sollenix.Global.Model.Protobuf.DomainsList.Parser, new[]{ "Uid", "Enabled", "Id" }, null, null, null)
          }));
    }
    #endregion

  }
}
