using System;
using System.Collections.Generic;
using System.Net;
using Sollenix.Core.Api.ProxyServer;

namespace Sollenix.Core.Api.Driver
{
    /// <summary>
    /// Driver configuration
    /// </summary>
    public class DriverConfiguration
    {
        /// <summary>
        /// Gets or sets value that indicates whether driver is enabled
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Gets or sets driver mode
        /// </summary>
        public DriverMode DriverMode { get; set; }

        /// <summary>
        /// Gets or sets value of filtered applications
        /// </summary>
        public List<FilteredApplication> FilteredApplications { get; set; }
        
        /// <summary>
        /// Gets or sets value that indicates whether WFP is enabled
        /// </summary>
        public bool IsWfpDriverEnabled { get; set; }

        /// <summary>
        /// Gets or sets value that indicates whether to filter localhost
        /// </summary>
        public bool FilterLocalhost { get; set; }

        /// <summary>
        /// Gets or sets value that indicates whether to exclude private network
        /// </summary>
        public bool ExcludePrivateNetwork { get; set; }

        /// <summary>
        /// Gets or sets DNS proxy ports
        /// </summary>
        public DnsProxyPorts DnsProxyPorts { get; set;  }

        /// <summary>
        /// Gets or sets DNS proxy process Id
        /// </summary>
        public UInt64 DnsProxyProcessId { get; set; }

        /// <summary>
        /// Gets or sets local api host ip addresses
        /// </summary>
        public List<IPAddress> LocalApiHostIpAddresses { get; set; }
    }
}
