using System;
using Sollenix.Commons.Orm;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;

namespace Sollenix.UI.ServiceStub
{
    /// <summary>
    /// Stands in for the application service client when the background service is unavailable. The
    /// nested Database helper's creation and upgrade handlers do nothing, so no tables are created
    /// or migrated.
    /// </summary>
    public class StubApplicationApiClient : IApplicationApiClient, IApplicationApiFacade, IDisposable
    {
        #region Nested classes

        #region Database

        /// <summary>
        /// For database creation
        /// </summary>
        class Database : SQLiteOpenHelper
        {
            /// <summary>
            /// Handle an event when the database is expected to be created.
            /// </summary>
            protected override void OnCreate()
            {
            }

            /// <summary>
            /// Handle an event when the database is expected to be updated.
            /// </summary>
            protected override void OnUpgrade(int oldVersion, int newVersion)
            {
            }
        }

        #endregion

        #endregion
    }
}
