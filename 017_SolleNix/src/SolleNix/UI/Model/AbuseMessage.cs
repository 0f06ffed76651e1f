namespace Sollenix.UI.Model
{
    using System.Collections.Generic;

    using Sollenix.Global.Model;
    using Sollenix.Global.Model.FilteringLog;

    /// <summary>
    /// Message for abuse report
    /// </summary>
    public class AbuseMessage
    {
        /// <summary>
        /// .ctor
        /// </summary>
        public AbuseMessage()
        {
            // Default product name for every new report; it stays unless it is set later,
            // including by the call at the end of this constructor.
            this.ProductName = "SolleNix for Windows";
            // The operating system type is fixed to Windows here. Only the version is left for
            // other code to fill in.
            this.OsType = "Windows";

            // Runs after the defaults are assigned, so anything this call writes into the message
            // can replace ProductName or OsType. Moving it above the assignments would let the
            // constants overwrite those values instead.
            Global.PasteInSettingsAndDefineSourceTypeIfNeed(this);
        }

        /// <summary>
        /// Gets or sets the product name
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// Gets or sets the email
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// Gets or sets the page url
        /// </summary>
        public string PageUrl { get; set; }

        /// <summary>
        /// Gets or sets the referrer url
        /// </summary>
        public string ReferrerUrl { get; set; }

        /// <summary>
        /// Gets or sets the user agent
        /// </summary>
        public string UserAgent { get; set; }

        /// <summary>
        /// Gets or sets the product version
        /// </summary>
        public string ProductVersion { get; set; }

        /// <summary>
        /// Gets or sets the type of operating system
        /// </summary>
        public string OsType { get; set; }

        /// <summary>
        /// Gets or sets the OS version
        /// </summary>
        public string OsVersion { get; set; }

        /// <summary>
        /// Gets or sets the settings json object
        /// </summary>
        public object Settings { get; set; }

        /// <summary>
        /// Gets or sets the requests array
        /// </summary>
        public HistoryRequest[] Requests { get; set; }

        /// <summary>
        /// Gets or sets the filters array
        /// </summary>
        public List<FilterObject> Filters { get; set; }

        /// <summary>
        /// Gets or sets the screenshots base64 array
        /// </summary>
        public List<string> Screenshots { get; set; }

        /// <summary>
        /// Gets or sets the comment
        /// </summary>
        public string Comment { get; set; }
    }
}
