/*
 * Resolves localized resources from satellite DLLs kept together in a langs folder under the
 * application base directory. InternalGetResourceSet first checks a cache keyed by two-letter
 * language name. On a miss it builds the DLL path from BaseName, loads that assembly and reads the
 * manifest resource named by GetResourceFileName, falling back to the base ResourceManager when no
 * stream is found. English, invariant and the neutral language never use the folder. The loaded
 * assembly is reused until a different culture is requested.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Text;
using Sollenix.Commons.Lang;

namespace Sollenix.Commons.App
{
    public class SingleFolderResourceManager : ResourceManager
    {
        #region Constants and Fields

        private const string RESOURCES_PREFIX = ".resources.";

        private const string RESOURCES_EXTENSION = ".dll";

        private const string RESOURCES_FOLDER = @"langs\";

        private const string TERMINATE_WORD = @"Properties";

        private const string RES_FILE_EXTENSION = ".resources";

        private CultureInfo m_NeutralResourcesCulture;

        private Assembly m_ResourcesAssembly;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Both arguments go unchanged to ResourceManager; the assembly becomes MainAssembly, whose
        /// neutral-language attribute is read later.
        /// </summary>
        public SingleFolderResourceManager(string somethink, Assembly secondSomething)
            : base(somethink, secondSomething)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Empties the cached resource sets so the next lookup rebuilds them; the loaded satellite
        /// assembly is kept.
        /// </summary>
        public void Clear()
        {
            ResourceSets.Clear();
        }

        #endregion

        #region Methods

        private string GetResourceDllName(CultureInfo culture)
        {
            var bn = BaseName;
            StringBuilder sb = new StringBuilder();
            sb.Append(AppDomain.CurrentDomain.BaseDirectory);
            sb.Append(RESOURCES_FOLDER);
            // Keeps BaseName up to the dot before its last "Properties", so
            // "Foo.Bar.Properties.Resources" gives "Foo.Bar" and German ends in
            // langs\Foo.Bar.resources.de.dll; BaseName must contain "Properties" after index 0 or
            // Remove throws.
            sb.Append(bn.Remove(bn.LastIndexOf(TERMINATE_WORD, StringComparison.Ordinal) - 1));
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
                // A failed load is only logged, and m_ResourcesAssembly keeps its earlier value,
                // which may be null.
                Logger.Warn("Error on resource file load: {0}", StringUtils.FormatException(ex));
            }
        }

        protected override ResourceSet InternalGetResourceSet(CultureInfo culture, bool createIfNotExists, bool tryParents)
        {
            var rs = (ResourceSet)ResourceSets[culture.TwoLetterISOLanguageName];
            
            if (rs == null)
            {
                Stream stream = null;

                if (m_NeutralResourcesCulture == null)
                {
                    m_NeutralResourcesCulture = GetNeutralResourcesLanguage(MainAssembly);
                }

                // The neutral language is treated as invariant, so it skips the satellite lookup
                // and is served by the base manager.
                if (m_NeutralResourcesCulture.Equals(culture))
                {
                    culture = CultureInfo.InvariantCulture;
                }

                if (culture.LCID != CultureInfo.InvariantCulture.LCID && culture.TwoLetterISOLanguageName != "en")
                {
                    // Reload only when nothing is loaded yet or the culture changed since the last
                    // call; otherwise the assembly loaded for CurrentCulture is reused.
                    if (m_ResourcesAssembly == null ||
                        !Equals(CultureInfo.InvariantCulture, culture) && !Equals(CurrentCulture, culture))
                    {
                        LoadResources(culture);
                    }
                    if (m_ResourcesAssembly != null)
                    {
                        var resourceFileName = GetResourceFileName(culture);
                        var i = resourceFileName.LastIndexOf('-');
                        if (i != -1)
                        {
                            // Cuts the last hyphen and the two characters after it from the
                            // manifest resource name.
                            resourceFileName = resourceFileName.Remove(i, 3);
                        }

                        stream = m_ResourcesAssembly.GetManifestResourceStream(resourceFileName);
                    }
                }

                if (stream != null)
                {
                    rs = new ResourceSet(stream);
                    AddResourceSet(ResourceSets, culture.TwoLetterISOLanguageName, ref rs);
                }
                else
                {
                    rs = base.InternalGetResourceSet(culture, createIfNotExists, tryParents);
                    AddResourceSet(ResourceSets, culture.TwoLetterISOLanguageName, ref rs);
                }
            }

            if (!Equals(CultureInfo.InvariantCulture, culture) && !Equals(CurrentCulture, culture))
            {
                CurrentCulture = culture;
            }
            return rs;
        }

        protected override string GetResourceFileName(CultureInfo culture)
        {
            var cultureName = culture.TwoLetterISOLanguageName;
            StringBuilder fileName = new StringBuilder(255);
            fileName.Append(BaseNameField);
            // Invariant culture gets no language suffix, giving BaseName.resources, while German
            // gives BaseName.de.resources.
            if (cultureName != CultureInfo.InvariantCulture.TwoLetterISOLanguageName)
            {
                fileName.Append('.');
                fileName.Append(cultureName);
            }

            fileName.Append(RES_FILE_EXTENSION);
            return fileName.ToString();
        }

        /// <summary>
        /// Under a lock on the shared table, the first set stored for a key wins: a later,
        /// different set is disposed and rs is replaced by the stored one, so all callers get the
        /// same instance.
        /// </summary>
        private static void AddResourceSet(Hashtable localResourceSets, string culture, ref ResourceSet rs)
        {
            lock (localResourceSets)
            {
                var resourceSet = (ResourceSet)localResourceSets[culture];
                
                if (resourceSet != null)
                {
                    if (!Equals(resourceSet, rs))
                    {
                        rs.Dispose();
                        rs = resourceSet;
                    }
                }
                else
                {
                    localResourceSets.Add(culture, rs);
                }
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Last non-invariant culture seen by InternalGetResourceSet; it decides whether the
        /// satellite assembly must be reloaded.
        /// </summary>
        public CultureInfo CurrentCulture;

        #endregion
    }
}
