/*
 * Gives the stub application API client a nested SQLite open helper whose create and upgrade hooks
 * do nothing, whose flags are constants, and which can start the runtime loader.
 */
namespace Sollenix.UI.ServiceStub
{
    using System;
    using Sollenix.Commons.Orm;
    using Sollenix.Ipc.Client;
    using Sollenix.Ipc.Contract;

    /// <summary>
    /// Application API client (stub)
    /// </summary>
    /// <seealso cref="IApplicationApiClient" />
    public class StubApplicationApiClient : IApplicationApiClient, IApplicationApiFacade, IDisposable
    {
        private class StubDatabaseHelper : SQLiteOpenHelper
        {
            protected override void OnCreate()
            {
            }

            /// <summary>
            /// Ignores every version change, whatever the old and new numbers are.
            /// </summary>
            protected override void OnUpgrade(int oldVersion, int newVersion)
            {
            }

            internal static void InitializeRuntime()
            {
                // Any exception from the loader passes straight to the caller.
                RuntimeBootstrap.Loader.Initialize();
            }

            /// <summary>
            /// Always returns true, and IsDisabled always returns false.
            /// </summary>
            internal static bool IsEnabled()
            {
                return true;
            }

            internal static bool IsDisabled()
            {
                return false;
            }
        }
    }
}
