using System.Collections.Generic;

namespace Sollenix.Service.Applications
{
    /// <summary>
    /// Service for accessing different types of application lists (trusted, protocol preference...)
    /// </summary>
    public interface IApplicationsListsService
    {
        /// <summary>
        /// Determines whether app path is in specified list
        /// </summary>
        /// <param name="appPath">
        /// The application path.
        /// </param>
        /// <param name="knownApplicationType">
        /// The known application type.
        /// </param>
        /// <returns>
        /// True if app is known
        /// </returns>
        bool IsKnownApp(string appPath, KnownApplicationType knownApplicationType);

        /// <summary>
        /// Determines if application is browser by executable name
        /// </summary>
        /// <param name="appPath">
        /// The application path.
        /// </param>
        /// <returns>
        /// True if app name contains "browser"
        /// </returns>
        bool IsKnownBrowser(string appPath);

        /// <summary>
        /// Gets the issue public URL for known application (if available).
        /// </summary>
        /// <param name="appPath">The application path.</param>
        /// <param name="knownApplicationType">Type of the known application.</param>
        /// <returns></returns>
        string GetKnownAppPublicIssueUrl(string appPath, KnownApplicationType knownApplicationType);

        /// <summary>
        /// Gets the known app trusted root certificate aliases.
        /// </summary>
        /// <param name="appPath">The application path.</param>
        /// <returns></returns>
        List<string> GetKnownAppTrustedRootCertificateAliases(string appPath);
    }
}
