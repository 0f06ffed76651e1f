/*
 * Declares a nested database helper for the stub client whose schema hooks do nothing and whose
 * static checks report fixed values.
 */
using System;
using System.Runtime.CompilerServices;

using Sollenix.Commons.Orm;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;

namespace Sollenix.UI.ServiceStub {

    public class StubApplicationApiClient : IApplicationApiClient, IApplicationApiFacade, IDisposable {

        #region db helper

        private class DbHelper : SQLiteOpenHelper {

            [MethodImpl(MethodImplOptions.NoInlining)]
            protected override void OnCreate() {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            protected override void OnUpgrade(int o, int x) {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static void Initialize() {
                // Initialize only forwards to RuntimeSupport.Loader.Initialize.
                RuntimeSupport.Loader.Initialize();
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool IsAvailable() {
                // Availability is a constant, never checked against an actual database.
                return true;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal static bool IsDisabled() {
                // Likewise fixed, so callers never see the helper disabled.
                return false;
            }
        }

        #endregion

    }

}
