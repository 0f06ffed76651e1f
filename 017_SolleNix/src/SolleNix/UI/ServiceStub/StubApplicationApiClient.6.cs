/*
 * Nested database helper whose OnCreate and OnUpgrade overrides have empty bodies, so neither the
 * create nor the version-upgrade hook runs any code.
 */
using System;
using Sollenix.Commons.Orm;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;

namespace Sollenix.UI.ServiceStub
{
    public partial class StubApplicationApiClient : IApplicationApiClient, IApplicationApiFacade, IDisposable
    {
        private class StubDatabaseHelper : SQLiteOpenHelper
        {
            protected override void OnCreate()
            {
            }

            protected override void OnUpgrade(int oldVersion, int newVersion)
            {
            }
        }
    }
}
