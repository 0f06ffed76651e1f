/*
 * Starts the WinForms application: it sets the log file name, then runs the main form until it
 * closes.
 */
using System;
using System.Windows.Forms;
using Sollenix.Shared;

namespace Sollenix.UninstallUtility
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            var mainForm = new MainForm();
            
            // The log file is set before Application.Run so all records from the session go to it.
            Logger.SetFileName(@"Logs\Sollenix_uninstall_log.txt");
            
            Application.Run(mainForm);
        }
    }
}
