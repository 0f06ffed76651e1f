/*
 * Keeps the IPC client connected by polling. A background poller fires first after five seconds
 * and then every two, and it reconnects while the host application's singleton mutex exists and no
 * connection is up. Hub messages steer the poller: connection success pauses it, while a
 * disconnection or connection error resumes it. Every connection or state event also asks the
 * feedback service to refresh application state. Subscriptions are made in the constructor, so
 * events are handled even before Start.
 */
namespace Sollenix.BrowserExtensionHost.RepairConnection
{
	using Sollenix.BrowserExtensionHost.Events;
	using Sollenix.BrowserExtensionHost.Feedback;
	using Sollenix.Commons.Utils;
	using Sollenix.Ipc.Client;
	using Sollenix.Ipc.Events;
	using SolleNix.Utils.Base.Logging;
	using Logger = SolleNix.Utils.Base.Logging.Logger;
	using SolleNix.Utils.Ipc;
	using App.Text;
	using System;
	using System.Threading;
	using TinyMessenger;

	public class RepairConnectionService : IRepairConnectionService
	{
		#region Constants

		/// <summary>
		/// Also serves as the delay, in milliseconds, before the first poll.
		/// </summary>
		private const int pauseTimeout = 5000;

		#endregion

		#region Fields

		private static readonly TimeSpan startPollingInterval = TimeSpan.FromMilliseconds(pauseTimeout);

		private static readonly TimeSpan pollingInterval = TimeSpan.FromSeconds(2);

		private readonly PollingThread pollingThread;

		private readonly IFeedbackService feedbackService;

		private readonly object repairLock = new object();

		#endregion

		#region Constructors

		public RepairConnectionService(ITinyMessengerHub hub, IFeedbackService feedbackService)
		{
			this.feedbackService = feedbackService;

			// Subscribe to client connection events
			hub.Subscribe<DisconnectedMessage>(this.OnPipeDisconnected);
			hub.Subscribe<ClientConnectionErrorMessage>(this.OnConnectionError);
			hub.Subscribe<ClientConnectionSuccessMessage>(this.OnConnectionSuccess);
			hub.Subscribe<ClientApplicationStateChangedMessage>(this.OnApplicationStateChanged);
			hub.Subscribe<ServiceStoppedMessage>(this.OnServiceStopped);
			hub.Subscribe<ClientAccessChangedMessage>(this.OnClientAccessChanged);

			this.pollingThread = new PollingThread(this.RepairConnectionWithPolling, startPollingInterval, pollingInterval, TimeSpan.Zero, StringTable.GetString64());
		}

		#endregion

		#region Methods

		private void OnServiceStopped(ServiceStoppedMessage message)
		{
			RequestFeedbackSync();
			// A stopped service also drops the IPC connection.
			ClientServiceLocator.Disconnect();
		}

		private void OnClientAccessChanged(ClientAccessChangedMessage message)
		{
			RequestFeedbackSync();
		}

		private void RequestFeedbackSync()
		{
			this.feedbackService.UpdateApplicationState(FeedbackAction.updateApplicationAppOnly);
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			Stop();
		}

		#endregion

		#region IRepairConnectionService Members

		public void Start()
		{
			try
			{
				Logger.Info(StringTable.GetString65());

				// Start and Stop log and rethrow, so a failure reaches StartServices or
				// StopServices in the launcher.
				pollingThread.Start();

				Logger.Info(StringTable.GetString66());
			}
			catch(Exception ex)
			{
				Logger.Error(StringTable.GetString67(), ex);
				throw;
			}
		}

		public void Stop()
		{
			try
			{
				Logger.Info(StringTable.GetString68());
				
				this.pollingThread.Stop();

				Logger.Info(StringTable.GetString69());
			}
			catch(Exception ex)
			{
				Logger.Error(StringTable.GetString70(), ex);
				throw;
			}
		}

		#endregion

		#region Private Members

		private void RepairConnectionWithPolling()
		{
			// The lock keeps overlapping polls from running two connection attempts at once.
			lock (this.repairLock)
			{
				try
				{
					// This is the same mutex Connect requires; without it there is nothing to
					// connect to, so the poll ends quietly.
					if (!IpcUtils.IsSingletonMutexExists(StringTable.GetString2()))
						return;

					if (ClientServiceLocator.IsConnected)
						return;

					Logger.Info(StringTable.GetString71());

					// Suspend poller
        			this.pollingThread.Pause();

					// Pausing before Connect keeps the poller from firing during the attempt.
					// Connect swallows most failures itself, so the finally block checks
					// IsConnected and resumes polling only when the attempt did not connect.
					try
					{
						ClientServiceLocator.Connect();
						Logger.Info(StringTable.GetString72());
					}
					finally
					{
						if(!ClientServiceLocator.IsConnected)
						{
							// resume poller
        					this.pollingThread.Resume();
						}
					}
				}
				catch (ObjectDisposedException ex) //object's deisposed, polling must be stopped, but do it not here!
				{
					//Suppressed
					Logger.QuietWarn(ex, StringTable.GetString73(), StringTable.GetString74());
					
					this.pollingThread.Pause();
				}
				catch (ThreadAbortException ex)
				{
					// The runtime rethrows ThreadAbortException at the end of this block, so the
					// poll still ends after pausing.
					Logger.QuietWarn(ex, StringTable.GetString75(), StringTable.GetString74());
					
					this.pollingThread.Pause();
				}
			}
		}

		private void OnPipeDisconnected(DisconnectedMessage message)
		{
			Logger.Info(StringTable.GetString76());

			RequestFeedbackSync();

			// resume poller to repair connection
        	this.pollingThread.Resume();
		}

		/// <summary>
		/// Also reached when a Connect from StartServices or from the poller fails, so a failed
		/// attempt resumes polling here as well as in the poll's finally block.
		/// </summary>
		private void OnConnectionError(ClientConnectionErrorMessage message)
		{
			Logger.Info(StringTable.GetString77());

			RequestFeedbackSync();

			// resume poller to repair connection
        	this.pollingThread.Resume();
		}

		/// <summary>
		/// Connect publishes this asynchronously, so the pause may arrive after the poll has
		/// already left the poller paused.
		/// </summary>
		private void OnConnectionSuccess(ClientConnectionSuccessMessage message)
		{
			Logger.Info(StringTable.GetString78());

			RequestFeedbackSync();

			//suspend poller because connection is ok
        	this.pollingThread.Pause();
		}

		private void OnApplicationStateChanged(ClientApplicationStateChangedMessage message)
		{
			RequestFeedbackSync();
		}
		#endregion
	}
}
