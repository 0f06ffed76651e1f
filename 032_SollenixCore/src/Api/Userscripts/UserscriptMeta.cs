using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Sollenix.Core.Api.Userscripts
{
    public class UserscriptMeta
    {
        #region Const

        private const string PROP_NAME = @"name";
        private const string PROP_DESCRIPTION = @"description";
        private const string PROP_NAMESPACE = @"namespace";
        private const string PROP_VERSION = @"version";
        private const string PROP_AUTHOR = @"author";
        private const string PROP_RUN_AT = @"run-at";
        private const string PROP_HOMEPAGE_URL = @"homepageURL";
        private const string PROP_HOMEPAGE = @"homepage";
        private const string PROP_WEBSITE = @"website";
        private const string PROP_SOURCE = @"source";
        private const string PROP_ICON64 = @"icon64";
        private const string PROP_ICON64_URL = @"icon64url";
        private const string PROP_ICON = @"icon";
        private const string PROP_ICON_URL = @"iconURL";
        private const string PROP_DEFAULT_ICON = @"defaulticon";
        private const string PROP_DOWNLOAD_URL = @"downloadURL";
        private const string PROP_UPDATE_URL = @"updateURL";
        private const string PROP_SUPPORT_URL = @"supportURL";
        private const string PROP_INCLUDE = @"include";
        private const string PROP_EXCLUDE = @"exclude";
        private const string PROP_MATCH = @"match";
        private const string PROP_REQUIRE = @"require";
        private const string PROP_REQUIRE_URL = @"url";
        private const string PROP_REQUIRE_CONTENT = @"content";
        private const string PROP_RESOURCE = @"resource";
        private const string PROP_RESOURCE_NAME = @"name";
        private const string PROP_RESOURCE_URL = @"url";
        private const string PROP_RESOURCE_TYPE = @"type";
        private const string PROP_RESOURCE_CONTENT = @"content";
        private const string PROP_CONNECT = @"connect";
        private const string PROP_GRANT = @"grant";
        private const string PROP_NOFRAMES = @"noframes";
        private const string PROP_IS_STYLE = @"is_style";
        private const string PROP_UNSAFE_CSP_REQUIRED = @"unsafe_csp_required";

        #endregion

        public UserscriptMeta(string metaJson)
        {
            MetaJson = metaJson;
            // JObject.Parse sits outside the try, so malformed JSON surfaces as the parser's own
            // exception rather than the ArgumentException wrapper used for every other failure.
            var jo = JObject.Parse(metaJson);

            // Any failure inside, including the missing-name check and bad resource or require
            // entries, is rethrown as one ArgumentException with the original kept as the inner
            // exception.
            try
            {
                // Parse props
                Name = (string) jo[PROP_NAME];
                // A name that is absent, empty or only whitespace makes the whole meta invalid;
                // the name is the only required field.
                if (string.IsNullOrWhiteSpace(Name))
                {
                    throw new ArgumentException(UserscriptsApiStrings.ParseError_NameRequired);
                }
                // Translations are read as separate top-level keys such as "name:en"; the result
                // is null rather than empty when none exist.
                NameTranslations = ParseTranslations(jo, PROP_NAME);

                Description = (string) jo[PROP_DESCRIPTION];
                DescriptionTranslations = ParseTranslations(jo, PROP_DESCRIPTION);

                Namespace = (string) jo[PROP_NAMESPACE];
                Version = (string) jo[PROP_VERSION];
                Author = (string) jo[PROP_AUTHOR];
                // Homepage is taken from the first of four aliases that is present, in this
                // priority order; a present key holding JSON null counts as absent and falls
                // through.
                HomepageUrl = GetOnePropertyValue(jo, PROP_HOMEPAGE_URL, PROP_HOMEPAGE, PROP_WEBSITE, PROP_SOURCE);
                // When no homepage alias is given, a namespace that is itself a GitHub or Greasy
                // Fork URL stands in for the homepage.
                if (HomepageUrl == null && 
                    Namespace != null && 
                    (Namespace.StartsWith(GithubUrlPrefix) || Namespace.StartsWith(GreasyForkUrlPrefix)))
                {
                    HomepageUrl = Namespace;
                }
                // Icon aliases are checked in this order, so a 64px icon wins over the plain icon
                // or default icon when several are given.
                IconUrl = GetOnePropertyValue(jo, PROP_ICON64, PROP_ICON64_URL, PROP_ICON, PROP_ICON_URL, PROP_DEFAULT_ICON);
                DownloadUrl = (string) jo[PROP_DOWNLOAD_URL];
                UpdateUrl = (string) jo[PROP_UPDATE_URL];
                SupportUrl = (string) jo[PROP_SUPPORT_URL];
                RunAt = (string) jo[PROP_RUN_AT];
                // Unlike is_style and unsafe_csp_required, noframes is read without a presence
                // check, so a meta lacking it fails to parse.
                NoFrames = (bool) jo[PROP_NOFRAMES];
                if (jo.ContainsKey(PROP_IS_STYLE))
                {
                    IsStyle = (bool) jo[PROP_IS_STYLE];
                }
                if (jo.ContainsKey(PROP_UNSAFE_CSP_REQUIRED))
                {
                    UnsafeCspRequired = (bool) jo[PROP_UNSAFE_CSP_REQUIRED];
                }
                // Absent arrays stay null, which ToString relies on to omit them, while an empty
                // array round-trips as empty.
                Include = ParseArray(jo, PROP_INCLUDE);
                Exclude = ParseArray(jo, PROP_EXCLUDE);
                Match = ParseArray(jo, PROP_MATCH);

                Connect = ParseArray(jo, PROP_CONNECT);
                Grant = ParseArray(jo, PROP_GRANT);

                if (jo.ContainsKey(PROP_RESOURCE))
                {
                    // Each entry is validated by ParseResource; one entry without a name or url
                    // rejects the whole meta.
                    Resource = jo[PROP_RESOURCE].Select(ParseResource).ToList();
                }
                if (jo.ContainsKey(PROP_REQUIRE))
                {
                    Require = jo[PROP_REQUIRE].Select(ParseRequire).ToList();
                }
            }
            catch (Exception ex)
            {
                // Cannot get the correct props
                throw new ArgumentException(UserscriptsApiStrings.ParseError_CantParse, ex);
            }
        }

        /// <summary>
        /// Serializes the properties of the object in the meta format
        /// </summary>
        public override string ToString()
        {
            // Only the first alias of homepage and icon is written back, so a meta read with
            // "website" or "iconURL" is serialized under "homepageURL" and "icon64".
            var jo = new JObject();
            jo.Add(new JProperty(PROP_NAME, Name));
            Add(jo, PROP_NAME, NameTranslations);

            jo.Add(new JProperty(PROP_DESCRIPTION, Description));
            Add(jo, PROP_DESCRIPTION, DescriptionTranslations);

            jo.Add(new JProperty(PROP_NAMESPACE, Namespace));
            jo.Add(new JProperty(PROP_VERSION, Version));
            jo.Add(new JProperty(PROP_AUTHOR, Author));
            jo.Add(new JProperty(PROP_RUN_AT, RunAt));

            jo.Add(new JProperty(PROP_HOMEPAGE_URL, HomepageUrl));
            jo.Add(new JProperty(PROP_ICON64, IconUrl));

            jo.Add(new JProperty(PROP_DOWNLOAD_URL, DownloadUrl));
            jo.Add(new JProperty(PROP_UPDATE_URL, UpdateUrl));
            jo.Add(new JProperty(PROP_SUPPORT_URL, SupportUrl));

            // The three flags are always written, even when they were absent from the input and
            // defaulted to false.
            jo.Add(new JProperty(PROP_IS_STYLE, IsStyle));
            jo.Add(new JProperty(PROP_NOFRAMES, NoFrames));
            jo.Add(new JProperty(PROP_UNSAFE_CSP_REQUIRED, UnsafeCspRequired));

            Add(jo, PROP_INCLUDE, Include);
            Add(jo, PROP_EXCLUDE, Exclude);
            Add(jo, PROP_MATCH, Match);
            // Require and resource keep their parsed content, so the output carries the downloaded
            // bodies along with the URLs.
            AddRequire(jo);
            AddResource(jo);
            Add(jo, PROP_CONNECT, Connect);
            Add(jo, PROP_GRANT, Grant);

            return jo.ToString();
        }

        /// <summary>
        /// Adds translations of the property, e.g. name:en, description:fr etc.
        /// </summary>
        private void Add(JObject jo, string prefix, Dictionary<string, string> translations)
        {
            // Null or empty translations add no keys, matching ParseTranslations returning null
            // when nothing was found.
            if (translations == null || translations.Count == 0)
            {
                return;
            }

            foreach (var lang in translations.Keys)
            {
                var key = prefix + @":" + lang;
                var val = translations[lang];
                // JObject.Add throws on a duplicate key, so a translation key must not collide
                // with a property already added.
                jo.Add(new JProperty(key, val));
            }
        }

        private void AddRequire(JObject jo)
        {
            if (Require == null)
            {
                return;
            }

            var items = new JArray();
            foreach (var i in Require)
            {
                var ji = new JObject();
                ji.Add(new JProperty(PROP_REQUIRE_URL, i.Url));
                ji.Add(new JProperty(PROP_REQUIRE_CONTENT, i.Content));
                items.Add(ji);
            }
            var jp = new JProperty(PROP_REQUIRE, items);
            jo.Add(jp);
        }

        private void AddResource(JObject jo)
        {
            if (Resource == null)
            {
                return;
            }

            var items = new JArray();
            foreach (var i in Resource)
            {
                var ji = new JObject();
                ji.Add(new JProperty(PROP_RESOURCE_NAME, i.Name));
                ji.Add(new JProperty(PROP_RESOURCE_TYPE, i.Type));
                ji.Add(new JProperty(PROP_RESOURCE_URL, i.Url));
                ji.Add(new JProperty(PROP_RESOURCE_CONTENT, i.Content));
                items.Add(ji);
            }
            var jp = new JProperty(PROP_RESOURCE, items);
            jo.Add(jp);
        }

        private void Add(JObject jo, String name, List<string> values)
        {
            if (values == null)
            {
                return;
            }

            var ja = new JArray();
            foreach (var val in values)
            {
                ja.Add(val);
            }
            jo.Add(new JProperty(name, ja));
        }

        /// <summary>
        /// Parses userscript's resource from meta.json
        /// Throws ArgumentException if the resource has invalid format 
        /// </summary>
        private UserscriptResource ParseResource(JToken jr)
        {
            var name = (string)jr[PROP_RESOURCE_NAME];
            var type = (string)jr[PROP_RESOURCE_TYPE];
            var url = (string)jr[PROP_RESOURCE_URL];
            var content = (string)jr[PROP_RESOURCE_CONTENT];
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException(UserscriptsApiStrings.ParseError_ResourceNameRequired);
            }
            if (string.IsNullOrEmpty(url))
            {
                throw new ArgumentException(UserscriptsApiStrings.ParseError_ResourceUrlRequired);
            }
            var resource = new UserscriptResource
            {
                Name = name,
                Type = type,
                Url = url,
                Content = content,
            };
            return resource;
        }

        /// <summary>
        /// Parses userscript's require from meta.json
        /// Throws ArgumentException if the require has invalid format 
        /// </summary>
        private UserscriptRequire ParseRequire(JToken jr)
        {
            var url = (string) jr[PROP_REQUIRE_URL];
            var content = (string) jr[PROP_REQUIRE_CONTENT];
            if (string.IsNullOrEmpty(url))
            {
                throw new ArgumentException(UserscriptsApiStrings.ParseError_RequireUrlRequired);
            }
            var require = new UserscriptRequire
            {
                Url = url,
                Content = content,
            };
            return require;
        }

        /// <summary>
        /// Parses the JSON array by the name into the C# list of strings
        /// </summary>
        private List<string> ParseArray(JObject jo, string name)
        {
            if (!jo.ContainsKey(name))
            {
                return null;
            }

            // Each element is cast to string, so array items that are objects or arrays throw and
            // abort the parse.
            return jo[name].Select(x=>(string)x).ToList();
        }

        /// <summary>
        /// Parses all the properties of the form Name:Lang.
        /// </summary>
        private Dictionary<string, string> ParseTranslations(JObject jo, string name)
        {
            var result = new Dictionary<string, string>();
            foreach (var item in jo.Properties())
            {
                // The prefix check alone would also match "namespace" for "name"; the exact
                // comparison of the part before the colon below filters such keys out.
                if (!item.Name.StartsWith(name))
                {
                    continue;
                }

                // Split at the first colon only, so "name:zh:TW" gives the locale "zh:TW".
                var arr = item.Name.Split(new[] { ':' }, 2);
                if (arr.Length != 2)
                {
                    continue;
                }
                var key = arr[0];
                var val = arr[1];
                // A key like "name:" with an empty locale is ignored; a repeated locale keeps the
                // last value seen.
                if (key != name || string.IsNullOrEmpty(val))
                {
                    continue;
                }

                result[val] = (string) item.Value;
            }
            return result.Count == 0 ? null : result;
        }

        /// <summary>
        /// Returns the first existing value from the list of property names
        /// </summary>
        private static string GetOnePropertyValue(JObject jo, params string[] propertyNames)
        {
            foreach (var name in propertyNames)
            {
                // The string cast throws if a listed property holds an object or array rather than
                // a string.
                var val = (string) jo[name];
                if (val != null)
                {
                    return val;
                }
            }
            return null;
        }

        #region Constants

        /// <summary>
        /// The URL prefixes of projects that are host on Github.
        /// Used to detect whether a grease script is hosted on Github.
        /// </summary>
        private const string GithubUrlPrefix = "https://github.com/";

        /// <summary>
        /// The URL prefixes of projects that are host on Greasyfork.
        /// Used to detect whether a grease script is hosted on Greasyfork.
        /// </summary>
        private const string GreasyForkUrlPrefix = "https://greasyfork.org/";

        #endregion

        #region Properties

        /// <summary>
        /// The namespace of the script. Basically a user-set "domain" for their scripts. When combined with the name property, this must unique identify your script.
        /// </summary>
        public string Namespace { get; internal set; }

        /// <summary>
        /// Name of the script
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// Available translations of the script's name, i.e. locale-name pairs.
        /// </summary>
        public Dictionary<string, string> NameTranslations { get; internal set; }

        /// <summary>
        /// A long description of the script, shows up when users want to associate the script with another URL.
        /// </summary>
        public string Description { get; internal set; }

        /// <summary>
        /// Available translations of the description, i.e. locale-description pairs.
        /// </summary>
        public Dictionary<string, string> DescriptionTranslations { get; internal set; }

        /// <summary>
        /// A required tag that mirrors the version of the script. Follows Semantic Versioning for Javascript formatting.
        /// </summary>
        public string Version { get; internal set; }

        /// <summary>
        /// The author of the script.
        /// </summary>
        public string Author { get; internal set; }

        /// <summary>
        /// The information page location that will be linked to from the userscript
        /// manager and updater.
        /// </summary>
        public string HomepageUrl { get; internal set; }

        /// <summary>
        /// The userscript's icon URL
        /// </summary>
        public string IconUrl { get; internal set; }

        /// <summary>
        /// This link is where updated versions of userscripts are "downloaded" from.
        /// This is always a direct link to the raw userscript.
        /// This link is used for both script installations as well as updates.
        /// </summary>
        public string DownloadUrl { get; internal set; }

        /// <summary>
        /// This link is the meta download url where updated meta information is
        /// checked. This is always a different URL than the download url.
        /// </summary>
        public string UpdateUrl { get; internal set; }

        /// <summary>
        /// A link to the script's support area. This is sometimes a forum page, comment
        /// page or issue reporting page.
        /// </summary>
        public string SupportUrl { get; internal set; }

        /// <summary>
        /// Include, Match and Exclude are null when the meta omits the key, which differs from an
        /// empty list on serialization.
        /// </summary>
        public List<string> Include { get; internal set; } 
        public List<string> Match { get; internal set; } 
        public List<string> Exclude { get; internal set; } 

        /// <summary>
        /// Require and Resource have public setters, unlike the other properties, so callers can
        /// replace them before serializing.
        /// </summary>
        public List<UserscriptRequire> Require { get; set; } 
        public List<UserscriptResource> Resource { get; set; } 

        public List<string> Connect { get; internal set; } 

        public string RunAt { get; internal set; }

        public List<string> Grant { get; internal set; }

        public bool NoFrames { get; internal set; }
        public bool IsStyle { get; internal set; }
        public bool UnsafeCspRequired { get; internal set; }

        /// <summary>
        /// Returns the meta.js contents
        /// </summary>
        public string MetaJson { get; }

        #endregion
    }

    public class UserscriptRequire
    {
        public string Url { get; set; }
        public string Content { get; set; }
    }

    public class UserscriptResource
    {
        public string Name { get; set; }
        public string Url { get; set; }
        public string Type { get; set; }
        public string Content { get; set; }
    }
}
