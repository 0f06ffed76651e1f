/*
 * Hosts the uninstall window. The user picks standard or advanced mode, and the Uninstall button
 * runs Uninstall.Start on a background task. Logger output is marshalled into the list box while
 * the task runs; when it finishes, the logs button is enabled and a reboot is offered.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Sollenix.Shared;
using Sollenix.UninstallUtility.Properties;

namespace Sollenix.UninstallUtility
{
    public partial class MainForm : Form
    {
        public MainForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The event fires on both check and uncheck, so only the checked transition asks for
        /// confirmation. Cancel reverts the choice to standard mode.
        /// </summary>
        private void AdvancedUninstallButton_CheckedChanged(object sender, EventArgs e)
        {
            var checkBox = sender as RadioButton;
            if (checkBox == null)
            {
                return;
            }

            if (!checkBox.Checked)
            {
                return;
            }

            if (MessageBox.Show(Resources.AdvancedUninstallWarningTitle, 
                "Warning", 
                MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
            {
                return;
            }

            checkBox.Checked = false;
            this.StandardUninstallButton.Checked = true;
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // Log records can come from the background task, so each one is added to the list box
            // through Invoke on the UI thread.
            Logger.SetAdditionalOutput(x => this.LogList.Invoke(new Action(() => this.LogList.Items.Add(x))));
        }

        private void UninstallButton_Click(object sender, EventArgs e)
        {
            this.LogList.Items.Clear();

            // The mode is read on the UI thread before the task starts, and the Uninstall button
            // is disabled so the uninstall runs only once.
            var isAdvancedUninstall = this.AdvancedUninstallButton.Checked;
            Task.Factory.StartNew(() =>
            {
                Uninstall.Start(isAdvancedUninstall);
                this.OpenLogsButton.Invoke(new Action(() => { this.OpenLogsButton.Enabled = true; }));
                if (MessageBox.Show(Resources.RebootRecommendationTitle,
                    "Attention",
                    MessageBoxButtons.OKCancel, MessageBoxIcon.Information) == DialogResult.OK)
                {
                    // "-r -t 0" asks Windows to restart immediately.
                    WindowsTools.ExecuteCommand("shutdown.exe", "-r -t 0", false, 0, true);
                }
            });
            this.UninstallButton.Enabled = false;
        }

        private void OpenLogsButton_Click(object sender, EventArgs e)
        {
            var logsDirectory = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Output");
            Process.Start("explorer.exe", logsDirectory);
        }
    }
}
