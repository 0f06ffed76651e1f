/*
 * Sets up the process-wide TinyIoC container and owns the IPC connection to the host application.
 * The static constructor derives the client's secret key and then registers every service, so the
 * first touch of any static member builds the container. Connect, Disconnect and IsConnected share
 * one lock. Connect reports its outcome by publishing ClientConnectionSuccessMessage or
 * ClientConnectionErrorMessage on the messenger hub, which RepairConnectionService listens to.
 */
namespace Sollenix.BrowserExtensionHost
{
	using Sollenix.BrowserExtensionHost.AssistantApi;
	using Sollenix.BrowserExtensionHost.CrashReporting;
	using Sollenix.BrowserExtensionHost.Events;
	using Sollenix.BrowserExtensionHost.Feedback;
	using Sollenix.BrowserExtensionHost.Host;
	using Sollenix.BrowserExtensionHost.RepairConnection;
	using Sollenix.Commons;
	using Sollenix.Ipc.Client;
	using SolleNix.CrashReporter;
	using SolleNix.Utils.Base.Logging;
	using SolleNix.Utils.Common;
	using SolleNix.Utils.Ipc;
	using SolleNix.Utils.Network;
	using EncodingUtils = SolleNix.Utils.Base.Utils.EncodingUtils;
	using App.Text;
	using Settings = Sollenix.Commons.Settings;
	using System;
	using TinyMessenger;

	public static class ClientServiceLocator
	{
		#region Fields

		/// <summary>
		/// Serializes Connect, Disconnect and IsConnected, so a status read waits for any connect
		/// in progress.
		/// </summary>
		private static readonly object lockObject;
		private static string secretKey;

		#endregion

		#region Constructors

		static ClientServiceLocator()
		{
			lockObject = new object();
			// The key must exist before InitializeContainer because the API client is built with
			// it; it changes with the product version.
			secretKey = EncodingUtils.GetMd5Hash(SolleNix.Utils.Application.VersionUtils.ProductVersion + StringTable.GetString0());

		    Logger.Info(StringTable.GetString1());
			InternetUtils.SetInternetCheckUrl(Settings.Domains.BackendDomain);
			InitializeContainer();
		}

		#endregion

		#region Properties

		public static TinyIoC.TinyIoCContainer IoC
		{
			get
			{
				return TinyIoC.TinyIoCContainer.Current;
			}
		}

		public static bool IsConnected
		{
			get
			{
				lock (lockObject)
				{
					try
					{
						// A disposed client reads as not connected without logging; any other
						// failure is logged at verbose level and also reads as false.
						return IoC.Resolve<IHostApplicationApiClient>().IsConnected;
					}
					catch (ObjectDisposedException)
					{
						// Suppressed
					}
					catch (Exception ex)
					{
						Logger.Verbose(StringTable.GetString7(), ex);
					}

					return false;
				}
			}
		}

		private static ITinyMessengerHub Hub
		{
			get
			{
				// Resolved from the container on every access rather than cached.
				return IoC.Resolve<ITinyMessengerHub>();
			}
		}

		#endregion

		#region Methods

		public static void Connect()
		{
			lock (lockObject)
			{
				try
				{
					var client = IoC.Resolve<IHostApplicationApiClient>();
					// An already connected client returns without publishing anything, so
					// listeners only hear about real attempts.
					if (client.IsConnected)
					{
						return;
					}

					// A missing singleton mutex is thrown so that it goes through the general
					// catch below: an error message is published and logged like any other
					// failure.
					if (!IpcUtils.IsSingletonMutexExists(StringTable.GetString2()))
					{
						throw new InvalidOperationException(StringTable.GetString3());
					}

					client.Connect();
				}
				catch (ObjectDisposedException)
				{
					// A disposed container or client ends the attempt quietly, with no message
					// published.
					Logger.Info(StringTable.GetString4());
					return;
				}
				catch (Exception ex)
				{
					var clientConnectionErrorMessage = new ClientConnectionErrorMessage();
					Hub.PublishAsync(clientConnectionErrorMessage);
					Logger.Error(StringTable.GetString5(), ex);

					return;
				}

				var clientConnectionSuccessMessage = new ClientConnectionSuccessMessage();
				// Published only when client.Connect returned without throwing.
				Hub.PublishAsync(clientConnectionSuccessMessage);
			}
		}

		public static void Disconnect()
		{
			lock (lockObject)
			{
				try
				{
					var client = IoC.Resolve<IHostApplicationApiClient>();
					if (!client.IsConnected)
					{
						return;
					}

					client.Disconnect(false, true);
				}
				catch (ObjectDisposedException)
				{
					Logger.Info(StringTable.GetString4());
					return;
				}
				catch (Exception ex)
				{
					// Disconnect failures are logged and not rethrown, so StopServices and
					// OnServiceStopped carry on.
					Logger.Error(StringTable.GetString6(), ex);
				}
			}
		}

		private static void InitializeContainer()
		{
			Logger.Info(StringTable.GetString8());

			IoC.Register<ICommandHandlers, CommandHandlers>();
			// The client is built directly rather than by type because it needs a name, the hub
			// and the secret key.
			IHostApplicationApiClient client = new HostApplicationApiClient(StringTable.GetString9(), Hub, secretKey);
			IoC.Register<IRepairConnectionService, RepairConnectionService>();
			IoC.Register<IFeedbackService, FeedbackService>();

			IoC.Register(client);

			// One AssistantHost instance is registered under both IHostOperations and IHost, so
			// both interfaces resolve to the same object.
			var assistantHost = new AssistantHost();
			IoC.Register<IHostOperations>(assistantHost);
			IoC.Register<AssistantApi.IHost>(assistantHost);

			IoC.Register<IAssistantApi, AssistantApi.AssistantApi>();
			IoC.Register<IProgramConfigurationService, HostCrashReportConfiguration>();
			IoC.Register<ICrashReportService, ClientProgramCrashReportService>();
			IoC.Register<IAppStateCacheService, AppStateCacheService>();

			DeveloperConfigUtils.Register(IoC);

			// Resolved once and discarded so that the crash-report service is created during
			// startup instead of on first use.
			IoC.Resolve<ICrashReportService>();

			Logger.Info(StringTable.GetString10());
		}

		#endregion
	}
}
