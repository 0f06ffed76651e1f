/*
 * Turns a parsed userscript's metadata into an IUserscript. It picks the injection point, copies
 * the name, content and URL patterns into a UserscriptBuilder, and fills and attaches the caller's
 * API settings. It then adds each resource and required script before building. The passed
 * apiSettings object is modified in place, so the caller sees these changes.
 */
namespace Sollenix.Service.Userscripts
{
    using System.Runtime.CompilerServices;
    using Sollenix.Filter.Rules;
    using Sollenix.Filter.Userscripts;
    using Sollenix.Global.Model.Userscripts;

    public static class UserscriptBuilderHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IUserscript BuildUserscript(UserscriptInfo userscriptInfo, UserscriptApiSettings apiSettings)
        {
            // Document end is the fallback when RunAt is null or matches neither constant, so an
            // unrecognised string still yields DocumentEnd.
            var defaultRunat = DocumentLocation.DocumentEnd;

            var runAt = userscriptInfo.Meta.RunAt;
            if (runAt != null)
            {
                if (runAt == UserScript.RunAtDocumentEndValue)
                {
                    defaultRunat = DocumentLocation.DocumentEnd;
                }
                else if (runAt == UserScript.RunAtDocumentStartValue)
                {
                    defaultRunat = DocumentLocation.DocumentStart;
                }
            }

            var builder = UserscriptBuilder.NewBuilder();

            builder.SetName(userscriptInfo.Meta.Name);
            builder.SetRunAt(defaultRunat);
            builder.SetContent(userscriptInfo.Meta.Content);
            builder.SetInclude(userscriptInfo.Meta.Include);
            builder.SetExclude(userscriptInfo.Meta.Exclude);
            builder.SetMatch(userscriptInfo.Meta.Match);
            builder.SetGrant(userscriptInfo.Meta.Grant);

            // Unlike the location choice above, the raw RunAt string is copied even when it
            // matches neither constant. A null or empty value leaves the existing setting
            // untouched.
            if (!string.IsNullOrEmpty(userscriptInfo.Meta.RunAt))
            {
                apiSettings.RunAt = userscriptInfo.Meta.RunAt;
            }

            apiSettings.UniqueName = userscriptInfo.Meta.Name;
            apiSettings.UserscriptVersion = userscriptInfo.Meta.Version;

            builder.SetUserscriptApiSettings(apiSettings);

            // Resource and Require are iterated without a null check, so both must be non-null
            // collections.
            foreach (var resource in userscriptInfo.Meta.Resource)
            {
                builder.AddResource(resource.ResourceName, resource.Content);
            }

            foreach (var require in userscriptInfo.Meta.Require)
            {
                builder.AddRequire(require.RequiresContent);
            }

            return builder.Build();
        }
    }
}
