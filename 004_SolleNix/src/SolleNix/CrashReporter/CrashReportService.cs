namespace SolleNix.CrashReporter
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    using SolleNix.CrashReporter.Client;
    using SolleNix.CrashReporter.Models;
    using SolleNix.CrashReporter.Resources;
    using SolleNix.CrashReporter.Wpf;
    using SolleNix.Utils.UI.Wpf;

    using CrashReporterUi;

    using SharpRaven;
    using SharpRaven.Data;

    /// <summary>
    /// Service for handle crash report
    /// </summary>
    public abstract class CrashReportService : BaseThemeWrapper, ICrashReportService
    {
        /// <summary>
        /// The sync object
        /// </summary>
        private readonly object syncObject = new object();

        /// <summary>
        /// The crash configuration service
        /// </summary>
        private readonly ICrashConfigurationService crashConfigurationService;

        /// <summary>
        /// The crash type
        /// </summary>
        protected CrashType CrashType;

        /// <summary>
        /// The last crash info
        /// </summary>
        protected CrashInfo LastCrashInfo;

        #region Ctor

        /// <summary>
        /// Inits a new instance of the <see cref="CrashReportService"/> class.
        /// </summary>
        /// <param name="crashConfigurationService">Crash configuration service</param>
        /// <param name="crashType">The crash type.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected CrashReportService(ICrashConfigurationService crashConfigurationService, CrashType crashType)
        {
            if (crashConfigurationService == null)
            {
                throw new ArgumentNullException(nameof(crashConfigurationService));
            }

            // Undefined is rejected because the Abort and OnDemand flag checks drive whether
            // reports are sent.
            if (crashType == CrashType.Undefined)
            {
                throw new ArgumentException(AbortOnDemandMessage.UndefinedCrashType);
            }

            this.CrashType = crashType;
            this.crashConfigurationService = crashConfigurationService;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Shows the crash report dialog.
        /// </summary>
        /// <param name="email">The email.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void ShowCrashReportDialog(string email)
        {
            CrashReportViewModel viewModel = new CrashReportViewModel(AbortOnDemandMessage.UserMessagePlaceholder, email);
            // Window for show error to user; a local, so the class loads where WPF is absent.
            ReportWindow reportWindow = new ReportWindow
                               {
                                   DataContext = viewModel,
                                   Width = this.crashConfigurationService.CrashReportControlWidth,
                                   Owner = System.Windows.Application.Current.MainWindow
                               };
            // Owner above may be null when no main window exists; the icon is copied only when
            // there is one.
            if (System.Windows.Application.Current.MainWindow != null)
            {
                reportWindow.Icon = System.Windows.Application.Current.MainWindow.Icon;
            }

            // Handler clears the main window icon when the report window closes.
            reportWindow.Closed += this.ReportWindow_Closed;
            reportWindow.ShowDialog();
            // ShowDialog blocks until the window closes, so the view model now holds the user's
            // final message, email and logs choice. Passing true means this always returns Sended.
            if (this.HandleCrashReport(true, viewModel.IsLogsAllowed, viewModel.Message, viewModel.Email) == SendState.NotNeeded)
            {
                reportWindow.Close();
            }
        }

        /// <summary>
        /// Handle crash on demand. Only aborts.
        /// </summary>
        /// <param name="exception">Exception</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AbortWithException(Exception exception)
        {
            if (exception == null)
            {
                throw new ArgumentNullException(nameof(exception));
            }

            // First pass runs before the OnDemand flag is set, so an unhandled-style report (send
            // or dialog) happens; the second pass then only refreshes LastCrashInfo with the flag
            // set.
            this.HandleException(exception);
            this.HandleOnDemand(exception);
        }

        /// <summary>
        /// Handle crash on demand. Ordinary it doesn't abort crash.
        /// </summary>
        /// <param name="exception">Exception</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void HandleOnDemand(Exception exception)
        {
            if (exception == null)
            {
                throw new ArgumentNullException(nameof(exception));
            }

            // The flag is ORed in and never cleared, so after one on-demand call every later crash
            // on this instance also skips the automatic send and dialog in HandleException.
            this.CrashType |= CrashType.OnDemand;
            this.HandleException(exception);
        }

        /// <summary>
        /// Set theme for UI wrapper
        /// </summary>
        /// <param name="theme">Theme</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetTheme(Theme theme)
        {
            // Runs on the UI thread so theme resources can be changed from any caller thread.
            System.Windows.Application.Current.Dispatcher.Invoke(
                delegate
                {
                    FluentTheme.ApplyTheme(theme);
                    this.RaiseThemeChanged(theme);
                });
        }

        /// <summary>
        /// Handle exception and send crash report if neccessary.
        /// </summary>
        /// <param name="isNeedSend">
        /// Is need to send
        /// </param>
        /// <param name="isLogsAllowed">
        /// Logs
        /// </param>
        /// <param name="message">
        /// Message
        /// </param>
        /// <param name="email">
        /// Email
        /// </param>
        /// <returns>
        /// <see cref="SendState"/>
        /// </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SendState HandleCrashReport(bool isNeedSend, bool isLogsAllowed, string message, string email)
        {
            // LastCrashInfo must already be set by HandleException; calling this first throws a
            // null reference.
            this.LastCrashInfo.IsLogsAllowed = isLogsAllowed;
            this.LastCrashInfo.Message = message;
            this.LastCrashInfo.Email = email;

            // Abort crashes are always sent, whatever isNeedSend says.
            if (this.CrashType.HasFlag(CrashType.Abort))
            {
                this.SendCrashInfo(this.LastCrashInfo);
                return SendState.Sended;
            }

            if (isNeedSend)
            {
                this.SendCrashInfo(this.LastCrashInfo);
                return SendState.Sended;
            }

            return SendState.NotNeeded;
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Send crash info
        /// </summary>
        /// <param name="isLogsAllowed">Is logs allowed to send</param>
        /// <param name="extraAttributes">Extra attributes</param>
        /// <param name="tagsAttributes">Tags attributes</param>
        /// <returns>Send state</returns>
        protected abstract SendState SendCrashInfo(bool isLogsAllowed, Dictionary<string, string> extraAttributes, Dictionary<string, string> tagsAttributes);

        /// <summary>
        /// Send crash info
        /// </summary>
        /// <param name="crashInfo">Crash info</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SendCrashInfo(CrashInfo crashInfo)
        {
            if (crashInfo == null)
            {
                return;
            }

            // OnAfterSending runs only when the subclass reports Sended.
            SendState sendState = this.SendCrashInfo(crashInfo.IsLogsAllowed, crashInfo.CrashAttributes.Extra, crashInfo.CrashAttributes.Tags);
            if (sendState == SendState.Sended)
            {
                this.OnAfterSending();
            }
        }

        /// <summary>
        /// Handle crash report exception
        /// </summary>
        /// <param name="exception">Exception</param>
        /// <param name="crashInfo">Crash info</param>
        /// <returns>Crash report info</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected CrashInfo HandleException(Exception exception, CrashInfo crashInfo = null)
        {
            // Serialises building and storing LastCrashInfo so concurrent crashes cannot
            // interleave their attributes.
            lock (this.syncObject)
            {
                CrashInfo crashInfoLocal = crashInfo ?? new CrashInfo();
                Dictionary<string, string> extraAttributes = new Dictionary<string, string>();
                Dictionary<string, string> tagsAttributes = new Dictionary<string, string>();
                // Hooks run before attributes are built so subclasses can fill the extra and tag
                // dictionaries and adjust the crash info.
                this.OnAttributesAdding(extraAttributes);
                this.OnTagsAdding(tagsAttributes);
                this.OnCrashInfoCreating(crashInfoLocal, exception);
                crashInfoLocal.CrashAttributes = this.GetCrashAttributes(exception, extraAttributes, tagsAttributes);
                this.LastCrashInfo = crashInfoLocal;
                // On-demand handling and callers passing their own crash info only record it;
                // nothing is sent or shown here, so the caller decides when to send.
                if (crashInfo != null || this.CrashType.HasFlag(CrashType.OnDemand))
                {
                    return crashInfoLocal;
                }

                // Sends at once when the crash type has the Abort flag; otherwise NotNeeded comes
                // back and the user gets the dialog to add a message and email before anything is
                // sent.
                switch (this.HandleCrashReport(false, true, null, null))
                {
                    case SendState.NotNeeded:
                        this.ShowCrashReportDialog(crashInfoLocal.CrashAttributes.User.Email);
                        break;
                    case SendState.Sended:
                        break;
                }

                return crashInfoLocal;
            }
        }

        /// <summary>
        /// Executes before sending crash info
        /// </summary>
        /// <param name="attributes">Attributes for changing</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void OnAttributesAdding(Dictionary<string, string> attributes)
        {
        }

        /// <summary>
        /// Executes only after successfully sending crash info
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void OnAfterSending()
        {
        }

        /// <summary>
        /// Executes before sending crash info
        /// </summary>
        /// <param name="tags">Tags for changing</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void OnTagsAdding(Dictionary<string, string> tags)
        {
        }

        /// <summary>
        /// Executes before sending crash info
        /// </summary>
        /// <param name="crashInfo">Crash info</param>
        /// <param name="exception">Exception</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void OnCrashInfoCreating(CrashInfo crashInfo, Exception exception)
        {
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Send crash info
        /// </summary>
        /// <param name="exception">Exception</param>
        /// <param name="extraAttributes">Attributes</param>
        /// <param name="tagsAttributes">Tags</param>
        /// <returns><see cref="CrashAttributes"/></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private CrashAttributes GetCrashAttributes(Exception exception, Dictionary<string, string> extraAttributes = null, Dictionary<string, string> tagsAttributes = null)
        {
            ExtendedSentryUser sentryUser = new ExtendedSentryUser
            {
                Id = this.crashConfigurationService.UserId,
                Username = this.crashConfigurationService.User,
                Email = this.crashConfigurationService.UserEmail
            };

            // Timestamp is local time formatted with the configured pattern, not UTC.
            return new CrashAttributes
            {
                EventId = RavenClient.EmptyId,
                User = sentryUser,
                Timestamp = DateTime.Now.ToString(this.crashConfigurationService.AttributeDateFormat),
                Logger = this.crashConfigurationService.Logger,
                Level = this.crashConfigurationService.CrashAttributeLevel,
                Release = this.crashConfigurationService.ProductVersion,
                Tags = tagsAttributes ?? new Dictionary<string, string>(),
                Extra = extraAttributes ?? new Dictionary<string, string>(),
                ServerName = this.crashConfigurationService.MachineName,
                Platform = this.crashConfigurationService.OsName
            };
        }

        /// <summary>
        /// Get support message for crash report by locale
        /// </summary>
        /// <returns><see cref="SupportMessage"/></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private SupportMessage GetSupportMessage()
        {
            var supportMessages = new Dictionary<string, SupportMessage>
                                      {
                                          { "en", new SupportMessage { Message = Strings.SupportMessageEn } },
                                          { "ru", new SupportMessage { Message = Strings.SupportMessageRu } }
                                      };
            var locale = this.crashConfigurationService.CurrentCulture;
            // Falls back from a full culture to its first two letters, e.g. "ru-RU" -> "ru"; a
            // two-letter or unknown code ends the loop and English is used.
            while (!string.IsNullOrEmpty(locale))
            {
                if (supportMessages.TryGetValue(locale, out SupportMessage supportMessage))
                {
                    return supportMessage;
                }

                locale = locale.Length > 2 ? locale.Substring(0, 2) : null;
            }

            return supportMessages["en"];
        }

        /// <summary>
        /// Get path for crash report subfolder
        /// </summary>
        /// <returns>Path</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string GetCrashReportFolder()
        {
            string assemblyLocation = Assembly.GetEntryAssembly()?.Location;
            // Entry assembly may be absent or have no location (e.g. loaded from memory), so the
            // current directory is used instead.
            string entryAssemblyPath = string.IsNullOrEmpty(assemblyLocation) ? Environment.CurrentDirectory : Path.GetDirectoryName(assemblyLocation);
            return Path.Combine(entryAssemblyPath, this.crashConfigurationService.CrashReportFolder);
        }

        /// <summary>
        /// Window is closing
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="args">Arguments</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ReportWindow_Closed(object sender, EventArgs args)
        {
            if (System.Windows.Application.Current.MainWindow != null)
            {
                System.Windows.Application.Current.MainWindow.Icon = null;
            }
        }

        #endregion
    }
}
