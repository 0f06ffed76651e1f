namespace Sollenix.Core.Api.Driver
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using Sollenix.Core.Common;

    /// <summary>
    /// Configuration for network filter handler
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1606: ElementDocumentationMustHaveSummaryText", Justification = "It won't save lives:)")]
    public interface INfHandlerConfiguration
    {
        /// <summary>
        /// Applications whose traffic the network filter handler applies to. The property has a
        /// setter, so the whole list can be replaced as well as edited in place; code that reads it
        /// should allow for both null and an empty list.
        /// </summary>
        List<FilteredApplication> FilteredApplications { get; set; }

        /// <summary>
        /// Driver mode
        /// On-the-fly is used by default
        /// Redirect is for EDR's
        /// </summary>
        DriverMode DriverMode { get; set; }

        /// <summary>
        /// Structure contains HTTP and HTTPS proxy ports, is needed if on-the-fly driver's mode is on
        /// </summary>
        DnsProxyPorts DnsProxyPorts { get; set; }

        /// <summary>
        /// Process id of DNS proxy, is needed if on-the-fly driver's mode is on
        /// </summary>
        ulong DnsProxyProcessId { get; set; }

        /// <summary>
        /// Disabled diverting of local proxy API ports to proxy server
        /// </summary>
        bool IsLocalApiRedirected { get; set; }
    }
}
