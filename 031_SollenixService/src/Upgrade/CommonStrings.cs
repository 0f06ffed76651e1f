/*
 * Holds the plain upgrade log and error texts as constants. Texts with {n} slots are composite
 * format strings that the callers' arguments fill in order, and the rest are written as they
 * stand.
 */
namespace Sollenix.Service.Upgrade
{
    /// <summary>
    /// Log and error texts UpgradeService reads from a CommonStrings resource the first commit does not hold;
    /// written in plain form from the names and the arguments the callers pass ({n} in their order).
    /// </summary>
    internal static class CommonStrings
    {
        public const string Upgrade_AttemptingFiltersPull = "Upgrade: attempting to pull the filters metadata";
        public const string Upgrade_CleaningObsoleteDataFormat = "Upgrade: cleaning obsolete data in {0}";
        /// <summary>
        /// Takes two arguments: the version first, then the backup location.
        /// </summary>
        public const string Upgrade_CreatedSettingsBackupForVersion = "Upgrade: created a settings backup for version {0} at {1}";
        public const string Upgrade_DefaultSettingsCheckFailed = "Upgrade: checking the default settings at {0} failed: {1}";
        /// <summary>
        /// Has no slot and ends in "at ". Followed by a path and
        /// Upgrade_DefaultSettingsCorruptedPostfix, it reads as one sentence, which is why the
        /// postfix starts with a space.
        /// </summary>
        public const string Upgrade_DefaultSettingsCorrupted = "Upgrade: the default settings at ";
        public const string Upgrade_DefaultSettingsCorruptedPostfix = " are corrupted";
        /// <summary>
        /// Has one slot for the path. A wrong size and a wrong hash share this text, so the log
        /// does not tell them apart.
        /// </summary>
        public const string Upgrade_DefaultSettingsHasWrongSizeFormat = "Upgrade: the default settings at {0} have a wrong size or hash";
        public const string Upgrade_DeletingFileFromServiceDirectory = "Upgrade: deleting {0} from the service directory";
        /// <summary>
        /// Takes two slots: the version going from, then the version going to.
        /// Upgrade_UpgradingProductFormat uses the same order.
        /// </summary>
        public const string Upgrade_DowngradeProductFormat = "Upgrade: downgrading the product from {0} to {1}";
        /// <summary>
        /// Its one slot takes the failure text; Upgrade_UpgradeToVersionFailedFormat puts the
        /// target version before it.
        /// </summary>
        public const string Upgrade_FailureMessage = "Upgrade failed: {0}";
        /// <summary>
        /// The name ends in Format and the text has one slot. Names without Format can still carry
        /// slots, as Upgrade_FailureMessage shows, so check the text rather than the name.
        /// </summary>
        public const string Upgrade_FileDoesNotContainTestVersionFormat = "Upgrade: {0} does not contain the test version";
        public const string Upgrade_FiltersPullError = "Upgrade: pulling the filters metadata failed: {0}";
        public const string Upgrade_FirstLaunchMessage = "Upgrade: first launch, creating a new database";
        public const string Upgrade_ImportedDefaultSettingsMessage = "Upgrade: imported the default settings";
        public const string Upgrade_NoMutexForProduct = "Upgrade: no upgrade mutex for product version {0}";
        public const string Upgrade_ObsoleteDataCleanedFormat = "Upgrade: obsolete data in {0} cleaned";
        public const string Upgrade_PostDowngradeFailedMessage = "Upgrade: downgrade failed";
        /// <summary>
        /// Is the log counterpart of Upgrade_UpgradeMutexSet.
        /// </summary>
        public const string Upgrade_ReleaseMutex = "Upgrade: releasing the upgrade mutex";
        public const string Upgrade_TerminateAgentsError = "Upgrade: terminating the agents failed: {0}";
        public const string Upgrade_TestApplicationImportSettings = "Upgrade: importing the settings of the test version";
        public const string Upgrade_TestBackupNotFound = "Upgrade: no backup of the test version found";
        public const string Upgrade_UpgradeFinished = "Upgrade finished";
        public const string Upgrade_UpgradeMutexSet = "Upgrade: upgrade mutex set";
        public const string Upgrade_UpgradeToVersionFailedFormat = "Upgrade to version {0} failed: {1}";
        public const string Upgrade_UpgradingProductFormat = "Upgrade: upgrading the product from {0} to {1}";
        public const string Upgrade_VersionFormat = "Upgrade: previous version {0}";
        public const string Upgrade_VersionOrUpdatedBuildMessage = "Upgrade: same version or updated build";
        /// <summary>
        /// Plain text. A literal brace added to any of these would have to be doubled if the text
        /// is passed through string.Format.
        /// </summary>
        public const string Upgrade_WizardFlagNotFound = "Upgrade: wizard flag not found";
    }
}
