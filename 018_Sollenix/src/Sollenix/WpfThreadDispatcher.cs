/*
 * Implements the UI-thread dispatcher interface by forwarding each call to the current WPF
 * application's dispatcher, so callers can queue work, run it synchronously, or check thread
 * access.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Sollenix.UI.Controllers.Interfaces;

namespace Sollenix
{
	public class WpfThreadDispatcher : IUiThreadDispatcher
	{
		#region Public methods

		/// <summary>
		/// Queues the delegate on the UI thread and returns without waiting for it.
		/// </summary>
		public void BeginInvoke(Delegate method, params object[] parameters)
		{
			Application.Current.Dispatcher.BeginInvoke(method, parameters);
		}

		/// <summary>
		/// Blocks the caller until the delegate has run on the UI thread.
		/// </summary>
		public void Invoke(Delegate method, params object[] parameters)
		{
			Application.Current.Dispatcher.Invoke(method, parameters);
		}

		public bool CheckAccess()
		{
			// True only when called from the application's UI thread.
			return Application.Current.Dispatcher.CheckAccess();
		}
		#endregion

		#region Ctor

		public WpfThreadDispatcher()
		{
		}

		#endregion
	}
}
