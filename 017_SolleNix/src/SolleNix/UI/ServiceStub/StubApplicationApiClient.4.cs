/*
 * A stub application API client nests a private SQLite helper subclass whose create and upgrade
 * overrides do nothing.
 */
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;
using Sollenix.Commons.Orm;

namespace Sollenix.UI.ServiceStub
{
    public class StubApplicationApiClient : IApplicationApiClient
    {
        private class SQLiteHelperMock : SQLiteOpenHelper
        {
            protected override void OnCreate()
            {
            }

            /// <summary>
            /// Both version arguments are ignored, and no migration step runs.
            /// </summary>
            protected override void OnUpgrade(int o, int x)
            {
            }
        }
    }
}
