/*
 * Writes a trace line when the SQLite database is created or upgraded, then calls the
 * SQLiteOpenHelper implementation of the same step.
 */
namespace Sollenix.Service.Database
{
    using System.Globalization;

    using Sollenix.Commons.Log;
    using Sollenix.Commons.Orm;

    public class DefaultDatabaseOpenHelper : SQLiteOpenHelper
    {
        protected override void OnCreate()
        {
            LogManager.GetLogger().Trace("oncreate");
            base.OnCreate();
        }

        protected override void OnUpgrade(int oldVersion, int newVersion)
        {
            // The invariant culture keeps the version numbers in this message formatted the same
            // under any machine locale.
            LogManager.GetLogger().Trace(
                string.Format(
                    CultureInfo.InvariantCulture,
                    "onupgrade old version {0} new version {1}",
                    oldVersion,
                    newVersion));
            base.OnUpgrade(oldVersion, newVersion);
        }
    }
}
