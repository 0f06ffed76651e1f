#if ANDROID
#else
using System.Collections.Generic;
using System.Net;
using System.ServiceProcess;
using Sollenix.Core.Api.Driver;
using SolleNix.Utils;
using Sollenix.CoreApi.Driver;
using Sollenix.CoreApi.Driver.Configuration;
using SolleNix.Utils.Base.DriverInstaller;
using SolleNix.Utils.Base.Logging;

namespace Sollenix.CoreApi.Driver.Configuration
{
	/// <summary>
	/// Configuration for <see cref="INfHandlerConfiguration"/>
	/// </summary>
	public class DriverConfiguration : INfHandlerConfiguration
	{
		#region Public properties
		public bool IsEnabled { get; set; }

        /// <see cref="INfHandlerConfiguration.DriverMode"/>
        public DriverMode DriverMode { get; set; }

		/// <see cref="INfHandlerConfiguration.IsLocalApiRedirected"/>
        public bool IsLocalApiRedirected { get; set; }

		/// <see cref="INfHandlerConfiguration.FilteredApplications"/>
        public List<FilteredApplication> FilteredApplications { get; set; }

		/// <see cref="INfHandlerConfiguration.DriverType"/>
        public DriverType DriverType { get; set; }

		/// <see cref="INfHandlerConfiguration.FilterLocalhost"/>
        public bool FilterLocalhost { get; set; }

		/// <see cref="INfHandlerConfiguration.ExcludeIpRangesEnabled"/>
        public bool ExcludeIpRangesEnabled { get; set; }

		/// <see cref="INfHandlerConfiguration.ExcludedIpRanges"/>
        public List<string> ExcludedIpRanges { get; set; }

		/// <see cref="INfHandlerConfiguration.DnsProxyPorts"/>
        public DnsProxyPorts DnsProxyPorts { get; set; }

		/// <see cref="INfHandlerConfiguration.DnsProxyProcessId"/>
        public ulong DnsProxyProcessId { get; set; }

		/// <see cref="INfHandlerConfiguration.LocalApiHostIpAddresses"/>
        public List<IPAddress> LocalApiHostIpAddresses { get; set; }

		/// <see cref="INfHandlerConfiguration.NotFilteredApplications"/>
        public List<FilteredApplication> NotFilteredApplications { get; set; }
        #endregion
    }
}
#endif
