/*
 * Keeps one shared resource manager and a list of registered localization extensions, all guarded
 * by one lock. The resource manager is built lazily on first read by finding the application's
 * assembly and opening its resource set. Setting UICulture changes both cultures of the calling
 * thread and then tells every registered extension to refresh its target. Extensions must be
 * registered through AddExtension to be refreshed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows;
using Sollenix.Commons;
using Sollenix.UI.Properties;

namespace Sollenix.Extensions
{
    public static class LocalizationManager
    {
        #region Private fields

        // object for locking
        private static readonly object _lock = new object();

        // resource manager of current assembly
        private static SingleFolderResourceManager resourceManager = (SingleFolderResourceManager)Resources.ResourceManager;

        /// <summary>
        /// Every extension added through AddExtension, refreshed in order on each culture change;
        /// AddExtension's pruning swaps in a new list instead of editing this one.
        /// </summary>
        private static List<LocalizationExtension> extensions = new List<LocalizationExtension>();

        // inner ref counter
        private static int extensionsCounter;

        #endregion

        #region Extensions

        // Localization extension manager    
        public static SingleFolderResourceManager ResourceManager
        {
            get
            {
                // The lock ensures that two threads reading this at once build at most one
                // manager.
                lock (_lock)
                {
                    if (resourceManager == null)
                    {
                        // GetResourceManager can return null, so the field then stays null and the
                        // lookup runs again on the next read.
                        resourceManager = (SingleFolderResourceManager)GetResourceManager();
                    }
                    return resourceManager;
                }
            }
        }

        public static CultureInfo UICulture
        {
            get
            {
                lock (_lock)
                {
                    // Reads the field as it stands, without the lazy lookup in ResourceManager.
                    return resourceManager.CurrentCulture;
                }
            }
            set
            {
                lock (_lock)
                {
                    if (value != null)
                    {
                        // Only the calling thread's cultures change; other threads keep theirs.
                        // The extensions are refreshed while the lock is still held.
                        UpdateCultureInfo(Thread.CurrentThread, value);
                        return;
                    }
                    throw new ArgumentNullException("value");
                }
            }
        }

        #endregion

        #region Internal methods

        // add extension
        internal static void AddExtension(object extension)
        {
            lock (_lock)
            {
                if (extension == null)
                    throw new ArgumentNullException("extension");
                // The list keeps every registered extension, so after more than 50 additions since
                // the last sweep it is rebuilt with only those whose IsSetterAssigned holds; the counter
                // then restarts, e.g. the 51st add prunes first and counts as 1.
                if (extensionsCounter > 50)
                {
                    // clear list
                    var newExtensions = new List<LocalizationExtension>(extensions.Count);
                    newExtensions.AddRange(extensions.Where(e => e.IsSetterAssigned));
                    extensions = newExtensions;
                    extensionsCounter = 0;
                }
                // The parameter is typed object, so anything other than a LocalizationExtension
                // fails here with an InvalidCastException, after the null check.
                extensions.Add((LocalizationExtension)extension);
                extensionsCounter++;
            }
        }

        #endregion

        #region Private methods

        // returns an instance of the ResourceManager class for current assembly
        private static SingleFolderResourceManager GetResourceManager()
        {
            try
            {
                Assembly assembly = Assembly.GetEntryAssembly();
                if (assembly != null)
                {
                    // An entry assembly named mscorlib is treated as if there were none, so the
                    // scan below runs.
                    if (string.Compare(assembly.GetName().Name, "mscorlib", StringComparison.InvariantCultureIgnoreCase) == 0)
                    {
                        assembly = null;
                    }
                }
                if (assembly == null)
                {
                    Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
                    foreach (Assembly item in assemblies)
                    {
                        if (item.EntryPoint != null)
                        {
                            // The type must be named exactly like the assembly, e.g. assembly
                            // "App" needs a type "App"; if none exists GetType gives null and
                            // IsAssignableFrom then returns false.
                            Type type = item.GetType(item.GetName().Name);
                            if (typeof(Window).IsAssignableFrom(type)
                                && string.Compare(item.GetName().Name, "mscorlib", StringComparison.InvariantCultureIgnoreCase) != 0)
                            {
                                assembly = item;
                                break;
                            }
                        }
                    }
                }
                if (assembly == null)
                {
                    return null;
                }
                // Resources are looked up under the base name "<assembly
                // name>.Properties.Resources", e.g. "App.Properties.Resources".
                return new SingleFolderResourceManager(assembly.GetName().Name + ".Properties.Resources", assembly);
            }
            catch (MissingManifestResourceException)
            {
                // A missing resource set gives null as well, like finding no assembly.
                return null;
            }
        }

        private static void UpdateCultureInfo(Thread thread, CultureInfo cultureInfo)
        {
            // Both cultures are set, so formatting of numbers and dates follows the new language
            // along with the text lookups.
            thread.CurrentUICulture = cultureInfo;
            thread.CurrentCulture = cultureInfo;
            UpdateExtensions();
        }

        private static void UpdateExtensions()
        {
            // Every listed extension is refreshed, including those AddExtension would drop at its
            // next prune.
            foreach (LocalizationExtension item in extensions)
            {
                item.UpdateTarget();
            }
        }

        #endregion
    }
}
