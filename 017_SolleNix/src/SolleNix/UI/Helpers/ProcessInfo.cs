using Sollenix.UI.Annotations;

namespace Sollenix.UI.Helpers
{
    /// <summary>
    /// Both properties may be null, so check them before use.
    /// </summary>
    public class ProcessInfo
    {
        /// <summary>
        /// Gets or sets executable's name
        /// </summary>
        [CanBeNull]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets process executable path
        /// </summary>
        [CanBeNull]
        public string Path { get; set; }
    }
}
