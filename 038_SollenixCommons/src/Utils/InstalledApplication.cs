using System.Runtime.Serialization;
using SolleNix.Utils.Windows.Models;

namespace Sollenix.Commons.Utils
{
    /// <summary>
    /// An application installed on this computer as the service reports it to its clients (IUiApplicationApiFacade),
    /// with the members its mappers, the application meta services and the browser service read.
    /// </summary>
    [DataContract]
    public class InstalledApplication : IInstalledApplication
    {
        [DataMember]
        public string AppName { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Path { get; set; }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string[] ProgramFileNames { get; set; }

        [DataMember]
        public string FileDescription { get; set; }

        [DataMember]
        public string IconBase64 { get; set; }

        [DataMember]
        public bool IsBrowser { get; set; }

        /// <summary>
        /// Whether the application was found and read; the meta services keep an application's metadata otherwise.
        /// </summary>
        [DataMember]
        public bool IsValid { get; set; }
    }
}
