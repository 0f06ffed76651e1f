/*
 * Provides a nested SQLite open helper for the stub client whose creation and upgrade hooks do
 * nothing, so no schema is built.
 */
using System;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.DTO;
using Sollenix.Commons.Utils;
using Sollenix.Ipc.Contract;
using Sollenix.Commons.Orm;
using Sollenix.Ipc.Settings;

namespace Sollenix.UI.ServiceStub
{
    public partial class StubApplicationApiClient : IApplicationApiClient, IApplicationApiFacade, IDisposable
    {
        private class DatabaseHelper : SQLiteOpenHelper
        {
            protected override void OnCreate()
            {
            }

            /// <summary>
            /// Any version change is accepted without touching the database.
            /// </summary>
            protected override void OnUpgrade(int oldVersion, int newVersion)
            {
            }
        }
    }
}
