/*
 * Holds a process name and a friendlier display name for it as two plain read-write properties,
 * with no checks.
 */
namespace SolleNix.Utils.Windows
{
    public class ProcessInfo
    {
        private string _processName;
        private string _friendlyProcessName;

        public string ProcessName { get => _processName; set => _processName = value; }
        public string FriendlyProcessName { get => _friendlyProcessName; set => _friendlyProcessName = value; }
    }
}
