using System;
using System.Runtime.CompilerServices;
using Sollenix.Commons.Orm;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;

namespace Sollenix.UI.ServiceStub
{
    /// <summary>
    /// Stub implementation of IApplicationApiClient.
    /// </summary>
    /// <seealso cref="Sollenix.Ipc.Client.IApplicationApiClient" />
    public class StubApplicationApiClient : IApplicationApiClient, IApplicationApiFacade, IDisposable
    {
        #region SQLiteOpenHelper

        #region Nested type: SQLiteOpenHelper

        /// <summary>
        /// Open helper that neither creates nor upgrades a database.
        /// </summary>
        private class StubOpenHelper : SQLiteOpenHelper
        {
            /// <summary>
            /// Called when the database is created.
            /// </summary>
            protected override void OnCreate()
            {
            }

            /// <summary>
            /// Called when the database is upgraded.
            /// </summary>
            /// <param name="oldVersion">The old version.</param>
            /// <param name="newVersion">The new version.</param>
            protected override void OnUpgrade(int oldVersion, int newVersion)
            {
            }
        }

        #endregion
        #endregion
    }
}
