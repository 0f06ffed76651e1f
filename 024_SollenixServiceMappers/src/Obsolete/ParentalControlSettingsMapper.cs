/*
 * Copies the list of managed Windows users between the two parental control models, carrying each
 * user's name and protection flag.
 */
using System.Linq;
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Models;

namespace Sollenix.Service.Mappers.Obsolete
{
    public class ParentalControlSettingsMapper : AutoMapper<Global.Model.Settings.ParentalControlSettings, Models.ParentalControlSettings>
    {
        protected override void MapInternal(Global.Model.Settings.ParentalControlSettings source, Models.ParentalControlSettings target)
        {
            var managedUsers = source.ManagedUsers;
            if (managedUsers != null)
            {
                // Each user is rebuilt as a new object, and a null name becomes an empty string.
                // With no users in the source, the target's list is left untouched.
                target.UsersProxy = managedUsers
                    .Select(u => new User()
                    {
                        UserName = u.Name ?? string.Empty,
                        Enabled = u.IsProtected,
                    })
                    .ToList();
            }
        }

        protected override void MapInternal(Models.ParentalControlSettings source, Global.Model.Settings.ParentalControlSettings target)
        {
            var users = source.UsersProxy;
            if (users != null)
            {
                // Names are copied as they are, nulls included.
                target.ManagedUsers = users
                    .Select(u => new WindowsUser()
                    {
                        Name = u.UserName,
                        IsProtected = u.Enabled,
                    })
                    .ToList();
                return;
            }

            // Unlike the forward direction, a missing source list clears the target to an empty
            // list.
            target.ManagedUsers = [];
        }
    }
}
