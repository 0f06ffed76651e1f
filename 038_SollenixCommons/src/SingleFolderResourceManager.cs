/*
 * Resource manager that reads from satellite assemblies in one langs folder under the application
 * base directory and caches one ResourceSet per two-letter language name. InternalGetResourceSet
 * decides per culture whether to load such an assembly and opens the .resources stream inside it.
 * When no stream is found, it falls back to the base ResourceManager lookup. The GetString and
 * GetObject overrides ignore the culture passed in and ask for
 * Culture.Localization.ApplicationLanguage. CurrentCulture decides when the assembly must be
 * reloaded.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Reflection;
using System.Text;
using Sollenix.Commons.Lang;

namespace Sollenix.Commons
{
    public class SingleFolderResourceManager : System.Resources.ResourceManager
    {
        private const string RESOURCES_PREFIX = ".resources.";
        private const string RESOURCES_EXTENSION = ".dll";
        private const string RESOURCES_FOLDER = "langs\\";
        private const string TERMINATE_WORD = "Properties";
        private const string RES_FILE_EXTENSION = ".resources";

        /// <summary>
        /// Read lazily from the main assembly on the first cache miss. Requests for this culture
        /// are then served as the invariant culture.
        /// </summary>
        private CultureInfo m_NeutralResourcesCulture;
        private Assembly m_ResourcesAssembly;
        public CultureInfo CurrentCulture;

        public SingleFolderResourceManager(string somethink, Assembly secondSomething) : base(somethink, secondSomething)
        {
        }

        /// <summary>
        /// Empties the cache so the next lookup rebuilds each set. The loaded satellite assembly
        /// and CurrentCulture are kept.
        /// </summary>
        public void Clear()
        {
            ResourceSets.Clear();
        }

        private string GetResourceDllName(CultureInfo culture)
        {
            string str = BaseName;
            var sb = new StringBuilder();

            sb.Append(AppDomain.CurrentDomain.BaseDirectory);
            sb.Append(RESOURCES_FOLDER);
            // BaseName must contain Properties after at least one character. The part before the
            // dot that precedes it is kept, so MyApp.Properties.Resources in French gives
            // langs\MyApp.resources.fr.dll.
            sb.Append(str.Remove(str.LastIndexOf(TERMINATE_WORD, StringComparison.Ordinal)  - 1));
            sb.Append(RESOURCES_PREFIX);
            sb.Append(culture.TwoLetterISOLanguageName);
            sb.Append(RESOURCES_EXTENSION);

            return sb.ToString();
        }

        private void LoadResources(CultureInfo culture)
        {
            try
            {
                m_ResourcesAssembly = Assembly.LoadFile(GetResourceDllName(culture));
            }
            catch (Exception ex)
            {
                // A failed load, including a BaseName without Properties, is only logged and
                // leaves the previous assembly in place.
                Logger.Warn("Error on resource file load: {0}", ex);
            }
        }

        protected override ResourceSet InternalGetResourceSet(CultureInfo culture, bool createIfNotExists, bool tryParents)
        {
            var resourceSet = (ResourceSet)ResourceSets[culture.TwoLetterISOLanguageName];

            if (resourceSet == null)
            {
                Stream stream = null;

                if (m_NeutralResourcesCulture == null)
                {
                    m_NeutralResourcesCulture = GetNeutralResourcesLanguage(MainAssembly);
                }

                if (m_NeutralResourcesCulture.Equals(culture))
                {
                    culture = CultureInfo.InvariantCulture;
                }

                // Only cultures other than invariant and English try a satellite assembly; the
                // rest go straight to the base lookup.
                if (culture.LCID != CultureInfo.InvariantCulture.LCID && culture.TwoLetterISOLanguageName != "en")
                {

                    // Past the check above the culture is never invariant, so the assembly is
                    // reloaded whenever none is loaded or the culture differs from CurrentCulture.
                    if (m_ResourcesAssembly == null || !Equals(CultureInfo.InvariantCulture, culture) && !Equals(CurrentCulture, culture))
                    {
                        LoadResources(culture);
                    }

                    if (m_ResourcesAssembly != null)
                    {
                        string resourceFileName = GetResourceFileName(culture);
                        int comaPosition = resourceFileName.LastIndexOf('-');

                        if (comaPosition != -1)
                        {
                            // Removes the last '-' and the two characters after it from the
                            // manifest resource name before the lookup.
                            resourceFileName = resourceFileName.Remove(comaPosition, 3);
                        }

                        stream = m_ResourcesAssembly.GetManifestResourceStream(resourceFileName);
                    }
                }

                if (stream != null)
                {
                    resourceSet = new ResourceSet(stream);
                    AddResourceSet(ResourceSets, culture.TwoLetterISOLanguageName, ref resourceSet);
                }
                else
                {
                    resourceSet = base.InternalGetResourceSet(culture, createIfNotExists, tryParents);
                    AddResourceSet(ResourceSets, culture.TwoLetterISOLanguageName, ref resourceSet);
                }
            }

            // Records each non-invariant culture served, so a repeat request for it reuses the
            // loaded assembly.
            if (!Equals(CultureInfo.InvariantCulture, culture) && !Equals(CurrentCulture, culture))
            {
                CurrentCulture = culture;
            }

            return resourceSet;
        }

        protected override string GetResourceFileName(CultureInfo culture)
        {
            var sb = new StringBuilder(255);
            sb.Append(BaseNameField);
            // The invariant culture's two-letter name is iv, so it gets no language suffix, while
            // German gives Resources.de.resources.
            if (culture.TwoLetterISOLanguageName != CultureInfo.InvariantCulture.TwoLetterISOLanguageName)
            {
                sb.Append('.');
                sb.Append(culture.TwoLetterISOLanguageName);
            }
            sb.Append(RES_FILE_EXTENSION);

            return sb.ToString();
        }

        public override string GetString(string name, CultureInfo culture)
        {
            return base.GetString(name, Culture.Localization.ApplicationLanguage);
        }

        public override string GetString(string name)
        {
            return base.GetString(name, Culture.Localization.ApplicationLanguage);
        }

        public override object GetObject(string name, CultureInfo culture)
        {
            return base.GetObject(name, Culture.Localization.ApplicationLanguage);
        }

        public override object GetObject(string name)
        {
            return base.GetObject(name, Culture.Localization.ApplicationLanguage);
        }

        private static void AddResourceSet(Hashtable localResourceSets, string culture, ref ResourceSet rs)
        {
            lock (localResourceSets)
            {
                var moreDataSet = (ResourceSet)localResourceSets[culture];

                if (moreDataSet != null)
                {
                    // Another thread may have stored a set for this key first. The new set is then
                    // disposed and the stored one is returned through rs, so each language keeps a
                    // single cached set.
                    if (!Equals(moreDataSet, rs))
                    {
                        rs.Dispose();
                        rs = moreDataSet;
                    }
                }
                else
                {
                    localResourceSets.Add(culture, rs);
                }
            }
        }
    }
}
