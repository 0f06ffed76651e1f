/*
 * Fetches the raw bytes of an antibanner filter from either a local file or a remote address, and
 * collects output lines into a filter result. GetAntibannerFilterContent picks the source and
 * hands local paths to GetLocalFilterContent. It turns empty content or any exception into null,
 * so callers only have to handle one failure value.
 */
using System;
using System.Text;

using Sollenix.Core.Api.Filters;

using SolleNix.Utils.Base.Files;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Utils;
using SolleNix.Utils.Http;
using SolleNix.Utils.Rules;

namespace Sollenix.Service.Antibanner
{
    /// <summary>
    /// This class provides text of a core antibanner filter(non popup non annoyances)
    /// </summary>
    abstract class CoreFiltersProvider
    {
        /// <summary>
        /// Gets the content of an existing antibanner filter
        /// URLs and local files are supported
        /// </summary>
        protected byte[]? GetAntibannerFilterContent(string filterUri)
        {
            try
            {
                Logger.Info("CoreFiltersProvider.GetAntibannerFilterContent: Try downloading the antibanner filter from {0}.", filterUri);
                byte[]? filterContent;

                // Local paths are read as text and come back encoded as UTF-8 bytes; any other
                // address is fetched over HTTP.
                if (filterUri.IsLocalFile())
                {
                    filterContent = GetLocalFilterContent(filterUri);
                }
                else
                {
                    filterContent = HttpUtils.DownloadContentQuietly(filterUri);
                }

                Logger.Info(
                    "[CoreFiltersProvider.GetAntibannerFilterContent]: Retrieved content {0} bytes, from {1}", 
                    filterContent?.Length, 
                    filterUri);

                // Missing and empty content are both reported as null. For example, a zero-byte
                // download returns null rather than an empty array.
                return filterContent == null || filterContent.Length == 0
                    ? null
                    : filterContent;
            }
            catch (Exception ex)
            {
                // A failure from either source is logged as a warning and swallowed, so the caller
                // just sees null.
                Logger.QuietWarn(ex, "[CoreFiltersProvider.GetAntibannerFilterContent]: Exception was received while trying to get and parse filter content from path: '{0}'", filterUri);
                return null;
            }
        }

        /// <summary>
        /// Gets filter content from local file
        /// </summary>
        /// <param name="filterUri">filter URL</param>
        /// <returns>filter content</returns>
        protected byte[]? GetLocalFilterContent(string filterUri)
        {
            if (filterUri.Contains(AntiBannerConstants.UriFilePrefix))
            {
                // The file prefix is removed so the rest can be read as a plain file path.
                filterUri = StringUtils.RemoveLeading(filterUri, AntiBannerConstants.UriFilePrefix);
            }

            var filterContent = FileUtils.ReadQuietly(filterUri);
            // An unreadable or empty file gives null, which matches the empty-content rule of the
            // caller.
            if (string.IsNullOrEmpty(filterContent))
            {
                return null;
            }

            return Encoding.UTF8.GetBytes(filterContent);
        }

        /// <summary>
        /// Appends each line unchanged to the result's rule list; derived providers may override
        /// this to handle lines differently.
        /// </summary>
        public virtual void OnOutput(string line, FilterResult result)
        {
            result.Rules.Add(line);
        }
    }
}
