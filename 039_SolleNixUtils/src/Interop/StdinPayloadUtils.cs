using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using System.Text;

namespace SolleNix.Utils.Interop
{
    /// <summary>
    /// Provides methods to transfer data from one System.Diadnostics.Process to another via output and input streams
    /// </summary>
    public abstract class StdinPayloadUtils
    {
        private static readonly byte[] PayloadStartMarker = Encoding.ASCII.GetBytes(@"PAYLOAD-START");
        private static readonly byte[] PayloadEndMarker = Encoding.ASCII.GetBytes(@"PAYLOAD-END");

        /// <summary>
        /// Sends data to the specified process via output stream
        /// </summary>
        /// <param name="process">Process to send data to</param>
        /// <param name="payloadStream">Data to send</param>
        public static void WriteToStdin(Process process, Stream payloadStream)
        {
            // Copies in 256-byte chunks; a short read writes only the l bytes actually read.
            const int BAsize = 256;

            process.StandardInput.AutoFlush = true;
            process.StandardInput.BaseStream.Write(PayloadStartMarker, 0, PayloadStartMarker.Length);


            // Reads from the stream's current position, so the caller must rewind it first;
            // CreateStream already does.
            for (int i = 0; i < payloadStream.Length; i += BAsize)
            {
                var ba = new byte[BAsize];

                var l = payloadStream.Read(ba, 0, BAsize);

                if (l == 0)
                    break;

                process.StandardInput.BaseStream.Write(ba, 0, l);
            }

            process.StandardInput.BaseStream.Write(PayloadEndMarker, 0, PayloadEndMarker.Length);

            // Closing stdin signals end of input, letting the receiver's ReadToEnd return.
            process.StandardInput.Close();
        }

        /// <summary>
        /// Gets data from the specified process via input stream
        /// </summary>
        /// <typeparam name="T">Type of data object</typeparam>
        /// <param name="process">Process to get data from</param>
        public static T ReadFromStdin<T>(Process process) where T : class
        {
            // Blocks until the process closes its output, so the writer must finish before this
            // returns.
            var tsObj = process.StandardOutput.ReadToEnd();

            const string start = @"PAYLOAD-START";
            const string end = @"PAYLOAD-END";

            // Payload between the markers is read as Base64 text; if the start marker is missing,
            // IndexOf gives -1 and the slice begins at offset 12.
            var sIdx = tsObj.IndexOf(start) + start.Length;
            // The minus one drops the single character before the end marker, such as a newline
            // written by the sender.
            var eIdx = tsObj.IndexOf(end) - 1;

            var ms = new MemoryStream(Convert.FromBase64String(tsObj.Substring(sIdx, eIdx - sIdx)));

            var serializer = new DataContractSerializer(typeof(T));

            var taggedTaskObj = serializer.ReadObject(ms) as T;

            return taggedTaskObj;
        }

        /// <summary>
        /// Creates memory stream for the specified data object. Used to serialize data.
        /// </summary>
        /// <summary>
        /// The child's side of WriteToStdin: reads this process's standard input to its end and
        /// deserializes the payload between the markers; null when no whole payload came.
        /// </summary>
        public static T ReadFromStdin<T>() where T : class
        {
            var input = new MemoryStream();
            using (var stdin = Console.OpenStandardInput())
            {
                stdin.CopyTo(input);
            }

            var bytes = input.ToArray();
            var start = IndexOf(bytes, PayloadStartMarker, 0);
            var end = start < 0 ? -1 : IndexOf(bytes, PayloadEndMarker, start + PayloadStartMarker.Length);
            if (end < 0)
            {
                return null;
            }

            var payloadStart = start + PayloadStartMarker.Length;
            var serializer = new DataContractSerializer(typeof(T));
            return serializer.ReadObject(new MemoryStream(bytes, payloadStart, end - payloadStart)) as T;
        }

        private static int IndexOf(byte[] data, byte[] marker, int from)
        {
            for (var i = from; i <= data.Length - marker.Length; i++)
            {
                var found = true;
                for (var j = 0; j < marker.Length && found; j++)
                {
                    found = data[i + j] == marker[j];
                }

                if (found)
                {
                    return i;
                }
            }

            return -1;
        }

        public static Stream CreateStream(object payloadObj)
        {
            var ms = new MemoryStream();

            // A null payload is serialized as type object.
            var serializer = new DataContractSerializer(payloadObj == null ? typeof(object) : payloadObj.GetType());

            serializer.WriteObject(ms, payloadObj);

            ms.Position = 0;

            return ms;
        }
    }
}
