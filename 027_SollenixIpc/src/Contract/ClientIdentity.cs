using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Security.Principal;

namespace Sollenix.Ipc.Contract
{
    /// <summary>
    /// Who a connecting client is: its type, process and user. The client creates it in Connect;
    /// the service keeps it per client id.
    /// </summary>
    [DataContract]
    public class ClientIdentity
    {
        /// <summary>Client id the service assigned (the ClientId header)</summary>
        [DataMember]
        public string Id { get; private set; }

        /// <summary>Full type name of the client class</summary>
        [DataMember]
        public string TypeName { get; private set; }

        /// <summary>Client process id</summary>
        [DataMember]
        public int ProcessId { get; private set; }

        /// <summary>SID of the user who runs the client</summary>
        [DataMember]
        public string Sid { get; private set; }

        /// <summary>The user's roaming AppData folder</summary>
        [DataMember]
        public string AppDataFolderPath { get; private set; }

        /// <summary>The user's local AppData folder</summary>
        [DataMember]
        public string LocalAppDataFolderPath { get; private set; }

        /// <summary>
        /// Creates the identity of the current process for a client of the given type.
        /// </summary>
        public static ClientIdentity Create(string typeName)
        {
            string sid = null;
            try
            {
                using (var identity = WindowsIdentity.GetCurrent())
                {
                    sid = identity.User?.Value;
                }
            }
            catch (Exception)
            {
                // No Windows identity (another platform): the service falls back to its defaults.
            }

            return new ClientIdentity
            {
                TypeName = typeName,
                ProcessId = Process.GetCurrentProcess().Id,
                Sid = sid,
                AppDataFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                LocalAppDataFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)
            };
        }

        /// <summary>Sets the client id</summary>
        public void SetId(string id)
        {
            Id = id;
        }
    }
}
