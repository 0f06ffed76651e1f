/*
 * Records what was learned about each host's pages in one process-wide cache keyed by host name.
 * That covers the encoding, the language taken from the header, the html tag and the meta element,
 * and the title. HostInfo is a read-only record filled through optional constructor arguments.
 * HttpHostHistory adds entries, looks them up by host, and exposes the whole cache as a
 * dictionary. The cache is created with MaxItems set to HISTORY_LENGTH.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Sollenix.Commons.Collections;
using Sollenix.Commons.Lang;

namespace Sollenix.Filter.Http
{
    /// <summary>
    /// Every property is set only by the constructor, because the setters are private.
    /// </summary>
    public class HostInfo
    {
        /// <summary>
        /// Host name
        /// </summary>
        public string Host { get; private set; }
        /// <summary>
        /// Host encoding
        /// </summary>
        public Encoding HostEncoding { get; private set; }
        /// <summary>
        /// Language of the page from header
        /// </summary>
        public string ContentLanguageHeader { get; private set; }
        /// <summary>
        /// Language of the page from html tag
        /// </summary>
        public string ContentLanguageTag { get; private set; }
        /// <summary>
        /// Language of the page from html meta
        /// </summary>
        public string ContentLanguageMeta { get; private set; }
        /// <summary>
        /// Host title
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// Gets top level domain of the host
        /// if there is LENTA.RU
        /// ru will be returned
        /// </summary>
        public string TopLevelDomain
        {
            // Takes the text after the last dot: "news.example.ru" gives "ru", "example.com."
            // gives "", and a host with no dot gives null.
            get
            {
                // A null Host throws inside the try block; the error is logged as a warning and
                // the property returns null.
                try
                {
                    var index = Host.LastIndexOf(".", StringComparison.Ordinal);
                    if (index == -1) return null;

                    return Host.Substring(index + 1);
                }
                catch (Exception ex)
                {
                    Logger.Warn("Error on get top level domain from host: {0}, with error {1}", Host, ex.FormatException());
                    return null;
                }
            }
        }

        /// <summary>
        /// Every argument defaults to null, so callers name only what they know, e.g. new
        /// HostInfo(host: "a.com", title: "Home").
        /// </summary>
        public HostInfo(
            Encoding hostEncoding = null, 
            string contentLanguageHeader = null, 
            string contentLanguageTag = null, 
            string contentLanguageMeta = null,
            string host = null,
            string title = null
            )
        {
            HostEncoding = hostEncoding;
            ContentLanguageHeader = contentLanguageHeader;
            ContentLanguageTag = contentLanguageTag;
            ContentLanguageMeta = contentLanguageMeta;
            Host = host;
            Title = title;
        }
    }

    public static class HttpHostHistory
    {
        public const int HISTORY_MINIMAL_LENGTH = 7;
        public const int HISTORY_LENGTH = 100;

        /// <summary>
        /// Static, so all callers in the process share this one cache.
        /// </summary>
        private static readonly Cache<string, HostInfo> HOST_DATA_LIST;

        /// <summary>
        /// The static constructor sets the size limit before the first access to any member.
        /// </summary>
        static HttpHostHistory()
        {
            HOST_DATA_LIST = new Cache<string, HostInfo>()
            {
                MaxItems = HISTORY_LENGTH
            };
        }

        public static Dictionary<string, HostInfo> FullHistory
        {
            get { return HOST_DATA_LIST; }
        }

        public static void AddHostInfo(string host, HostInfo hostInfo)
        {
            HOST_DATA_LIST.Add(host, hostInfo);
        }

        public static HostInfo GetHostInfo(string host)
        {
            return HOST_DATA_LIST.TryGetValue(host);
        }
    }
}
