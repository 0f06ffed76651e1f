/*
 * Hands the sensitivity conversions, enum to display text and back, straight to
 * ParentalControlHelper.
 */
using Sollenix.Global.Model.Enums;
using Sollenix.Helpers;

namespace Sollenix
{
    /// <summary>
    /// The parental-control screens' sensitivity texts, as ParentalControlHelper gives them
    /// </summary>
    public partial class App
    {
        public static string GetSensitivityLevelTextRepresentation(ParentalControlSensitivity sensitivity)
        {
            return ParentalControlHelper.GetSensitivityLevelTextRepresentation(sensitivity);
        }

        /// <summary>
        /// The reverse of the method above. What an unrecognised text yields is decided by the
        /// helper.
        /// </summary>
        public static ParentalControlSensitivity GetSensitivityFromText(string sensitivityText)
        {
            return ParentalControlHelper.GetSensitivityFromText(sensitivityText);
        }
    }
}
