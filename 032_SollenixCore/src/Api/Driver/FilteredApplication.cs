using System.Collections.Generic;
using SolleNix.Utils.Common;

namespace Sollenix.Core.Api.Driver
{
    /// <summary>
    /// Filtered application
    /// </summary>
    public class FilteredApplication
    {
        /// <summary>
        /// Gets or sets application name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets file description
        /// </summary>
        public string FileDescription { get; set; }

        /// <summary>
        /// Gets or sets executable names list
        /// </summary>
        public List<string> ExecutableNames { get; set; }

        /// <summary>
        /// Absolute path to the executable file.
        /// </summary>
        public string AbsolutePath { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether https filtering should be enabled
        /// </summary>
        public bool HttpsFilteringEnabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to filter traffic for this process.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            // Only Name, FileDescription and ExecutableNames are printed. AbsolutePath and both
            // flags are left out of the text.
            var exeNames = StringUtils.Join(", ", ExecutableNames);
            return string.Format("Name: {0}, FileDescribtion: {1}, Exe Names List: {{{2}}}", Name, FileDescription, exeNames);
        }
    }
}
