/*
 * Parses the numeric prefix of an AID string, returning -1 whenever no integer can be read.
 */
using System;

using SolleNix.Utils.Base.Logging;

namespace SolleNix.Utils.Installer.Utils
{
    public static class AidUtils
    {
        private const string AID_PARTS_DELIMITER = "_";

        public static int ExtractIdFromAid(string aid)
        {
            try
            {
                if (string.IsNullOrEmpty(aid))
                    return -1;

                int userId;
                // For 123_abc the part before the first underscore gives 123; for _5 the prefix is
                // empty and parsing fails. Non-numeric or out-of-range text throws and is caught,
                // so an AID of -1 cannot be told apart from a failure.
                if (aid.Contains(AID_PARTS_DELIMITER))
                {
                    int index = aid.IndexOf(AID_PARTS_DELIMITER, StringComparison.Ordinal);
                    userId = int.Parse(aid.Substring(0, index));

                    Logger.Info("ID {0} extracted from AID.", userId);
                }
                else
                {
                    userId = int.Parse(aid);
                }

                return userId;
            }
            catch (Exception ex)
            {
                Logger.Info("Error on extract id from id: {0}.", ex);
                return -1;
            }
        }
    }
}
