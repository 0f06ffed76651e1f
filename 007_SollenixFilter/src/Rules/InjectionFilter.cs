/*
 * Keeps registered inject objects keyed by a served path built from m_BaseUrl and each object's
 * name, guarded by a reader-writer lock. BuildHtmlInjection picks the objects matching a page URL
 * and fills the embedded injection template with their JSON description. FindInjectionContent
 * answers requests for those paths with the stored content. An object appears in either only after
 * Register.
 */
using Sollenix.Commons.Utils;
using Sollenix.Filter.Http;
using Sollenix.Filter.Properties;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Threading;
using Sollenix.Http.Protocol;

namespace Sollenix.Filter.Rules
{
    public class InjectionFilter
    {
        #region Private fields

        private readonly string m_BaseUrl;

        /// <summary>
        /// Keys are GetPath results without the "?rand" query that ObjectPath appends, so a lookup
        /// by a request's LocalPath can find them.
        /// </summary>
        private readonly Dictionary<string, InjectObject> m_InjectObjects = new Dictionary<string, InjectObject>();
        private readonly ReaderWriterLockSlim m_ReaderWriterLock = new ReaderWriterLockSlim();

        #endregion

        #region Ctor

        public InjectionFilter(string baseUrl)
        {
            m_BaseUrl = baseUrl;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Returns a snapshot list copied under the read lock, so callers can enumerate it while
        /// other threads register or unregister.
        /// </summary>
        public IEnumerable<InjectObject> InjectObjects
        {
            get
            {
                m_ReaderWriterLock.EnterReadLock();
                try
                {
                    return new List<InjectObject>(m_InjectObjects.Values);
                }
                finally
                {
                    m_ReaderWriterLock.ExitReadLock();
                }
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// ObjectPath is set before insertion so the tag already points at the path. Dictionary.Add
        /// throws ArgumentException when the path is taken, including for two names that differ
        /// only in characters GetPath turns into '_'.
        /// </summary>
        public void Register(InjectObject injectObject)
        {
            m_ReaderWriterLock.EnterWriteLock();
            try
            {
                string path = GetPath(injectObject.Name);
                injectObject.ObjectPath = path;
                m_InjectObjects.Add(path, injectObject);
            }
            finally
            {
                m_ReaderWriterLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Recomputes the path from the name. An unknown name removes nothing and does not throw.
        /// </summary>
        public void Unregister(string name)
        {
            m_ReaderWriterLock.EnterWriteLock();
            try
            {
                m_InjectObjects.Remove(GetPath(name));
            }
            finally
            {
                m_ReaderWriterLock.ExitWriteLock();
            }
        }

        public void Clear()
        {
            m_ReaderWriterLock.EnterWriteLock();
            try
            {
                m_InjectObjects.Clear();
            }
            finally
            {
                m_ReaderWriterLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Returns an empty string when nothing is registered or nothing matches the URL. Styles
        /// enter only when injectCss is set, and scripts only when injectJs is set. A script whose
        /// location includes DocumentBodyEnd goes to documentEnd, and every other script goes to
        /// documentStart. A style with injectCss false fails the script test and is skipped.
        /// </summary>
        public string BuildHtmlInjection(string requestUrl, bool injectCss, bool injectJs)
        {
            m_ReaderWriterLock.EnterReadLock();
            try
            {
                if (m_InjectObjects.Count == 0)
                {
                    return string.Empty;
                }

                // Style objects
                var jsonStyles = new List<Dictionary<string, object>>();
                // Js scripts to run at the begining
                var jsonScriptsDocumentStart = new List<Dictionary<string, object>>();
                // Js scripts to run at the end
                var jsonScriptsDocumentEnd = new List<Dictionary<string, object>>();

                foreach (InjectObject injectObject in m_InjectObjects.Values)
                {
                    if (injectObject.IsMatchUrl(requestUrl))
                    {
                        if (injectObject is InjectStyle && injectCss)
                        {
                            jsonStyles.Add(injectObject.ToJsonDictionary());
                        }
                        else if (injectObject is InjectScript)
                        {
                            if (injectJs)
                            {
                                if (injectObject.ShouldRunAt(DocumentLocation.DocumentBodyEnd))
                                {
                                    jsonScriptsDocumentEnd.Add(injectObject.ToJsonDictionary());
                                }
                                else
                                {
                                    jsonScriptsDocumentStart.Add(injectObject.ToJsonDictionary());
                                }
                            }
                        }
                    }
                }

                if (jsonStyles.Count == 0 && jsonScriptsDocumentStart.Count == 0 && jsonScriptsDocumentEnd.Count == 0)
                {
                    return string.Empty;
                }

                var injectedJsonDictionary = new Dictionary<string, object>
                {
                    {"styles", jsonStyles}, {"documentStart", jsonScriptsDocumentStart}, {"documentEnd", jsonScriptsDocumentEnd}
                };

                // The camelCase resolver applies to the property names of the serialized attribute
                // objects. Each single quote is then prefixed with a backslash before the JSON
                // enters the template.
                string injectedJson =
                    JsonConvert.SerializeObject(
                        injectedJsonDictionary,
                        Formatting.None,
                        new JsonSerializerSettings
                        {
                            // Use camelCase naming convention
                            ContractResolver = new CamelCasePropertyNamesContractResolver()
                        })
                        .Replace("'", "\\'");

                // Fills the ${injections} and ${injectionDomain} placeholders of the embedded
                // template, then passes the result to WrapScriptContent.
                string injectedCode = Resources.injection_min.Replace("${injections}", injectedJson);
                injectedCode = injectedCode.Replace("${injectionDomain}", InjectionServer.InjectionDomainName);
                return FilteringGlobalSettings.WrapScriptContent(injectedCode);
            }
            finally
            {
                m_ReaderWriterLock.ExitReadLock();
            }
        }

        /// <summary>
        /// Returns null when the request path is not a registered key. A script requested without a
        /// Referer gets 404, as does any object requested on a host outside the injection domain.
        /// Any If-Modified-Since header yields 304 without comparing dates.
        /// </summary>
        public HttpBlockedResponse FindInjectionContent(HttpRequest request)
        {
            InjectObject injectObject;
            if (m_InjectObjects.TryGetValue(request.RequestUri.LocalPath, out injectObject))
            {
                if ((request.Referer == null && injectObject is InjectScript) || !InjectionServer.IsInjectionDomain(request.Host))
                {
                    return HttpBlockedResponse.CreateResponse(404, "Not Found", string.Empty);
                }

                if (request.IfModifiedSince != null)
                {
                    return injectObject.ToCachedHttpResponse();
                }

                return injectObject.ToHttpResponse(request);
            }

            return null;
        }

        #endregion
        
        #region Private methods

        /// <summary>
        /// Replaces each character invalid in a file name with '_' and joins the result to
        /// m_BaseUrl with Path.Combine. For example, the name "a/b" becomes "a_b" placed after the
        /// base. A null name throws NullReferenceException.
        /// </summary>
        private string GetPath(string name)
        {
            foreach (char c in System.IO.Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }

            return System.IO.Path.Combine(m_BaseUrl, name);
        }

        #endregion
    }
}
