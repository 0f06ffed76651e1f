// Stand-in for WiX DTF (Windows Installer, not rebuilt): the session a custom action receives. It holds the
// installer properties by name (unset ones read as empty, as in Windows Installer) and collects the log
// lines the action writes, which msiexec would put into the installation log.
namespace Microsoft.Deployment.WindowsInstaller
{
    using System;
    using System.Collections.Generic;

    public enum ActionResult { Success, SkipRemainingActions, UserExit, Failure, NotExecuted }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CustomActionAttribute : Attribute
    {
        public CustomActionAttribute() { }

        public CustomActionAttribute(string name) { Name = name; }

        public string Name { get; }
    }

    public class Session
    {
        private readonly Dictionary<string, string> m_Properties = new Dictionary<string, string>(StringComparer.Ordinal);

        public Session(IDictionary<string, string> properties = null)
        {
            if (properties != null)
            {
                foreach (var pair in properties)
                {
                    m_Properties[pair.Key] = pair.Value;
                }
            }
        }

        public List<string> LogLines { get; } = new List<string>();

        public string this[string property]
        {
            get
            {
                string value;
                return m_Properties.TryGetValue(property, out value) ? value : string.Empty;
            }
            set { m_Properties[property] = value; }
        }

        /// <summary>Data of a deferred action: the CustomActionData property, "KEY=value;KEY2=value2".</summary>
        public CustomActionData CustomActionData => new CustomActionData(this["CustomActionData"]);

        public void Log(string msg)
        {
            LogLines.Add(msg);
        }

        public void Log(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }
    }

    public sealed class CustomActionData : Dictionary<string, string>
    {
        public CustomActionData(string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return;
            }

            foreach (var pair in data.Split(';'))
            {
                var index = pair.IndexOf('=');
                if (index > 0)
                {
                    this[pair.Substring(0, index)] = pair.Substring(index + 1);
                }
            }
        }
    }
}
