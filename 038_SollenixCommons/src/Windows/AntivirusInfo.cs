/*
 * Holds settable data about an antivirus process: names, abbreviation and a WPF conflict flag.
 */
namespace Sollenix.Commons.Windows
{
    public class AntivirusInfo
    {
        public string ProcessName { get; set; }
        public string FriendlyProcessName { get; set; }
        public string AbbreviationForName { get; set; }
        public bool HasConflictWithWpf { get; set; }
    }
}
