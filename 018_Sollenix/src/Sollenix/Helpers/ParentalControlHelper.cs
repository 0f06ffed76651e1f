/*
 * Translates between parental-control sensitivity values and their localized display texts, using
 * one static dictionary keyed by resource text after WorkaroundUtils rewrites its tildes. Lookup
 * by text uses the dictionary's hashing, while lookup by value scans its pairs. The text list
 * returns the keys themselves, so a caller that shows it and passes a chosen entry back gets an
 * exact key match.
 */
using System.Collections.Generic;
using System.Linq;
using Sollenix.UI.Properties;
using SolleNix.Utils.Workaround;
using Sollenix.Global.Model.Enums;

namespace Sollenix.Helpers
{
    public abstract class ParentalControlHelper
    {
        #region Private Static readonly fields

        /// <summary>
        /// Keys must be distinct; if two resource texts end up equal, the initializer throws and
        /// the class cannot be used.
        /// </summary>
        private static readonly Dictionary<string, ParentalControlSensitivity> _sensitivities = 
            new Dictionary<string, ParentalControlSensitivity>
            {
                {WorkaroundUtils.ReplaceTildeWithTildeOperator(Resources.ParentalControlFilterLevelEarlyChildhood), 
                    ParentalControlSensitivity.EarlyChildhood
                },
                {
                    WorkaroundUtils.ReplaceTildeWithTildeOperator(Resources.ParentalControlFilterLevelYoung),
                    ParentalControlSensitivity.Young
                },
                {
                    WorkaroundUtils.ReplaceTildeWithTildeOperator(Resources.ParentalControlFilterLevelTeen),
                    ParentalControlSensitivity.Teen
                },
                {
                    WorkaroundUtils.ReplaceTildeWithTildeOperator(Resources.ParentalControlFilterLevelDisabled),
                    ParentalControlSensitivity.Disabled
                }
            };

        #endregion

        #region Public static methods

        public static string GetSensitivityLevelTextRepresentation(ParentalControlSensitivity sensitivity)
        {
            // A value with no entry yields the default pair, so null is returned.
            var keyValuePair = _sensitivities.FirstOrDefault(pair => pair.Value == sensitivity);
            return keyValuePair.Key;
        }

        public static List<string> GetSensitivityLevelTextRepresentations()
        {
            return _sensitivities.Select(pair => pair.Key).ToList();
        }

        public static ParentalControlSensitivity GetSensitivityFromText(string sensitivityText)
        {
            ParentalControlSensitivity sensitivity;
            // Unknown text leaves the enum's zero value, and null text throws.
            _sensitivities.TryGetValue(sensitivityText, out sensitivity);

            return sensitivity;
        }

        #endregion
    }
}
