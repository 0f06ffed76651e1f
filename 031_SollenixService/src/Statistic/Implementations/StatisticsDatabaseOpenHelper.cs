using Sollenix.Commons.Settings;
using Sollenix.Service.Database;

namespace Sollenix.Service.Statistic.Implementations
{
    public class StatisticsDatabaseOpenHelper : DatabaseOpenHelper
    {
        private const string InitTempStore = "PRAGMA temp_store = MEMORY";
        private const string TempStore = "PRAGMA temp_store";
        private const string TempStoreValue = "2";

        private const string InitSync = "PRAGMA synchronous = NORMAL";
        private const string Sync = "PRAGMA synchronous";
        private const string SyncValue = "1";
        
        public StatisticsDatabaseOpenHelper()
            : base(Locations.StatisticsDatabasePath)
        {
            this.UpdateDb();
        }

        protected override void OnCreate()
        {
            this.UpdateDb();
        }

        private void UpdateDb()
        {
            this.InitJournalMode();
            this.InitSynchronousMode();
        }

        private void InitJournalMode()
        {
            // Reads the current mode first and runs the change statement only when it differs from
            // the expected value, so repeated UpdateDb calls leave an already configured database
            // untouched.
            var currentMode = this.ExecuteScalar(CoreStrings.A(0x238, 0x43, 0x8, 0x4ef, 0x2f0, 0x1d6, 0x539, 0x224, 0x135, 0x3d9, 0x241, 0x463))?.ToString();
            if (string.Equals(currentMode, CoreStrings.A(0xad3, 0x3fb, 0xbfb, 0xced, 0x3e8, 0x906, 0x1c, 0x33e, 0x61f, 0x4cc, 0x7b6, 0x4a3)))
            {
                return;
            }

            this.ExecuteSql(CoreStrings.A(0x2d0, 0x13e, 0x21c, 0x732, 0x195, 0x50f, 0x765, 0x324, 0x10d, 0x451, 0x289, 0x505));
        }

        private void InitSynchronousMode()
        {
            var currentMode = this.ExecuteScalar(Sync)?.ToString();
            if (string.Equals(currentMode, SyncValue))
            {
                return;
            }

            this.ExecuteSql(InitSync);
        }
    }
}
