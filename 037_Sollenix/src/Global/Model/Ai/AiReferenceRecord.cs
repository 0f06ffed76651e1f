namespace Sollenix.Global.Model.Ai
{
    /// <summary>
    /// Reference keys that 031's UpgradeHelper reads under this name (declared nowhere in the first commit).
    /// </summary>
    public static class AiReferenceRecord
    {
        /// <summary>
        /// Key of the legacy "add to startup" advanced-settings entry. The first commit does not hold its value,
        /// so it is null and no entry matches (see README, "Missing data").
        /// </summary>
        public const string ADVANCED_SETTINGS_ADD_TO_STARTUP = null;
    }
}
