/*
 * Exposes generated protobuf repeated fields as List properties. Each getter returns a new list
 * built from the field, and each setter clears the field and refills it through one shared SetAll
 * helper.
 */
using System.Collections.Generic;
using System.Linq;

namespace Sollenix.Service.Models
{
    /// <summary>
    /// List views of generated repeated fields, as 024's mappers read and set them.
    /// </summary>
    public sealed partial class ParentalControlSettings
    {
        public List<User> UsersProxy
        {
            // Changes made to the returned list do not reach Users; assign the property again to
            // store them.
            get => Users.ToList();
            set => SetAll(Users, value);
        }

        internal static void SetAll<T>(Google.Protobuf.Collections.RepeatedField<T> field, IEnumerable<T> value)
        {
            field.Clear();
            // A null value leaves the field empty instead of throwing.
            if (value != null)
            {
                field.AddRange(value);
            }
        }
    }

    public sealed partial class DnsProtectionSettings
    {
        public List<DnsServer> CustomDnsServersProxy
        {
            get => CustomDnsServers.ToList();
            set => ParentalControlSettings.SetAll(CustomDnsServers, value);
        }
    }
}
