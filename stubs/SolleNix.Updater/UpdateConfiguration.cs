// Stand-in for SolleNix.Updater (the maker's updater library): what the host tells the updater.
using System;
using SolleNix.Utils.Product;

namespace SolleNix.Updater
{
    public class UpdateConfiguration
    {
        /// <summary>The downloaded installer is kept here.</summary>
        public string TempDirectory { get; set; }
        public TimeSpan CheckUpdateInterval { get; set; }
        public string ExecutableName { get; set; }
        public string ProductVersion { get; set; }
        public ProductType ProductType { get; set; }
        public bool IsDebug { get; set; }
        public string ReleaseNotesUrl { get; set; }
    }
}
