using System.Collections.Generic;
using System.Linq;

namespace Sollenix.Service.Models
{
    /// <summary>
    /// List view of the generated repeated field, as 024's ParentalControlSettingsMapper reads and sets it.
    /// </summary>
    public sealed partial class ParentalControlSettings
    {
        public List<User> UsersProxy
        {
            get => Users.ToList();
            set
            {
                Users.Clear();
                if (value != null)
                {
                    Users.AddRange(value);
                }
            }
        }
    }
}
