namespace Sollenix.Helpers
{
    using JetBrains.Annotations;

    /// <summary>
    /// Process information
    /// </summary>
    public class ProcessInfo
    {
        /// <summary>
        /// Process name
        /// </summary>
        [CanBeNull]
        public string Name { get; set; }

        /// <summary>
        /// Path to process executable file
        /// </summary>
        [CanBeNull]
        public string Path { get; set; }
    }
}
