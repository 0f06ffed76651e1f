/*
 * Reads the metadata block of a userscript, from a local file, a URL or a plain string, into a
 * UserscriptMeta. Parse and ParseContent build a ParseContext that holds the meta being filled,
 * the source data and the download flag, then hand it to ParseMeta. ParseMeta scans the lines,
 * splits each @-line into a key and a value, and dispatches it through the static Headers table of
 * setter lambdas. The @require and @resource setters call GetParseData again with the script's own
 * path as parent, so relative references resolve against it and, when DownloadResources is set,
 * their content is read or downloaded. After the headers are read, Validate runs, then the name
 * and download URL fall back to the file name and the source path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Globalization;
using Sollenix.Commons.Utils;
using Sollenix.Commons.Network;
using Sollenix.Commons.Files;
using Sollenix.Global.Model.Userscripts;
using Sollenix.Filter.Http;
using HttpMimeUtils = Sollenix.Http.HttpMimeUtils;
using ValidationUtils = SolleNix.Utils.Rules.ValidationUtils;

namespace Sollenix.Service.Userscripts
{
    // parse headers of userscripts
    public static class UserscriptParser
    {
        #region properties

        // dictionary for setting userscript meta headers' values
        private static readonly Dictionary<string, Action<ParseContext, string, string>> Headers = null;
            
        #endregion

        #region constructors

        // fill headers dictionary in static constructor
        static UserscriptParser()
        {
            // Keys are the header text before any colon, matched case-sensitively by the default
            // string comparer. Each setter receives the context, the trimmed value and the full
            // header key including any language suffix. Headers missing from this table are
            // silently ignored by ProcessHeader.
            Headers = new Dictionary<string, Action<ParseContext, string, string>>
            {
                { "@include", (e, o, x) =>
                {
                    // if value is empty, then ignore
                    if (string.IsNullOrEmpty(o))
                    {
                        // The slash stripping below turns a regex include such as "/^https?:.*$/"
                        // into "^https?:.*$"; plain glob includes are stored unchanged.
                        return;
                    }

                    // if this is include by regex, remove slashes
                    if (o.StartsWith("/") && o.EndsWith("/"))
                    {
                        // len - 2
                        o = o.Substring(1, o.Length - 2);
                    }
                    // Include keeps the order of appearance and does not filter duplicates.
                    e.Meta.Include.Add(o);
                }},
                { "@name", (e, o, x) =>
                {
                    // parse and set localized names
                    try
                    {
                        // The third argument is the full key, so "@name:fr" yields lang "fr" and
                        // adds a localized name, while a plain "@name" falls through and sets
                        // Name. With several colons, only the last segment is used as the
                        // language.
                        if (x.Contains(":"))
                        {
                            // get language code
                            var lang = x.Split(':').LastOrDefault();
                            // map Latin America to Spanish
                            if(lang == "es-419")
                            {
                                lang = "es";
                            }
                            // An unknown code makes CultureInfo throw. The catch below logs it and
                            // returns, so a bad localized name is dropped and never overwrites the
                            // main Name.
                            var ci = new CultureInfo(lang);
                            if(lang != null)
                            {
                                e.Meta.LocalizedNames.Add(new UserscriptLocalizationItem(ci, o));
                            }
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Returning after logging means a bad language tag never aborts the whole
                        // parse.
                        Logger.Error("Can't parse language for name. Error: {0}", ex);
                        return;
                    }

                    // set name
                    e.Meta.Name = o;
                }},
                { "@description", (e, o, x) =>
                {
                    // parse and set lang tagged description
                    try
                    {
                        if (x.Contains(":"))
                        {
                            // This uses the same scheme as @name, but without the es-419 mapping,
                            // so that tag reaches CultureInfo unchanged.
                            var ci = new CultureInfo(x.Split(':').LastOrDefault());

                            e.Meta.LocalizedDescriptions.Add(new UserscriptLocalizationItem(ci, o));
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Error("Can't parse language for description. Error: {0}", ex);
                        return;
                    }

                    // set description
                    e.Meta.Description = o;
                }},
                { "@exclude", (e, o, x) =>
                {
                    // if value is empty, then ignore
                    if(string.IsNullOrEmpty(o))
                    {
                        return;
                    }

                    e.Meta.Exclude.Add(o);
                }},
                { "@grant", (e, o, x) =>
                {
                    // remove empty headers
                    if(string.IsNullOrEmpty(o))
                    {
                        return;
                    }

                    // host grants are connect domains
                    if(o.StartsWith("host:"))
                    {
                        // The first colon is the one in "host:", so for "host:example.org" the
                        // index is 4, i becomes 5, and the domain is "example.org".
                        var i = o.IndexOf(":", StringComparison.InvariantCulture) + 1;

                        // get connect domain
                        var domain = o.Substring(i);

                        // Host grants go only to Connect and never appear in Grant.
                        e.Meta.Connect.Add(domain);
                        return;
                    }

                    e.Meta.Grant.Add(o);
                }},
                { "@connect", (e, o, x) =>
                {
                    // remove empty connects
                    if(string.IsNullOrEmpty(o))
                    {
                        return;
                    }

                    // add
                    e.Meta.Connect.Add(o);
                }},
                { "@require", (e, o, x) =>
                {
                    // ignore empty requires
                    if (string.IsNullOrWhiteSpace(o))
                    {
                        return;
                    }

                    // The item is added before any download, and a failed download is not caught
                    // here, so the exception from GetParseData aborts the whole parse.
                    var requireIndex = new UserscriptRequiresItem();
                    requireIndex.RequiresUrl = o;
                    e.Meta.Require.Add(requireIndex);

                    // download required script content if needed
                    if (e.DownloadResources)
                    {
                        // Passing the script's path as the parent makes a relative require resolve
                        // against the script's directory or URL. For ParseContent that path is
                        // null, so there is no parent.
                        var requireParseData = UserscriptParser.GetParseData(o, e.Data.Path);
                        requireIndex.RequiresContent = requireParseData.Content;
                    }
                }},
                { "@resource", (e, o, x) =>
                {
                    // ignore empty resources
                    if (string.IsNullOrWhiteSpace(o))
                    {
                        return;
                    }

                    var resourceArray = o.Split(new []{' '}, 2);

                    // resource must have a name and an url
                    if (resourceArray.Length != 2)
                    {
                        return;
                    }

                    var name = resourceArray[0].Trim();
                    var value = resourceArray[1].Trim();

                    if (string.IsNullOrWhiteSpace(name) || string.IsNullOrWhiteSpace(value))
                    {
                        return;
                    }

                    var resourceItem = new UserscriptResourceItem();
                    resourceItem.ResourceName = name;
                    resourceItem.ResourceUrl = value;
                    e.Meta.Resource.Add(resourceItem);

                    // download resource content if needed
                    if (e.DownloadResources)
                    {
                        var parsedData = UserscriptParser.GetParseData(resourceItem.ResourceUrl, e.Data.Path);

                        // Storing the content as base64 of the raw bytes keeps binary resources
                        // such as images intact. ContentType comes from the response header or
                        // from a guess based on the path.
                        resourceItem.Content = Convert.ToBase64String(parsedData.Bytes);
                        resourceItem.ContentType = parsedData.ContentType;
                    }
                }},
                { "@match", (e, o, x) => {
                    // if value is empty, then ignore
                    if(string.IsNullOrEmpty(o))
                    {
                        return;
                    }

                    var domain = UserscriptParser.GetDomainFromMatch(o);

                    e.Meta.Match.Add(domain); 
                }},
                { "@version", (e, o, x) =>
                {
                    // Single-valued headers overwrite each other, so the last occurrence wins.
                    // @homepage and @homepageURL write the same field, so whichever comes later
                    // decides HomepageUrl.
                    e.Meta.Version = o;
                }},
                { "@homepageURL", (e, o, x) =>
                {
                    e.Meta.HomepageUrl = o;
                }},
                { "@downloadURL", (e, o, x) =>
                {
                    e.Meta.DownloadUrl = o;
                }},
                { "@namespace", (e, o, x) =>
                {
                    e.Meta.Namespace = o;
                }},
                { "@homepage", (e, o, x) =>
                {
                    e.Meta.HomepageUrl = o;
                }},
                { "@updateURL", (e, o, x) =>
                {
                    e.Meta.UpdateUrl = o;
                }},
                { "@run-at", (e, o, x) =>
                {
                    e.Meta.RunAt = o;
                }},
                { "@icon", (e, o, x) =>
                {
                    e.Meta.Icon = o;
                }},
                { "@noframes", (e, o, x) =>
                {
                    // The flag is set whatever value follows the key.
                    e.Meta.IsNoFrames = true;
                }},
            };
        }

        #endregion

        #region Public methods

        // Parse whole userscript
        public static UserscriptMeta Parse(string path, bool downloadResources = true)
        {
            // read content from url or path
            var parseData = UserscriptParser.GetParseData(path);

            // The meta's Content is the whole script text, not only the header block.
            var context = new ParseContext();
            context.Meta = new UserscriptMeta { Content = parseData.Content };
            context.Data = parseData;
            context.DownloadResources = downloadResources;

            // pull info from content
            return UserscriptParser.ParseMeta(context);
        }

        // Parse userscript from string
        public static UserscriptMeta ParseContent(string content, bool downloadResources = true) {

            // get data from content
            var parseData = new ParseData();
            // Path and FileName stay null here, so Validate requires an @name header, and the name
            // and download URL fallbacks both produce null.
            parseData.Content = content;

            var context = new ParseContext();
            context.Meta = new UserscriptMeta { Content = parseData.Content };
            context.Data = parseData;
            context.DownloadResources = downloadResources;

            // Parse whole userscript with content
            return UserscriptParser.ParseMeta(context);
        }

        #endregion

        #region Private methods

        // pull header descriptions from content and fill missing values
        private static UserscriptMeta ParseMeta(ParseContext context)
        {
            // ReadHeaders must run first because Validate checks the parsed Name. Validate must
            // run before the file-name fallback, or every source would pass the name check.
            UserscriptParser.ReadHeaders(context);
            UserscriptParser.Validate(context);

            // use file name if there is no name header
            if (string.IsNullOrEmpty(context.Meta.Name))
            {
                context.Meta.Name = context.Data.FileName;
            }

            // use source path as download url if there is no other url
            if (string.IsNullOrEmpty(context.Meta.DownloadUrl) && string.IsNullOrEmpty(context.Meta.UpdateUrl))
            {
                // This applies only when both DownloadUrl and UpdateUrl are empty. A script that
                // has only an update URL keeps DownloadUrl empty.
                context.Meta.DownloadUrl = context.Data.Path;
            }

            return context.Meta;
        }

        // check that this is a userscript
        private static void Validate(ParseContext context)
        {
            // The ".js" suffix check is case-sensitive, so "x.JS" does not count as a script file.
            // Script files skip the name check because their file name later serves as the name.
            var isScriptFile = context.Data.Path != null && context.Data.Path.EndsWith(".js");
            if (isScriptFile)
            {
                return;
            }

            if (string.IsNullOrEmpty(context.Meta.Name))
            {
                throw new ArgumentException(string.Format("Invalid userscript {0}", context.Data.Path));
            }
        }

        // read header lines from content
        private static void ReadHeaders(ParseContext context)
        {
            // read from string reader
            using (var sr = new StringReader(context.Data.Content))
            {
                // read one by one
                while (true)
                {
                    // Lines before the opening marker are scanned too, so any early line that
                    // starts with "@" after trimming is treated as a header.
                    var line = sr.ReadLine();

                    // end of content
                    if (line == null)
                    {
                        break;
                    }

                    // break condition
                    if (line.StartsWith("// ==/UserScript=="))
                    {
                        // Reading stops only at a line that starts exactly with "//
                        // ==/UserScript=="; without that marker the whole content is scanned.
                        break;
                    }

                    // trim all possible chars
                    var content = line.TrimStart('/', ' ');

                    // only header lines
                    if (!content.StartsWith("@"))
                    {
                        // TrimStart removes only slashes and spaces, so lines indented with tabs
                        // or prefixed with other characters are skipped.
                        continue;
                    }

                    // process header
                    UserscriptParser.ProcessHeader(context, content);
                }
            }
        }

        // process header and set its value
        private static void ProcessHeader(ParseContext e, string content)
        {
            // split all string at first space or tab char
            var headerArray = content.Split(new[] { ' ', '\t' }, 2);
            if (headerArray.Length != 1 && headerArray.Length != 2)
            {
                return;
            }

            // For example, "@name:fr\tMon script" gives the full key "@name:fr", the lookup key
            // "@name" and the value "Mon script". Extra whitespace after the first separator is
            // removed by the Trim below.
            var fullHeader = headerArray[0];

            // some headers have language code
            var header = fullHeader;
            if (fullHeader.Contains(":"))
            {
                header = header.Split(new [] { ':' }).FirstOrDefault();
            }

            // some headers don't have a value
            var value = headerArray.Length == 2 ? headerArray[1].Trim() : string.Empty;

            // get action for set header value
            Action<ParseContext, string, string> setHeaderAction;
            // When the key is unknown, TryGetValue leaves the action null, so the header is
            // skipped.
            Headers.TryGetValue(header, out setHeaderAction);

            // if action is not empty, then invoke for set value
            if (setHeaderAction != null)
            {
                setHeaderAction(e, value, fullHeader);
            }
        }

        // get domain value from match url
        private static string GetDomainFromMatch(string match)
        {
            var hostMatchInclude = match.IndexOf("://", StringComparison.Ordinal);

            if (hostMatchInclude > -1)
            {
                hostMatchInclude += "://".Length;
            }
            else
            {
                // Without "://", the search starts at index 0, so "*.site.org/x" becomes
                // "*site.org/x".
                hostMatchInclude = 0;
            }

            var domainStart = match.IndexOf("/", hostMatchInclude, StringComparison.Ordinal);

            var rangeStr = domainStart > -1 ? match.Substring(0, domainStart) : match;

            // Remove wildcard operators in an effort to not corrupt the output
            var domainCustomStr = rangeStr.Replace("*.", "*");

            if (domainStart > -1)
            {
                return domainCustomStr + match.Substring(domainStart);
            }

            return domainCustomStr;
        }

        // read content from url or local path
        private static ParseData GetParseData(string path, string parentPath = null)
        {
            var parseData = new ParseData();
            parseData.FileName = Path.GetFileName(path);
            parseData.Path = path;
            parseData.ParentPath = parentPath;
            // A source counts as local only if both it and its parent fail the URL test, so a
            // relative require inside a downloaded script is fetched relative to the parent URL.
            parseData.IsLocal = UserscriptParser.IsNotUrl(path) && UserscriptParser.IsNotUrl(parentPath);

            if (parseData.IsLocal)
            {
                return UserscriptParser.ReadLocalContent(parseData);
            }

            return UserscriptParser.DownloadContent(parseData);
        }

        // Return true if value is empty or not a valid url
        private static bool IsNotUrl(string section)
        {
            if (string.IsNullOrEmpty(section))
            {
                return true;
            }

            // A non-empty value counts as a URL only if it passes both IsValidUrl and
            // IsValidUrlOrFilePath.
            return !ValidationUtils.IsValidUrl(section) || !ValidationUtils.IsValidUrlOrFilePath(section);
        }

		#region byte array content

        // read local content
        private static ParseData ReadLocalContent(ParseData e)
        {
            // relative path is resolved against parent path
            if (e.ParentPath != null && !Path.IsPathRooted(e.Path))
            {
                // The parent may be the script file itself or a directory. For example, parent
                // "C:\s\main.user.js" with require "lib.js" resolves to "C:\s\lib.js".
                if (File.Exists(e.ParentPath))
                {
                    e.ParentPath = Path.GetDirectoryName(e.ParentPath);
                }

                // Path.GetDirectoryName returns null for a root path, and then the relative path
                // is read as given.
                if (e.ParentPath != null)
                {
                    e.Path = Path.Combine(e.ParentPath, e.Path);
                }
            }

            // The file is read twice: the bytes feed resource content and the string feeds header
            // parsing. A null from either quiet read becomes an ArgumentException.
            e.Bytes = FileUtils.ReadBytesQuietly(e.Path);
            if (e.Bytes == null)
            {
                throw new ArgumentException("Cannot read content as byte array from " + e.Path);
            }

            e.Content = FileUtils.ReadQuietly(e.Path);
            if (e.Content == null)
            {
                throw new ArgumentException("Cannot read content as string from " + e.Path);
            }

            // set mime
            e.ContentType = HttpMimeUtils.GetMimeTypeByUrl(e.Path);
            // The returned ParseData is the same object that was passed in, with Path rewritten to
            // the resolved location.
            return e;
        }

		#endregion

		#region Download remote files

        // download content from network
        private static ParseData DownloadContent(ParseData e)
        {
            // An empty or null result from the converter means the path is used unchanged.
            var knownPath = UserscriptRepositoryConverter.ChangePathForKnownDomains(e.Path);
            if (!string.IsNullOrEmpty(knownPath))
            {
                e.Path = knownPath;
            }

            // relative url is resolved against parent url
            if (e.ParentPath != null && !e.Path.Contains("://"))
            {
                var parentUri = new Uri(e.ParentPath);
                var uri = new Uri(parentUri, e.Path);
                e.Path = uri.ToString();
            }

            try
            {
                UserscriptParser.Download(e);
            }
            catch(Exception ex)
            {
                // The message uses the final path, after the known-domain rewrite and relative
                // resolution.
                throw new ApplicationException("Cannot download file from " + e.Path, ex);
            }

            return e;
        }

		// download data by url
		private static void Download(ParseData e)
        {
            // Every download goes through GlobalProxy.Instance.
            using (var wClient = new GZipWebClient((Dictionary<string, string>)null))
            {
                wClient.Proxy = GlobalProxy.Instance;

                // download package
                e.Bytes = wClient.DownloadData(e.Path);
                // The body is always decoded as UTF-8, whatever charset the response declares.
                e.Content = Encoding.UTF8.GetString(e.Bytes);

                // set mime
                e.ContentType = wClient.ResponseHeaders[HttpResponseHeader.ContentType] ?? HttpMimeUtils.GetMimeTypeByUrl(e.Path);

                // set filename from header
                var disposition = wClient.ResponseHeaders.Get("Content-Disposition");
                var fileName = HttpMimeUtils.GetFileNameFromContentDisposition(disposition);

                // check filename is exist
                if (!string.IsNullOrEmpty(fileName))
                {
                    // A file name from the header replaces the one taken from the URL and later
                    // feeds the Name fallback in ParseMeta.
                    e.FileName = fileName;
                }
            }
        }

        #endregion

        #endregion

        #region ParseData class

		// parse state of a userscript
		private class ParseContext
		{
			/// <summary>
			/// This is the meta being filled by the header setters and returned from ParseMeta.
			/// </summary>
			public UserscriptMeta Meta { get; set; }

			/// <summary>
			/// This holds the top-level script's source. Resources get their own ParseData and
			/// never replace this one.
			/// </summary>
			public ParseData Data { get; set; }

			public bool DownloadResources { get; set; }
		}
		
		// parse data structure
		private class ParseData
		{
			public string FileName { get; set; }

			/// <summary>
			/// This is the path of the script that references the resource, and null for a
			/// top-level script. ReadLocalContent may reduce it to its directory.
			/// </summary>
			public string ParentPath { get; set; }

			public string Content { get; set; }

			public byte[] Bytes { get; set; }

			public string ContentType { get; set; }

			/// <summary>
			/// Lookups rewrite this in place, so after reading it holds the resolved absolute
			/// location.
			/// </summary>
			public string Path { get; set; }

			/// <summary>
			/// This is true only when neither the path nor its parent counts as a URL.
			/// </summary>
			public bool IsLocal { get; set; }
		} 
		#endregion
    }
}
