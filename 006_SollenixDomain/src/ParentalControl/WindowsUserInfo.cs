/*
 * Holds one Windows user's account name, display name, image path and boolean status as a
 * serializable data contract.
 */
using System.Runtime.Serialization;

namespace Sollenix.Domain.ParentalControl
{
    [DataContract]
    public class WindowsUserInfo
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public string ImagePath { get; set; }

        [DataMember]
        public bool Status { get; set; }
    }
}
