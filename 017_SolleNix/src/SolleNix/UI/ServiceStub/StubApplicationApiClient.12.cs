/*
 * Declares a nested database helper in the stub API client whose create and upgrade hooks are
 * empty, so opening a database through it runs no schema setup or migration of its own.
 */
using Sollenix.Commons;
using Sollenix.Commons.Concurrency;
using Sollenix.Commons.Concurrency.Implementation;
using Sollenix.Commons.Orm;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;
using Sollenix.Ipc.Connection;
using System;
using System.Windows;
using Sollenix.Ipc.Contract.FilteringLog.View;

namespace Sollenix.UI.ServiceStub
{
	public class StubApplicationApiClient : IApplicationApiClient, IApplicationApiFacade, IDisposable
	{
		/// <summary>
		/// Private, so only this client can use it.
		/// </summary>
		private class StubDatabaseOpenHelper : SQLiteOpenHelper
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			protected override void OnCreate()
			{
			}

			/// <summary>
			/// Both version numbers are ignored, so a version change performs no migration here.
			/// </summary>
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			protected override void OnUpgrade(int oldVersion, int newVersion)
			{
			}
		}
	}
}
