/*
 * Gives the stub client a nested database open helper whose create and upgrade hooks add no tables
 * and run no migration steps.
 */
using System;
using Sollenix.Commons.Orm;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;

namespace Sollenix.UI.ServiceStub
{

    public class StubApplicationApiClient : IApplicationApiClient, IApplicationApiFacade, IDisposable
    {
        /// <summary>
        /// Private and nested, so only the stub client can construct it.
        /// </summary>
        private class EmptyOpenHelper : SQLiteOpenHelper
        {

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            protected override void OnCreate()
            {
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            protected override void OnUpgrade(int oldVersion, int newVersion)
            {
            }
        }
    }
}
