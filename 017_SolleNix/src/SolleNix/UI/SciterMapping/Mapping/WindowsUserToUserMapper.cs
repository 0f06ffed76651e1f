/*
 * Maps a Windows user to and from the UI User through MapperBase. Name pairs with UserName and
 * IsProtected pairs with Enabled.
 */
namespace Sollenix.UI.SciterMapping.Mapping
{
    using SolleNix.Utils.HashUtils;

    using Sollenix.Commons.Mapping;
    using Sollenix.Global.Model.Settings;

    using SolleNix.Sciter.Types;

    [CreatesMappingFor(typeof(User))]
    [SupportedVersionHash(-462701342)]
    public class WindowsUserToUserMapper : MapperBase<WindowsUser, User>
    {
        protected override void MapInternal(WindowsUser source, User target)
        {
            target.UserName = source.Name;
            // A user shown as enabled in the UI is a protected user in the model.
            target.Enabled = source.IsProtected;
        }

        [CreatesMappingFor(typeof(User))]
        protected override void MapInternal(User source, WindowsUser target)
        {
            target.Name = source.UserName;
            target.IsProtected = source.Enabled;
        }
    }
}
