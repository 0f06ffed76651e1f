/*
 * Builds, once per process when the class is first used, the protobuf file descriptor that
 * reflection uses for the Tracker message.
 */
using Google.Protobuf;
using Google.Protobuf.Collections;
using Google.Protobuf.Reflection;
using System;
using Sollenix.Commons;
using Sollenix.Commons.Contracts;

namespace Sollenix.Service.Models
{
	/// <summary>Holder for reflection information of the tracker message.</summary>
	public static class TrackerReflection
	{
		#region Descriptor

        #pragma warning disable CS0612
        #pragma warning disable CS0616
        public static global::Google.Protobuf.Reflection.FileDescriptor Descriptor => descriptor;

        /// <summary>
        /// The concatenated results of four calls are decoded from Base64 into the serialized
        /// descriptor. The empty array means the file has no dependencies, and the six-entry array
        /// lists the CLR property names the library binds to the message's fields in order.
        /// </summary>
        private static global::Google.Protobuf.Reflection.FileDescriptor descriptor = global::Google.Protobuf.Reflection.FileDescriptor.FromGeneratedCode(
            System.Convert.FromBase64String(
                ka.ou.jJ() + ka.ou.jj() + ka.ou.jK() + ka.ou.jk()),
            new global::Google.Protobuf.Reflection.FileDescriptor[] { },
            new global::Google.Protobuf.Reflection.GeneratedClrTypeInfo(null, null, new global::Google.Protobuf.Reflection.GeneratedClrTypeInfo[] {
                    new global::Google.Protobuf.Reflection.GeneratedClrTypeInfo(
                        typeof(global::Sollenix.Service.Models.Tracker),
                        global::Sollenix.Service.Models.Tracker.Parser,
                        new[]
                        {
                            ka.ou.IL(),
                            ka.ou.M(),
                            ka.ou.jL(),
                            ka.ou.FP(),
                            ka.ou.jl(),
                            ka.ou.Q(),
                        }, null, null, null, null)
                }));

		#endregion
	}
}
