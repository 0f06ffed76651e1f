/*
 * Describes one injectable resource: its bytes and content type, the HTML tag and attributes that
 * reference it, and the URL patterns that decide which pages receive it. Subclasses fix the tag
 * and attributes in their constructors and expose the reference URL through ObjectPath. IsMatchUrl
 * and ShouldRunAt decide whether the resource goes on a page. ToString or ToJsonDictionary
 * describe the tag for that page. ToHttpResponse or ToCachedHttpResponse serve the resource
 * itself. The global InjectionCompression flag is read both when the content is stored and when
 * response headers are set.
 */
using Sollenix.Commons.IO;
using Sollenix.Commons.Utils;
using Sollenix.Filter.Html;
using Sollenix.Filter.Http;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Sollenix.Http.Protocol;
using HtmlAttribute = Sollenix.Html.HtmlAttribute;

namespace Sollenix.Filter.Rules
{
    public abstract class InjectObject
    {
        #region Private fields

        /// <summary>
        /// Holds gzip-compressed bytes when InjectionCompression was on at construction; otherwise
        /// it holds the bytes as given.
        /// </summary>
        private readonly byte[] m_Content;
        private readonly string m_ContentType;

        private readonly bool m_IsVoidTag;
        private readonly string m_Name;
        private readonly string m_TagName;

        private readonly DocumentLocation m_RunAt;

        /// <summary>
        /// Each pattern list stays null when its argument is null, and the Is...Empty helpers treat
        /// null and an empty list alike.
        /// </summary>
        private readonly List<Wildcard> m_Match;
        private readonly List<Wildcard> m_Include;
        private readonly List<Wildcard> m_Exclude;

        /// <summary>
        /// Kept to at most one entry per name by SetAttribute, and rendered in list order.
        /// </summary>
        private readonly List<HtmlAttribute> m_Attributes = new List<HtmlAttribute>();

        #endregion

        #region Ctor

        protected InjectObject(string name, string tagName, bool isVoidTag, DocumentLocation runAt, string contentType, byte[] content, IEnumerable<string> match,
            IEnumerable<string> include, IEnumerable<string> exclude)
        {
            m_Name = name;
            m_TagName = tagName;
            m_IsVoidTag = isVoidTag;
            m_RunAt = runAt;
            m_ContentType = contentType;
            m_Content = FilteringGlobalSettings.InjectionCompression ? CompressionUtils.GZipCompress(content) : content;

            m_Match = match != null ? ParseWildcards(match) : null;
            m_Include = include != null ? ParseWildcards(include) : null;
            m_Exclude = exclude != null ? ParseWildcards(exclude) : null;
        }

        protected InjectObject(string name, string tagName, bool isVoidTag, DocumentLocation runAt, string contentType, byte[] content)
            : this(name, tagName, isVoidTag, runAt, contentType, content, null, null, null)
        {
        }

        #endregion

        #region Public properties

        public string Name
        {
            get { return m_Name; }
        }

        public abstract string ObjectPath { get; set; }

        public string TagName
        {
            get { return m_TagName; }
        }

        /// <summary>
        /// True only when every flag set in runAt is also set in the stored location, so asking
        /// about a combined value requires all of its parts.
        /// </summary>
        public bool ShouldRunAt(DocumentLocation runAt)
        {
            return (m_RunAt & runAt) == runAt;
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Any existing entry with that name is dropped before appending, so a replaced attribute
        /// moves to the end of the rendered order.
        /// </summary>
        protected void SetAttribute(string name, string value)
        {
            m_Attributes.RemoveAll(attribute => attribute.Name == name);
            m_Attributes.Add(new HtmlAttribute() { Name = name, Value = value });
        }

        /// <summary>
        /// Returns the value of the first attribute with this name, or null when none exists.
        /// </summary>
        protected string GetAttribute(string name)
        {
            return
                m_Attributes.Where(attribute => attribute.Name == name).Select(attribute => attribute.Value).FirstOrDefault();
        }

        #endregion

        #region Public methods

        public virtual HttpBlockedResponse ToHttpResponse(HttpRequest request)
        {
            var response = HttpBlockedResponse.CreateResponse(m_Content, m_ContentType);
            SetResponseHeaders(response);
            return response;
        }

        /// <summary>
        /// Answers a conditional request with 304 and no body, while keeping the content type and
        /// the same encoding and caching headers as the full response.
        /// </summary>
        public HttpBlockedResponse ToCachedHttpResponse()
        {
            var response = new HttpBlockedResponse(304, "Not Modified", null) {ContentType = m_ContentType};
            SetResponseHeaders(response);
            return response;
        }

        /// <summary>
        /// A non-void tag renders as "&lt;script", each attribute's string form after a space, then
        /// "&gt;&lt;/script&gt;"; a void tag such as link closes itself with " /&gt;".
        /// </summary>
        public override string ToString()
        {
            var builder = new StringBuilder();
            builder.Append("<").Append(m_TagName);
            foreach (var attribute in m_Attributes)
            {
                builder.Append(" ").Append(attribute);
            }

            if (m_IsVoidTag)
            {
                builder.Append(" />");
            }
            else
            {
                builder.Append("></").Append(m_TagName).Append(">");
            }

            return builder.ToString();
        }

        /// <summary>
        /// The attributes entry is the live attribute list rather than a copy, so serialization
        /// sees its state at that moment.
        /// </summary>
        public Dictionary<string, object> ToJsonDictionary()
        {
            var result = new Dictionary<string, object>();
            result["tagName"] = TagName;
            result["attributes"] = m_Attributes;
            return result;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((InjectObject) obj);
        }

        /// <summary>
        /// Equality needs both the name and the tag name to match. GetHashCode uses only the name,
        /// which stays consistent because equal objects share a name.
        /// </summary>
        protected bool Equals(InjectObject other)
        {
            return string.Equals(m_Name, other.m_Name) && string.Equals(m_TagName, other.m_TagName);
        }

        public override int GetHashCode()
        {
            return m_Name != null ? m_Name.GetHashCode() : 0;
        }

        /// <summary>
        /// CheckExcludes returns true when no exclude pattern hits the URL, so isExcluded being
        /// true means the URL survives the excludes. Any exclude hit rejects the URL. After that,
        /// only the non-empty lists among match and include count, and the URL needs a hit in at
        /// least one of them. With all three lists empty, every URL passes.
        /// </summary>
        public bool IsMatchUrl(string url)
        {
            bool isExcluded = CheckExcludes(url);
            bool matchesRule = CheckMatches(url);
            bool includesRule = CheckIncludes(url);

            if (!IsMatchEmpty() && !IsIncludesEmpty())
            {
                return isExcluded && (matchesRule || includesRule);
            }
            else if (!IsMatchEmpty())
            {
                return isExcluded && matchesRule;
            }
            else if (!IsIncludesEmpty())
            {
                return isExcluded && includesRule;
            }
            else
            {
                return isExcluded;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// A null or empty match list yields false here; IsMatchUrl only relies on this result when
        /// the list is non-empty.
        /// </summary>
        private bool CheckMatches(string url)
        {
            if (IsMatchEmpty())
            {
                return false;
            }

            return m_Match.Any(match => match.IsMatchWildcard(url));
        }

        private bool IsMatchEmpty()
        {
            return m_Match == null || m_Match.Count == 0;
        }

        /// <summary>
        /// Reads the same compression flag as the constructor, so the gzip encoding header
        /// accompanies compressed bytes. Caching is enabled for both full and 304 responses.
        /// </summary>
        private void SetResponseHeaders(HttpBlockedResponse response)
        {
            if (FilteringGlobalSettings.InjectionCompression)
            {
                response.ContentEncoding = "gzip";
            }

            // Cache all resources
            response.IsCacheEnabled = true;
        }

        private bool CheckExcludes(string url)
        {
            if (this.IsExcludeEmpty())
            {
                return true;
            }

            return this.m_Exclude.All(exclude => !exclude.IsMatchWildcard(url));
        }

        private bool IsExcludeEmpty()
        {
            return m_Exclude == null || m_Exclude.Count == 0;
        }

        private bool CheckIncludes(string url)
        {
            if (this.IsIncludesEmpty())
            {
                return false;
            }

            return this.m_Include.Any(include => include.IsMatchWildcard(url));
        }

        private bool IsIncludesEmpty()
        {
            return this.m_Include == null || m_Include.Count == 0;
        }

        private static List<Wildcard> ParseWildcards(IEnumerable<string> list)
        {
            return list.Select(PrepareWildcard).ToList();
        }

        /// <summary>
        /// Each pattern goes through StringUtils.ReplaceFirst, turning "https" into "http" and
        /// ".tld" into ".*", before it is wrapped in a Wildcard.
        /// </summary>
        private static Wildcard PrepareWildcard(string input)
        {

            input = StringUtils.ReplaceFirst(input, "https", "http");
            input = StringUtils.ReplaceFirst(input, ".tld", ".*");

            return new Wildcard(input);
        }

        #endregion
    }
}
