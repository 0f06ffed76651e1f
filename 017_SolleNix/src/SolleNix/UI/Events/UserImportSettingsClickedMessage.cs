/*
 * A ClientMessage with no constructor; EntireConfiguration and UserConfigurationUrl stay null
 * until the publisher sets them.
 */
using Sollenix.Commons.Model.Settings;

namespace Sollenix.UI.Events
{
    public class UserImportSettingsClickedMessage: ClientMessage
    {
        public EntireConfiguration EntireConfiguration { get; set; }

        public string UserConfigurationUrl { get; set; }
    }
}
