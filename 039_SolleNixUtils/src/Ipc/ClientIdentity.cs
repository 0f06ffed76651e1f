namespace SolleNix.Utils.Ipc
{
    using System;
    using System.Diagnostics;
    using System.Runtime.Serialization;
    using System.Security.Principal;

    /// <summary>
    /// Who a client of the service is: its type, process, user and folders. The client makes it
    /// with Create and sends it on Connect; the service sets the id it knows the client by.
    /// </summary>
    [DataContract]
    public class ClientIdentity
    {
        [DataMember]
        public string Id { get; private set; }

        [DataMember]
        public string TypeName { get; private set; }

        [DataMember]
        public int ProcessId { get; private set; }

        [DataMember]
        public string Sid { get; private set; }

        [DataMember]
        public string AppDataFolderPath { get; private set; }

        [DataMember]
        public string LocalAppDataFolderPath { get; private set; }

        public static ClientIdentity Create(string typeName)
        {
            return new ClientIdentity
            {
                TypeName = typeName,
                ProcessId = Process.GetCurrentProcess().Id,
                Sid = GetCurrentSid(),
                AppDataFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                LocalAppDataFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData)
            };
        }

        public void SetId(string id)
        {
            Id = id;
        }

        private static string GetCurrentSid()
        {
            try
            {
                return WindowsIdentity.GetCurrent().User?.Value;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
