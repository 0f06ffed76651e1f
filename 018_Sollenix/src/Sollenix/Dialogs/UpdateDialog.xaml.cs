/*
 * Installs an update described by an UpdateInfo from a background worker and shows its progress in
 * a draggable window, then closes with a result. If the package is already downloaded, the bar is
 * animated before the update starts. Otherwise the worker starts the download and blocks on an
 * AutoResetEvent until the download-completed handler signals it. A caught exception becomes the
 * worker result, which turns into a false DialogResult.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sollenix.Commons.Lang;
using Sollenix.Domain.EventArguments;
using Sollenix.Domain.State;
using Sollenix.UI.Controllers;
using BackgroundWorker = System.ComponentModel.BackgroundWorker;
using UpdateController = Sollenix.UI.Controllers.ServiceController;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;

namespace Sollenix.Dialogs
{
    /// <summary>
    /// Логика взаимодействия для UpdateDialog.xaml
    /// </summary>
    public partial class UpdateDialog
    {
        /// <summary>
        /// Update info
        /// </summary>
        private readonly UpdateInfo _updateInfo;

        /// <summary>
        /// Общая задача - проверить обновление, скачать, запустить
        /// </summary>
        private readonly BackgroundWorker _worker;

        /// <summary>
        /// Ожидает окончания загрузки обновления
        /// </summary>
        private AutoResetEvent _autoResetEvent;

        /// <summary>
        /// Constructor
        /// </summary>
        internal UpdateDialog()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public UpdateDialog(UpdateInfo updateInfo)
        {
            InitializeComponent();
            _updateInfo = updateInfo;

            // Создаем таск, чтобы нам не привязывать объект
            _worker = new BackgroundWorker();

            // Инциализируем события воркера
            _worker.DoWork += InstallUpdater;
            // Both handlers are attached before RunWorkerAsync, so the completion of even a fast
            // run is not missed.
            _worker.RunWorkerCompleted += UpdateComplete;

            _worker.RunWorkerAsync();
        }

        /// <summary>
        /// Handles MouseDown event
        /// </summary>
        private void UpdaterProgressWindowMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                this.DragMove();
        }

        /// <summary>
        /// Closes window after update
        /// </summary>
        private void UpdateComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            // True only when InstallUpdater finished without storing an exception in e.Result.
            DialogResult = e.Result == null;
            Close();
        }

        /// <summary>
        /// Installs update
        /// </summary>
        private void InstallUpdater(object sender, DoWorkEventArgs e)
        {
            // Created on the worker thread for each run; UpdateControllerDownloadCompleted sets it
            // to release the wait below.
            _autoResetEvent = new AutoResetEvent(false);

            try
            {
                UpdateController.Instance.UpdateController.DownloadProgressChanged += UpdateControllerDownloadProgressChanged;
                UpdateController.Instance.UpdateController.DownloadCompleted += UpdateControllerDownloadCompleted;

                // A 100 ms polling period is used while updating; the finally block restores 1000
                // whether or not the update succeeds.
                UpdateController.Instance.CommunicationController.PollingPeriod = 100;

                if (UpdateController.Instance.UpdateController.IsAlreadyDownloaded())
                {
                    // The bar is filled from 0 to 99 only for the look, since no download progress
                    // events arrive here.
                    this.AnimateProgressBar();
                    UpdateController.Instance.UpdateController.StartUpdate(_updateInfo);
                }
                else
                {
                    UpdateController.Instance.UpdateController.DownloadUpdate(_updateInfo);
                    // Blocks the worker thread, not the UI, until DownloadCompleted fires;
                    // StartUpdate must not run on a partial package.
                    _autoResetEvent.WaitOne();

                    UpdateController.Instance.UpdateController.StartUpdate(_updateInfo);
                }
            }
            catch (Exception ex)
            {
                Logger.Warn("Updater: error", ex);
                // A non-null result is what makes UpdateComplete set DialogResult to false.
                e.Result = ex;
                App.ShowErrorBalloon(Sollenix.UI.Properties.Resources.UpdateDialog_ErrorCaption, Sollenix.UI.Properties.Resources.UpdateDialog_ErrorMessage, ex);
            }
            finally
            {
                // The handlers are detached so a later dialog's handlers are the only ones the
                // shared controller calls.
                UpdateController.Instance.UpdateController.DownloadProgressChanged -= UpdateControllerDownloadProgressChanged;
                UpdateController.Instance.CommunicationController.PollingPeriod = 1000;
                UpdateController.Instance.UpdateController.DownloadCompleted -= UpdateControllerDownloadCompleted;
                _autoResetEvent.Dispose();
            }
        }

        private void AnimateProgressBar()
        {
            // Takes 100 steps with a 5 ms pause each, about half a second plus dispatcher time.
            for (var i = 0; i < 100; i++)
            {
                // Copies the loop value so the lambda sets the bar to this iteration's value.
                int i1 = i;
                
                // Invoke is synchronous, so each step waits until the UI thread has set the value.
                Application.Current.Dispatcher.Invoke(new Action(() => { this.progressBar.Value = i1;}));
                Thread.Sleep(5);
            }
        }

        private void UpdateControllerDownloadCompleted(object o, UpdateDownloadedEventArgs updateDownloadedEventArgs)
        {
            _autoResetEvent.Set();
        }

        private void UpdateControllerDownloadProgressChanged(object sender, DownloadFileProgressChangedEventArgs e)
        {
            // The handler may run off the UI thread, so the control is set through the dispatcher.
            Application.Current.Dispatcher.Invoke(new Action(() => { this.progressBar.Value = e.CurrentProgress; }));
        }
    }
}
