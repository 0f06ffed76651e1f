/*
 * Keeps a lock-guarded map from resource name to StaticResource for files served under a URL
 * prefix. Resources are stored under the name the caller gives. A URI is looked up by cutting away
 * everything up to the end of the prefix, then anything from the last '?', so the remainder has to
 * equal a stored name. Every read and write goes through the indexer under one lock, and unknown
 * names come back as null rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Sollenix.Filter.Assistant
{
    public class StaticResourceManager
    {
        /// <summary>
        /// Servlet prefix
        /// </summary>
        private readonly string m_Prefix;

        /// <summary>
        /// Guards m_Content. The AddResource methods take this lock and then the indexer takes it
        /// again, which is allowed because C# locks are reentrant on the same thread.
        /// </summary>
        private readonly object m_SyncRoot = new object();

        /// <summary>
        /// Uses the default string comparer, so names are case-sensitive.
        /// </summary>
        private readonly Dictionary<string, StaticResource> m_Content = new Dictionary<string, StaticResource>();

        /// <summary>
        /// An empty prefix is accepted: IndexOf then returns 0 and the whole absolute path becomes
        /// the name.
        /// </summary>
        public StaticResourceManager(string prefix)
        {
            if (prefix == null)
            {
                throw new ArgumentNullException("prefix");
            }

            m_Prefix = prefix;
        }

        /// <summary>
        /// Parse file name from uri
        /// </summary>
        /// <param name="uri">Uri</param>
        private string GetResourceNameFromUri(Uri uri)
        {
            var absolutePath = uri.AbsolutePath;
            // The path must contain the prefix. If it does not, IndexOf returns -1 and the cut
            // starts at m_Prefix.Length - 1, which gives an unrelated tail, or throws
            // ArgumentOutOfRangeException when the path is shorter than that.
            var resourceIndex = absolutePath.IndexOf(m_Prefix, StringComparison.Ordinal);
            // With prefix "/sollenix-ajax-api/assistant", the path
            // "/sollenix-ajax-api/assistant/main.js" yields "/main.js". Keys must therefore keep
            // the leading slash.
            var resourceName = absolutePath.Substring(resourceIndex + m_Prefix.Length);

            // Cuts at the last '?', so "/a?b?c" becomes "/a?b".
            resourceIndex = resourceName.LastIndexOf("?", StringComparison.Ordinal);

            if (resourceIndex != -1)
            {
                resourceName = resourceName.Remove(resourceIndex);
            }

            return resourceName;
        }

        /// <summary>
        /// Adds resource to this manager
        /// </summary>
        /// <param name="resourceName">Resource name</param>
        /// <param name="text">Text to serve</param>
        public void AddResource(string resourceName, string text)
        {
            // Adding a name that already exists replaces the earlier resource.
            lock (m_SyncRoot)
            {
                this[resourceName] = new StaticResource(resourceName, text);
            }
        }

        public void AddResource(string resourceName, Bitmap bitmap)
        {
            lock (m_SyncRoot)
            {
                this[resourceName] = new StaticResource(resourceName, bitmap);
            }
        }


        public void AddResource(string resourceName, byte[] data)
        {
            lock (m_SyncRoot)
            {
                this[resourceName] = new StaticResource(resourceName, data);
            }
        }
		
        /// <summary>
        /// Returns null when no resource is stored under the derived name.
        /// </summary>
        public StaticResource GetResourceByUri(Uri uri)
        {
            return this[GetResourceNameFromUri(uri)];
        }

        public StaticResource this[string resourceName]
        {
            get
            {
                lock (m_SyncRoot)
                {
                    // ContainsKey and the read happen under the same lock, so no writer can remove
                    // the entry between the two calls.
                    return m_Content.ContainsKey(resourceName) ? m_Content[resourceName] : null;
                }
            }
            set
            {
                lock (m_SyncRoot)
                {
                    // Assigning null stores null, which the getter then returns just as it does
                    // for a missing name.
                    m_Content[resourceName] = value;
                }
            }
        }
    }
}
