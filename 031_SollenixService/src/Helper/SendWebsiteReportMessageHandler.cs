namespace Sollenix.Service.Helper
{
    using System;

    using Sollenix.Commons.Settings;
    using Sollenix.Ipc.Client;
    using Sollenix.Ipc.Events;
    using Sollenix.Network.Core;
    using Sollenix.Network.Messages;
    using Sollenix.Service.Configuration;

    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Client;
    using SolleNix.Utils.Windows;

    using TinyMessenger;

    /// <inheritdoc />
    /// <summary>
    /// Implements sending website report logic.
    /// </summary>
    public class SendWebsiteReportMessageHandler : ISendWebsiteReportMessageHandler
    {
        /// <summary>
        /// Creates report urls.
        /// </summary>
        private readonly IReportUrlService reportUrlService;

        /// <summary>
        /// Accepts service messages. Can provide messages for broadcast to clients.
        /// </summary>
        private readonly ICommunicationService communicationService;

        /// <summary>
        /// Format string for command to call the site;.
        /// </summary>
        private const string ReportWebsiteCommandFormat = "/c start \"\" \"{0}\"";

        /// <summary>
        /// Hub for IPC messaging.
        /// </summary>
        private readonly TinyMessageSubscriptionToken browserApiSendWebsiteReportMessageSubscriber;

        /// <summary>
        /// Initializes a new instance of the <see cref="SendWebsiteReportMessageHandler"/> class.
        /// </summary>
        /// <param name="reportUrlService">Creates report urls.</param>
        /// <param name="communicationService">Accepts service messages. Can provide messages for broadcast to clients.</param>
        /// <param name="hub">Hub for IPC messaging.</param>
        public SendWebsiteReportMessageHandler(
            IReportUrlService reportUrlService,
            ICommunicationService communicationService,
            ITinyMessengerHub hub)
        {
            this.reportUrlService = reportUrlService;
            this.communicationService = communicationService;
            browserApiSendWebsiteReportMessageSubscriber =
                hub.Subscribe<BrowserApiSendWebsiteReportMessage>(Handler);
        }

        /// <summary>
        /// Sending website report method.
        /// </summary>
        /// <param name="message">Message data.</param>
        private void Handler(BrowserApiSendWebsiteReportMessage message)
        {
            try
            {
                // creating report url
                var reportUrl = reportUrlService.CreateReportUrl(message);

                // getting browser executable path
                var browserExeFilePath = CoreUtils.GetProcessExeFilePath(BrowserUtils.ExtractBrowserName(message.UserAgent));

                // check there are no connected UI clients
                if (communicationService.GetConnectedClientsCount(typeof(UiApplicationApiClient).FullName) == 0)
                {
                    // there are no connected UI clients, so the browser is opened here
                    // for sending report
                    OpenBrowser(reportUrl, browserExeFilePath);
                    return;
                }

                // create the message for the UI client
                var serviceSendWebsiteReportMessage = new ServiceSendWebsiteReportMessage(reportUrl, message.UserAgent);

                // send the message to the UI client to provide sending report
                communicationService.Publish(serviceSendWebsiteReportMessage);
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, "[Ipc.OnBrowserApiSendWebsiteReportMessage]: Exception was received while trying to make a button to send bug to our web resurce. MessageData: {0}.", message);
            }
        }

        /// <summary>
        /// Opens brosers with report form.
        /// </summary>
        /// <param name="url">Url to open.</param>
        /// <param name="argument">Additional argument.</param>
        private static void OpenBrowser(string url, string argument = null)
        {
            // The first callback runs the detected browser with the url; the second is used
            // otherwise and opens the url through cmd start.
            BrowserUtils.OpenBrowser(
                url,
                (path, arg) =>
                {
                    var processInfo = new RunCallSettings
                    {
                        ProgramDataDirectory = Locations.CurrentDomainDirectory,
                        Argument = arg,
                        PathToExecutable = path
                    };

                    ProcessRunner.StartProcessFromTaskScheduler(processInfo);
                },
                _ =>
                {
                    // The path points to cmd.exe in the 32-bit system folder, despite the variable
                    // name.
                    var powershell = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.SystemX86), "cmd.exe");
                    // The empty quoted title is needed because start treats the first quoted
                    // argument as a window title.
                    var execCommand = string.Format(ReportWebsiteCommandFormat, EscapeUrlForCommand(url));

                    var processInfo = new RunCallSettings
                    {
                        ProgramDataDirectory = Locations.CurrentDomainDirectory,
                        Argument = execCommand,
                        PathToExecutable = powershell
                    };

                    ProcessRunner.StartProcessFromTaskScheduler(processInfo);
                },
                argument);
        }

        /// <summary>
        /// Makes the url safe to be placed between quotes of a command line.
        /// </summary>
        /// <param name="url">Url to escape.</param>
        /// <returns>Escaped url.</returns>
        private static string EscapeUrlForCommand(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return url;
            }

            // A parsed absolute url is normalized by Uri; any double quote left is percent-encoded
            // so it cannot close the quoted argument.
            var safeUrl = Uri.TryCreate(url, UriKind.Absolute, out var uri) ? uri.AbsoluteUri : url;
            return safeUrl.Replace("\"", "%22");
        }

        /// <inheritdoc />
        public void Dispose()
        {
            browserApiSendWebsiteReportMessageSubscriber?.Dispose();
        }
    }
}
