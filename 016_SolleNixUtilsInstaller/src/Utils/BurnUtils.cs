/*
 * Thin wrapper over a WiX Burn BootstrapperApplication that reads and writes engine string
 * variables and drives plan and apply. Burn applies what was planned, so PlanAction comes before
 * ApplyAction. ApplyAction passes the window handle from WindowHandleHelper to the engine.
 */
using System;

using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Interop;

using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace SolleNix.Utils.Installer.Utils
{
    public class BurnUtils
    {
        public BurnUtils(BootstrapperApplication bootstrapperApplication)
        {
            BootstrapperApplication = bootstrapperApplication;
        }

        public BootstrapperApplication BootstrapperApplication { get; private set; }

        /// <summary>
        /// Not wrapped in a try, so engine errors reach the caller, unlike the getter.
        /// </summary>
        public void SetBurnStringVariable(string variableName, string value)
        {
            Logger.Info("Set burn variable with name {0} to {1}.", variableName, value);
            this.BootstrapperApplication.Engine.StringVariables[variableName] = value;
        }

        public string GetStringBurnVariable(string name)
        {
            try
            {
                Logger.Info("Get burn variable with name {0}.", name);

                string result = BootstrapperApplication.Engine.StringVariables[name];
                return result;
            }
            catch (Exception ex)
            {
                Logger.Info("Can't get variable \"{0}\" value, error: {1}.", name, ex);
                // A missing variable or an engine error yields an empty string, so empty and unset
                // values look the same.
                return string.Empty;
            }
        }

        public void PlanAction(LaunchAction action)
        {
            this.BootstrapperApplication.Engine.Plan(action);
        }

        public void ApplyAction()
        {
            IntPtr window = WindowHandleHelper.GetWindowHandle();
            this.BootstrapperApplication.Engine.Apply(window);
        }
    }
}
