/*
 * Turns the leading number of the AID bundle variable into an int for the bootstrapper and logs
 * what it finds; -1 stands for no usable id.
 */
namespace Sollenix.Burn
{
    using System;

    /// <summary>
    /// Class for help methods.
    /// </summary>
    public static class HelpMethods
    {
        private const string AID_PARTS_DELIMITER = "_";

        /// <summary>
        /// Returns -1 for an empty AID or any parse error, which is logged and swallowed; e.g.
        /// "123_x" and "123" both give 123, and "abc" gives -1.
        /// </summary>
        public static int ExtractIdFromAid()
        {
            try
            {
                var aidValue = SollenixBootstrap.Instance.BurnUtils.GetStringBurnVariable("AID");

                if (string.IsNullOrEmpty(aidValue))
                {
                    return -1;
                }

                int aidNumber;

                if (aidValue.Contains(HelpMethods.AID_PARTS_DELIMITER))
                {
                    var delimiterIndex = aidValue.IndexOf(HelpMethods.AID_PARTS_DELIMITER, StringComparison.Ordinal);

                    // Only the text before the first underscore is parsed, so "_5" yields an empty
                    // string and ends as -1.
                    aidNumber = int.Parse(aidValue.Substring(0, delimiterIndex));

                    SollenixBootstrap.Instance.Logger.Message("ID {0} extracted from AID.", aidNumber);
                }
                else
                {
                    aidNumber = int.Parse(aidValue);
                }

                return aidNumber;
            }
            catch (Exception ex)
            {
                SollenixBootstrap.Instance.Logger.Message("Error on extract id from id: {0}.", ex);
            }

            return -1;
        }
    }
}
