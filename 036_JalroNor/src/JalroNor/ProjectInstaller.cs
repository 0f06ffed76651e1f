/*
 * Registers this program as a Windows service for installer tools. A process installer runs it
 * under the LocalSystem account, and a service installer takes its description, display name and
 * service name from StringTable; both are added to Installers.
 */
namespace JalroNor
{
    using System.ComponentModel;
    using System.Configuration.Install;
    using System.ServiceProcess;

    using Strings;

    /// <summary>
    /// RunInstaller(true) lets installer tools such as InstallUtil find and run this class.
    /// </summary>
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        #region Constructors and Destructors

        public ProjectInstaller()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Methods

        private void AfterInstall(object sender, InstallEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        private IContainer components;

        private ServiceProcessInstaller serviceProcessInstaller1;
        private ServiceInstaller serviceInstaller1;

        private void InitializeComponent()
        {
            #region Service Processing Installer
            // 
            // serviceProcessInstaller1
            // 
            this.serviceProcessInstaller1 = new ServiceProcessInstaller();
            this.serviceProcessInstaller1.Account = ServiceAccount.LocalSystem;
            this.serviceProcessInstaller1.Password = null;
            this.serviceProcessInstaller1.Username = null;
            #endregion

            #region Service Installer
            // 
            // serviceInstaller1
            // 
            this.serviceInstaller1 = new ServiceInstaller();
            this.serviceInstaller1.Description = StringTable.GetString0();
            this.serviceInstaller1.DisplayName = StringTable.GetString1();
            this.serviceInstaller1.ServiceName = StringTable.GetString1();
            this.serviceInstaller1.AfterInstall += this.AfterInstall;
            #endregion

            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new Installer[] { serviceProcessInstaller1, serviceInstaller1 });
        }
    }
}
