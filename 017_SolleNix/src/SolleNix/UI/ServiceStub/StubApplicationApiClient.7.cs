/*
 * Stub implementation of the application API client; here it holds only a private nested database
 * helper whose create and upgrade hooks are overridden with empty bodies.
 */
using System.Runtime.CompilerServices;
using System.ServiceModel;
using System.ServiceProcess;
using System.Windows.Threading;

using Sollenix.Commons.Extensions;
using Sollenix.Commons.Orm;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;
using Infrastructure;

namespace Sollenix.UI.ServiceStub
{
    /// <summary>
    /// Stub client.
    /// </summary>
    public class StubApplicationApiClient : IApplicationApiClient
    {
        #region  Private classes and interfaces
        /// <summary>
        /// Both overrides are empty, so neither hook does any work when it is invoked.
        /// </summary>
        private class DatabaseHelper : SQLiteOpenHelper
        {
            /// <summary>
            /// NoInlining tells the JIT to keep each hook as a real method call instead of inlining
            /// it.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            protected override void OnCreate()
            {
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            protected override void OnUpgrade(int oldVersion, int newVersion)
            {
            }
        }
        #endregion
    }
}
