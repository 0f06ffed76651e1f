/*
 * Builds, once per process, the file-level Protocol Buffers descriptor from which the License,
 * LicenseOperationalResult, TrialInfo, SubscriptionInfo and LicenseInfo messages and five enums
 * read their schema. The static constructor decodes serialized descriptor bytes from Base64. It
 * hands them, with the descriptors of two imported files and the CLR type mapping, to
 * FileDescriptor.FromGeneratedCode. Each message's Descriptor property then indexes MessageTypes
 * by that message's position in the mapping.
 */
namespace SolleNix.Sciter.Types
{
    using pbr = global::Google.Protobuf.Reflection;

    public static class LicenseReflection
    {
        #region Descriptor

        public static pbr::FileDescriptor Descriptor
        {
            get { return descriptor; }
        }

        private static global::Google.Protobuf.Reflection.FileDescriptor descriptor;

        /// <summary>
        /// Runs before the first read of Descriptor. If decoding or building throws, the type
        /// initializer fails and every later use of the class throws TypeInitializationException.
        /// </summary>
        static LicenseReflection()
        {
            // The results of these calls are joined in exactly this order into one Base64 string.
            // FromBase64String throws FormatException if the joined text is not valid Base64.
            byte[] descriptorData = System.Convert.FromBase64String(
                la.lb.fF() +
                la.lb.ff() +
                la.lb.fG() +
                la.lb.fg() +
                la.lb.fH() +
                la.lb.fh() +
                la.lb.fI() +
                la.lb.fi() +
                la.lb.fJ() +
                la.lb.fj() +
                la.lb.fK() +
                la.lb.fk() +
                la.lb.fL() +
                la.lb.fl() +
                la.lb.fM() +
                la.lb.fm() +
                la.lb.fN() +
                la.lb.fn() +
                la.lb.fO() +
                la.lb.fo() +
                la.lb.fP() +
                la.lb.fp() +
                la.lb.fQ() +
                la.lb.fq() +
                la.lb.fR() +
                la.lb.fr() +
                la.lb.fS() +
                la.lb.fs() +
                la.lb.fT() +
                la.lb.ft() +
                la.lb.fU() +
                la.lb.fu() +
                la.lb.fV() +
                la.lb.fv() +
                la.lb.fW() +
                la.lb.fw() +
                la.lb.BH());
            // The imported Timestamp and OperationResult descriptors are built first through their
            // own static properties. Message entries must follow the order the descriptor
            // declares, because positions here are the indexes used as MessageTypes[1], [2] and
            // [3] in the message classes. In each entry the first string array names the
            // properties in field order and the second, where given, names the oneofs.
            descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
                new pbr::FileDescriptor[] { global::SolleNix.Sciter.Types.TimestampReflection.Descriptor, global::SolleNix.Sciter.Types.OperationResultReflection.Descriptor, },
                new pbr::GeneratedClrTypeInfo(new[] {typeof(global::SolleNix.Sciter.Types.LicenseType), typeof(global::SolleNix.Sciter.Types.LicenseStatus), typeof(global::SolleNix.Sciter.Types.TrialStatus), typeof(global::SolleNix.Sciter.Types.TrialType), typeof(global::SolleNix.Sciter.Types.SubscriptionState), }, null, new pbr::GeneratedClrTypeInfo[] {
                    new pbr::GeneratedClrTypeInfo(typeof(global::SolleNix.Sciter.Types.License), global::SolleNix.Sciter.Types.License.Parser, new[]{ la.lb.fX(), la.lb.fx(), la.lb.fY(), la.lb.fy(), la.lb.fZ(), la.lb.fz() }, new[]{ la.lb.fX(), la.lb.fx(), la.lb.fY(), la.lb.fz() }, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::SolleNix.Sciter.Types.LicenseOperationalResult), global::SolleNix.Sciter.Types.LicenseOperationalResult.Parser, new[]{ la.lb.DU(), la.lb.GA() }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::SolleNix.Sciter.Types.TrialInfo), global::SolleNix.Sciter.Types.TrialInfo.Parser, new[]{ la.lb.Ga(), la.lb.GB(), la.lb.Gb() }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::SolleNix.Sciter.Types.SubscriptionInfo), global::SolleNix.Sciter.Types.SubscriptionInfo.Parser, new[]{ la.lb.GC(), la.lb.Gc() }, null, null, null, null),
                    new pbr::GeneratedClrTypeInfo(typeof(global::SolleNix.Sciter.Types.LicenseInfo), global::SolleNix.Sciter.Types.LicenseInfo.Parser, new[]{ la.lb.GD(), la.lb.Gd(), la.lb.GE(), la.lb.Ge() }, new[]{ la.lb.GE() }, null, null, null)
                }));
        }
        #endregion
    }
}
