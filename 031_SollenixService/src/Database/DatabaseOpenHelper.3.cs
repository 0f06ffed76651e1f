/*
 * Writes a trace line when the database is created or its schema is upgraded, then hands each
 * event to DefaultDatabaseOpenHelper. That class logs the same message again before calling its
 * own base, so each event leaves two trace entries.
 */
namespace Sollenix.Service.Database
{
    using System.Globalization;

    using Sollenix.Commons.Log;
    using Sollenix.Commons.Orm;

    public class DatabaseOpenHelper : DefaultDatabaseOpenHelper
    {
        protected override void OnCreate()
        {
            LogManager.GetLogger().Trace("oncreate");
            base.OnCreate();
        }

        protected override void OnUpgrade(int oldVersion, int newVersion)
        {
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
