/*
 * Tracks whether the UI user has passed a password check and sends every change of that flag to
 * the API client through ChangeAccess. The flag is cleared on a new connection, on each main
 * window state change, by RequestAccessCheck, and whenever the idle timer fires. The timer runs
 * only while the window is active and is stopped on a connection error. A suspended action can be
 * stored, then resumed or reset later.
 */
using System;
using System.Timers;
using Sollenix.Commons;
using Sollenix.Commons.Model.GeneralInterfaces;
using Sollenix.Ipc.Client;
using Sollenix.Ipc.Contract;
using Sollenix.UI.Events;
using Sollenix.UI.Utils;
using SolleNix.Utils.Wpf;
using TinyMessenger;

namespace Sollenix.UI.Service.Impl
{
	public class ClientAccessService : AbstractNotifyPropertyChanged, IClientAccessService, IStateful
	{
		/// <summary>
		/// 600000 ms is ten minutes. The timer keeps its default AutoReset, so while it runs it
		/// clears the flag every ten minutes; nothing here restarts it on user activity.
		/// </summary>
		private const double MAX_IDLE_TIME = 600000;
		private readonly object m_SyncRoot = new object();
		private readonly IUiApplicationApiClient m_ApiClient;
		private bool m_IsAuthorized;
		private readonly Timer m_IdleTimer;
		private SuspendedExecutionContext m_SuspendedExecutionContext;
		public ClientAccessService(IUiApplicationApiClient apiClient, ITinyMessengerHub hub)
		{
			m_ApiClient = apiClient;
			hub.Subscribe<ClientConnectionSuccessMessage>(OnConnectionSuccess);
			hub.Subscribe<ClientConnectionErrorMessage>(OnConnectionError);
			hub.Subscribe<ClientMainWindowStateChanged>(OnWindowStateChanged);
			m_IdleTimer = new Timer { Interval = MAX_IDLE_TIME };
			IdleTimer.Elapsed += m_IdleTimer_Elapsed;
		}

		private Timer IdleTimer
		{
			get
			{
				lock (m_SyncRoot)
					return m_IdleTimer;
			}
		}

		public void Dispose()
		{
			IdleTimer.Elapsed -= m_IdleTimer_Elapsed;
		}

		private bool IsAuthorized
		{
			get
			{
				lock (m_SyncRoot)
					return m_IsAuthorized;
			}
			set
			{
				lock (m_SyncRoot)
				{
					// The early return stops repeated writes from calling ChangeAccess and raising
					// PropertyChanged; both run outside the lock.
					if (m_IsAuthorized == value)
						return;
					m_IsAuthorized = value;
				}
				m_ApiClient.ChangeAccess(value);
				OnPropertyChanged(nameof(IsAuthorized));
			}
		}

		/// <summary>
		/// When there is no connection, access is granted without checking. A wrong password does
		/// not revoke earlier access; the method returns the current flag.
		/// </summary>
		public bool CheckAccess(string password)
		{
			if (!m_ApiClient.IsConnected)
			{
				return true;
			}
			if (!m_ApiClient.CheckAccess(password))
			{
				return IsAuthorized;
			}
			IsAuthorized = true;
			return true;
		}

		public void SetSuspendedAction(Action suspendedAction)
		{
			m_SuspendedExecutionContext = new SuspendedExecutionContext(suspendedAction);
		}

		public void ResumeSuspendedExecutionContext()
		{
			m_SuspendedExecutionContext?.ResumeExecution();
		}

		/// <summary>
		/// Unlike the setter, this always calls ChangeAccess(false) and raises PropertyChanged,
		/// even if the flag was already false.
		/// </summary>
		public void RequestAccessCheck()
		{
			lock (m_SyncRoot)
			{
				m_IsAuthorized = false;
			}
			m_ApiClient.ChangeAccess(false);
			OnPropertyChanged(nameof(IsAuthorized));
		}

		private void m_IdleTimer_Elapsed(object sender, ElapsedEventArgs e)
		{
			IsAuthorized = false;
		}

		private void OnConnectionError(ClientConnectionErrorMessage obj)
		{
			IdleTimer.Stop();
		}

		private void OnConnectionSuccess(ClientConnectionSuccessMessage obj)
		{
			IsAuthorized = false;
		}

		private void OnWindowStateChanged(ClientMainWindowStateChanged state)
		{
			IsAuthorized = false;
			if (state.IsActive)
				IdleTimer.Start();
			else
				IdleTimer.Stop();
		}

		public void Reset()
		{
			m_SuspendedExecutionContext?.Reset();
		}
	}
}
