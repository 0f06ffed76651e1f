using System;
using System.IO;
using System.Xml.Serialization;
using SolleNix.Utils.Annotations;
using Sollenix.Global.Model.Settings;
using Sollenix.Global.Model.Protobuf;
using Sollenix.Global.Model.Domains;
using Sollenix.UI.Service.Impl;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// Moves a domains list of a given type between a file and the service.
    /// </summary>
    public interface IClientDomainsListService: IDisposable
    {
        /// <summary>
        /// Exports DomainsList to file.
        /// </summary>
        /// <param name="path"> File path. </param>
        /// <param name="domainsListType"> DomainsListType. </param>
        void ExportDomainsList(string path, DomainsListType domainsListType);

        /// <summary>
        /// Imports DomainsList from file.
        /// </summary>
        /// <param name="path"> File path. </param>
        /// <param name="domainsListType"> DomainsListType. </param>
        DomainsList ImportDomainsList(string path, DomainsListType domainsListType);
    }
}
