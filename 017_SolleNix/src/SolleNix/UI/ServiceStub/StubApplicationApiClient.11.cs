/*
 * Nested SQLite helper for the stub API client whose creation and upgrade hooks are empty, adding
 * no schema work of its own.
 */
#region

using Sollenix.Commons.Orm;
using Sollenix.Ipc.Client;

#endregion

namespace Sollenix.UI.ServiceStub {
    public class StubApplicationApiClient : IApplicationApiClient {
        private class StubDatabaseHelper : SQLiteOpenHelper {
            protected override void OnCreate() {
            }

            protected override void OnUpgrade(int oldVersion, int newVersion) {
            }
        }
    }
}
