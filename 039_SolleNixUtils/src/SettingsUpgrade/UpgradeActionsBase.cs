namespace SolleNix.Utils.SettingsUpgrade
{
    using System;
    using System.Linq;
    using System.Reflection;

    using SolleNix.Utils.Base.Logging;

    /// <summary>
    /// Runs the subclass's upgrade steps (methods marked with UpgradeConfig) that came with versions newer than
    /// the one the program is upgraded from, in the order of their numbers. A version that can't be read (none
    /// stored yet) is older than every step.
    /// </summary>
    public abstract class UpgradeActionsBase
    {
        public void ApplyUpgradeActions(string oldAppVersion)
        {
            Version.TryParse(oldAppVersion ?? string.Empty, out Version oldVersion);
            var steps = GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Select(m => (Method: m, Config: m.GetCustomAttribute<UpgradeConfigAttribute>()))
                .Where(s => s.Config != null)
                .OrderBy(s => s.Config.Order);

            foreach (var step in steps)
            {
                if (oldVersion != null && !(Version.TryParse(step.Config.Version, out Version introduced) && oldVersion < introduced))
                {
                    continue;
                }

                Logger.Info("Applying upgrade action {0} ({1}) over version {2}", step.Config.Name, step.Config.Version, oldAppVersion);
                step.Method.Invoke(this, null);
            }
        }
    }
}
