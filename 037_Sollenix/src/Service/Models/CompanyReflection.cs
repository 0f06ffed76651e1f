/*
 * Builds the protobuf file descriptor for the Company message once, in the static constructor, and
 * exposes it through Descriptor so Company's reflection and parsing can use it.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Google.Protobuf;
using Google.Protobuf.Reflection;
using pbr = global::Google.Protobuf.Reflection;

namespace Sollenix.Service.Models
{
    /// <summary>Holder for reflection information generated from company.proto</summary>
    public static class CompanyReflection
    {
        #region Descriptor

        /// <summary>
        /// Assigned only in the static constructor, which the runtime runs before the first read of
        /// Descriptor.
        /// </summary>
        private static Google.Protobuf.Reflection.FileDescriptor descriptor;

        public static Google.Protobuf.Reflection.FileDescriptor Descriptor
        {
            get { return descriptor; }
        }

        static CompanyReflection()
        {
            byte[] descriptorData = System.Convert.FromBase64String(
                string.Concat("CompanyDescriptorData"));
            // The empty array means no dependent descriptor files; Company is registered with its
            // parser, five property names and two oneof names.
            descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
                new pbr::FileDescriptor[] { },
                new pbr::GeneratedClrTypeInfo(null, null, new pbr::GeneratedClrTypeInfo[]
                {
                    new pbr::GeneratedClrTypeInfo(typeof(Company), Company.Parser,
                        new[] { "Field1", "Field2", "Field3", "Field4", "Field5" },
                        new[] { "Field4", "Field5" },
                        null, null, null)
                }));
        }

        #endregion Descriptor
    }
}
