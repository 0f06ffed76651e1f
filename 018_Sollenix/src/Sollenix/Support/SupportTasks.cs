/*
 * Holds the name and executable path of one running process, filled by SupportHelper.
 */
namespace Sollenix.Support
{
    public class SupportTasks
    {
        public string Name { get; set; }

        public string Path { get; set; }
    }
}
