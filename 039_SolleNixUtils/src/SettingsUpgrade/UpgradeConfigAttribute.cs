namespace SolleNix.Utils.SettingsUpgrade
{
    using System;

    /// <summary>
    /// Marks a public method of an UpgradeActionsBase as one upgrade step: its order number, its name and the
    /// program version that brought it in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public sealed class UpgradeConfigAttribute : Attribute
    {
        public UpgradeConfigAttribute(int order, string name, string version)
        {
            Order = order;
            Name = name;
            Version = version;
        }

        public int Order { get; }

        public string Name { get; }

        public string Version { get; }
    }
}
