using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Sollenix.Commons.Network;
using Sollenix.Commons.Utils;

namespace Sollenix.Service.Userscripts
{
    /// <summary>
    /// User scripts repository helper.
    /// </summary>
    static class UserscriptRepositoryConverter
    {
        /// <summary>
        /// Constants
        /// </summary>
        public const string MONKEY_GUTS_START_URL = "https://monkeyguts.com/";
        /// <summary>
        /// The converter appends "user/script.user.js" directly after this prefix, so it must keep
        /// its trailing slash.
        /// </summary>
        public const string OPEN_USER_JS_START_URL = "https://openuserjs.org/install/";
        /// <summary>
        /// These prefixes have no trailing slash because the scraped hrefs they are joined with
        /// start with "/".
        /// </summary>
        public const string GIST_GIT_HUB_START_URL = "https://gist.github.com";
        public const string GREASY_FORK_START_URL = "https://greasyfork.org";
        public const string USERSTYLES_START_URL = "https://userstyles.org";

        private static readonly List<KnownRepositoryDomain> _knownDomains;
        private static readonly Dictionary<string, string> _entitiesToDecode;

        static UserscriptRepositoryConverter()
        {
            _knownDomains = new List<KnownRepositoryDomain>
                {
                    // https://userscripts.org/scripts/show/35029 ->  https://userscripts.org/scripts/source/35029.user.js
                    new KnownRepositoryDomain
                        {
                            // The dots are unescaped, so they match any character, and the pattern
                            // also matches the "userscripts-mirror.org" address below. That means
                            // this entry handles both.
                            MatchPattern = new Regex("(.*userscripts.org.*/scripts/)(.*/)", RegexOptions.IgnoreCase),
                            ConvertFunction = UserscriptOrgConverter
                        },

                    // https://userscripts-mirror.org/scripts/show/79470.html ->  https://userscripts-mirror.org/scripts/source/79470.user.js
                    new KnownRepositoryDomain
                        {
                            MatchPattern = new Regex("(.*userscripts-mirror.org/.*/scripts/)(.*/)", RegexOptions.IgnoreCase),
                            ConvertFunction = UserscriptOrgConverter
                        },

                    // https://greasyfork.org/en/scripts/1667-check-all-hightlighght-filter-remove-empty/code  ->  https://greasyfork.org/scripts/1667/code
                    // https://greasyfork.org/en/scripts/1898-downvote-reddit/code  ->  https://greasyfork.org/scripts/1898/code
                    new KnownRepositoryDomain
                        {
                            MatchPattern = new Regex(".*greasyfork.org.*/scripts/.*", RegexOptions.IgnoreCase),
                            ConvertFunction = GreasyforkOrgConverter
                        },

                     // https://gist.github.com/sampleuser/7136575  ->  https://gist.github.com/sampleuser/7136575/raw/fcb67b2853b652b17cecc53879fdef59cbcedc9b/github_restore_markdown_compatibility.user.js
                     new KnownRepositoryDomain
                         {
                             MatchPattern = new Regex(".*gist.github.com.*/sampleuser/.*", RegexOptions.IgnoreCase),
                             ConvertFunction = GistGithubConverter
                         },

                    // https://openuserjs.org/scripts/sampleuser/YouTube_HTML5_Bitrate_Changer ->  https://openuserjs.org/install/sampleuser/YouTube_HTML5_Bitrate_Changer.user.js
                    new KnownRepositoryDomain
                        {
                            MatchPattern = new Regex("(.*openuserjs.org/.*?/)(.*)", RegexOptions.IgnoreCase),
                            ConvertFunction = OpenUserJsOrgConverter
                        },

                    // https://monkeyguts.com/index.php?id=47269  ->  https://monkeyguts.com/47269.user.js
                    new KnownRepositoryDomain
                        {
                            MatchPattern = new Regex(".*monkeyguts.com/.*\\?id=", RegexOptions.IgnoreCase),
                            ConvertFunction = MonkeyGutsConverter
                        },

                    // https://userstyles.org/styles/16653/vk-old-style-2013  ->  https://userstyles.org/styles/chrome/16653.user.css
                    new KnownRepositoryDomain
                        {
                            MatchPattern = new Regex(".*userstyles.org/styles/.*/.*", RegexOptions.IgnoreCase),
                            ConvertFunction = delegate(string path, Regex regex)
                                {
                                    // Unlike the other converters there is no null check here, so
                                    // a page without a ".user.js" link yields the bare site root
                                    // rather than null.
                                    var tmpPath = GetLinksEndWithUserscriptExtension(path, null);
                                    return USERSTYLES_START_URL + tmpPath;
                                }
                        }
                };

            // http://www.w3schools.com/html/html_entities.asp
            _entitiesToDecode = new Dictionary<string, string>();
            // Each key is replaced independently and in dictionary order, so text produced by one
            // replacement can be matched again by a later key.
            _entitiesToDecode.Add("&#39;", "'");
            _entitiesToDecode.Add("&#38;", "&");
            _entitiesToDecode.Add("&#34;", "\"");
            _entitiesToDecode.Add("&#35;", "#");
            _entitiesToDecode.Add("&#36;", "$");
            _entitiesToDecode.Add("&#33;", "!");
            _entitiesToDecode.Add("&#37;", "%");
        }

        #region Converters

        /// <summary>
        ///   Converter for userscripts.org
        /// </summary>
        /// <param name="path">Path with user script</param>
        /// <param name="matchPattern">Filter for links</param>
        /// <returns></returns>
        public static string UserscriptOrgConverter(string path, Regex matchPattern)
        {
            var ids = matchPattern.Split(path).Where(s => !string.IsNullOrEmpty(s)).ToList();
            string start;
            string end;

            // First() and Last() throw on an empty list, and that exception is caught in
            // ChangePathForKnownDomains.
            start = ids.First();
            end = ids.Last() + ".user.js";

            // for example: http://userscripts.org/scripts/source/35029.user.js
            return start + "source/" + end;
        }

        /// <summary>
        ///   Convvert url for OpenUserJs.org user script
        /// </summary>
        /// <param name="path">Path with user script</param>
        /// <param name="matchPattern">Filter for links</param>
        /// <returns></returns>
        public static string OpenUserJsOrgConverter(string path, Regex matchPattern)
        {
            // The lazy group stops at the first slash after the host, so for
            // ".../scripts/sampleuser/Name" the last piece is "sampleuser/Name", which is then
            // appended to the install prefix.
            var ids = matchPattern.Split(path).Where(s => !string.IsNullOrEmpty(s)).ToList();

            // http://openuserjs.org/install/sampleuser/YouTube_HTML5_Bitrate_Changer.user.js
            return OPEN_USER_JS_START_URL + ids.Last() + ".user.js";
        }

        /// <summary>
        ///   Converter for monkeyguts.com
        /// </summary>
        /// <param name="path">Path with user script</param>
        /// <param name="matchPattern">Filter for links</param>
        /// <returns></returns>
        public static string MonkeyGutsConverter(string path, Regex matchPattern)
        {
            /* https://monkeyguts.com/index.php?id=47269
             becomes
https://monkeyguts.com/47269.user.js */
            var ids = matchPattern.Split(path).Where(s => !string.IsNullOrEmpty(s)).ToList();

            // The pattern consumes everything up to and including "?id=", so the last remaining
            // piece is the id, for example "47269".
            return MONKEY_GUTS_START_URL + ids.Last() + ".user.js";
        }

        /// <summary>
        ///   Get GreasyFork user script url
        /// </summary>
        /// <param name="path">Url of GreasyFork document with user script</param>
        /// <param name="matchPattern">The match pattern.</param>
        /// <returns></returns>
        public static string GreasyforkOrgConverter(string path, Regex matchPattern)
        {
            // This downloads the page and returns the site-relative href, such as
            // "/scripts/1667/code", or null when no ".user.js" link is found.
            var resultPath = GetLinksEndWithUserscriptExtension(path, null);

            if (resultPath == null)
            {
                return null;
            }

            /* for example:
            href="/scripts/1667/code" 
            becomes
            "https://greasyfork.org/scripts/1667/code" */

            return GREASY_FORK_START_URL + resultPath;
        }

        /// <summary>
        ///   Get user script url from GitHub's gist
        /// </summary>
        /// <param name="path">Url of GitHub's gist document with user script</param>
        /// <param name="matchPattern">The match pattern.</param>
        /// <returns></returns>
        public static string GistGithubConverter(string path, Regex matchPattern)
        {
            // Gist pages can hold several ".user.js" links; only the one whose anchor text
            // contains "View Raw" is taken.
            var resultPath = GetLinksEndWithUserscriptExtension(path, x => x.IndexOf("View Raw", StringComparison.Ordinal) > -1);

            if (resultPath == null)
            {
                return null;
            }

            /*  for example: 
                 href="/sampleuser/7136575/raw/fcb67b2853b652b17cecc53879fdef59cbcedc9b/github_restore_markdown_compatibility.user.js" 
                 becomes
                    "https://gist.github.com/sampleuser/7136575/raw/fcb67b2853b652b17cecc53879fdef59cbcedc9b/github_restore_markdown_compatibility.user.js" */

            return GIST_GIT_HUB_START_URL + resultPath;
        }

        #endregion

        #region Helpers

        /// <summary>
        ///   Some pages has user scripts links instead of user script code.
        ///   This method parse this page and return links, which ends with .user.js
        /// </summary>
        /// <param name="path"></param>
        /// <param name="additionalSearcher"></param>
        /// <returns></returns>
        public static string GetLinksEndWithUserscriptExtension(string path, Func<string, bool> additionalSearcher)
        {
            // The whole page is downloaded synchronously, so each call costs one network round
            // trip.
            using (var webClient = new GZipWebClient())
            {
                var str = webClient.DownloadString(path);

                // get all links
                var links = str.SubstringsBetween("<a", "</a>");
                // Anchors are found by plain text search between "<a" and "</a>", not by parsing
                // the HTML.
                if (links.Count == 0)
                {
                    return null;
                }

                // get all links ends with .user.js
                var foundedLinks = links.Where(x => x.IndexOf(".user.js", StringComparison.Ordinal) > -1).ToList();
                if (!foundedLinks.Any())
                {
                    return null;
                }

                // params for fetching
                var userScriptHref = (additionalSearcher == null)
                             ? foundedLinks.FirstOrDefault()
                             : foundedLinks.FirstOrDefault(additionalSearcher);

                // get link with ref="
                var resultLink = userScriptHref.SubstringsBetween("href=\"", "\"").FirstOrDefault();

                // Hrefs in the page are HTML-escaped, so numeric entities such as "&#38;" must be
                // decoded before the link can be used as an address.
                return ReplaceEntities(resultLink);
            }
        }

        /// <summary>
        ///   Replace html entities with their values.
        /// </summary>
        /// <param name="text"> </param>
        /// <returns></returns>
        private static string ReplaceEntities(string text)
        {
            // Only the seven numeric entities in the table are decoded; named entities such as
            // "&amp;" are left as they are.
            foreach (var keyValue in _entitiesToDecode)
            {
                text = text.Replace(keyValue.Key, keyValue.Value);
            }

            return text;
        }

        /// <summary>
        ///   Converted known url paths
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static string ChangePathForKnownDomains(string path)
        {
            try
            {
                // A path that already ends in ".js", as text or as the Uri's local path, is
                // treated as a direct script address and gets no conversion.
                if (CanNotContinue(path))
                {
                    return null;
                }

                // Order matters: the first pattern that matches wins and no later entry is tried,
                // so a broader pattern placed earlier would hide a narrower one below it.
                foreach (var repositoryDomain in _knownDomains)
                {
                    if (repositoryDomain.MatchPattern.IsMatch(path))
                    {
                        var funcResult = repositoryDomain.ConvertFunction(path, repositoryDomain.MatchPattern);
                        return funcResult;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure, whether downloading, parsing or splitting, is logged and turned
                // into a null result, so callers only ever see null, never an exception from a
                // converter.
                Logger.Error("Error changing path for known domain {0}: {1}", path, ex);
            }

            return null;
        }

        /// <summary>
        /// Determines whether this instance [can not continue] the specified path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns>
        ///   <c>true</c> if this instance [can not continue] the specified path; otherwise, <c>false</c>.
        /// </returns>
        private static bool CanNotContinue(string path)
        {
            // Checked on the raw string first so that the Uri parse below is skipped for plain
            // ".js" addresses.
            if (path.EndsWith(".js"))
            {
                return true;
            }

            try
            {
                var uri = new Uri(path);
                if (uri.LocalPath.EndsWith(".js"))
                {
                    return true;
                }
            }
            catch (Exception)
            {
                // An unparsable path does not stop the lookup; the known-domain patterns are still
                // tried against it.
                Logger.Warn("Can't create uri to change known domain for path: {0}", path);
                return false;
            }
            
            return false;
        }
        #endregion

        /// <summary>
        /// Known user scripts repository domain.
        /// </summary>
        private class KnownRepositoryDomain
        {
            /// <summary>
            /// Gets or sets the pattern the url must match.
            /// </summary>
            public Regex MatchPattern { get; set; }

            /// <summary>
            /// Gets or sets the function converting the url.
            /// </summary>
            public Func<string, Regex, string> ConvertFunction { get; set; }
        }
    }
}
