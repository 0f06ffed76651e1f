/*
 * Maps an application to the icon shown for it in the UI, using a fixed name table first and then
 * a fallback chosen by application type. Every icon is a shared BitmapImage read once from the WPF
 * application resources when the type is first used, so the returned objects are the same
 * instances on every call. The order of checks in GetAppIcon decides the result: a name match
 * always wins over the type. For example, a ModernUI entry named "Steam" gets the Steam icon, not
 * the store icon.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media.Imaging;
using Sollenix.Global.Model.Enums;

namespace Sollenix.Helpers
{
    /// <summary>
    /// <para>Helper class used to get the icon for each <see cref="FilteredApplication"/>.</para>
    /// <seealso cref="FilteredApplication"/>
    /// </summary>
    public abstract class FilteredApplicationsHelper
    {
        /// <summary>
        /// These static fields and the name table are filled in the type initializer.
        /// Application.Current must already exist and hold every listed resource key at first
        /// access, because FindResource throws for a missing key and the cast throws if the
        /// resource is not a BitmapImage. Either failure surfaces as a TypeInitializationException.
        /// </summary>
        private static readonly BitmapImage KnownBrowserIcon = (BitmapImage)Application.Current.FindResource("BrowserDefaultIcon");
        /// <summary>
        /// Returned for every application type other than Browser and ModernUI whose name is not in
        /// the table.
        /// </summary>
        private static readonly BitmapImage KnownNonBrowserIcon = (BitmapImage)Application.Current.FindResource("DefaultApplication");
        /// <summary>
        /// Returned only for ModernUI applications whose name is not in the table.
        /// </summary>
        private static readonly BitmapImage WindowsStoreAppIcon = (BitmapImage)Application.Current.FindResource("ModernUiDefaultIcon");

        /// <summary>
        /// <para>The mapping of app name to icon.</para>
        /// <para>It is a workaround to display app icons correctly until we come up with a better solution.</para>
        /// </summary>
        private static readonly Dictionary<string, BitmapImage> AppsIconsMapping = new Dictionary<string, BitmapImage>(System.StringComparer.InvariantCultureIgnoreCase)
        {
            { "Google Chrome", (BitmapImage)Application.Current.FindResource("BrowserChromeIcon") },
            { "Chromium", (BitmapImage)Application.Current.FindResource("BrowserChromiumIcon") },
            { "Mozilla Firefox", (BitmapImage)Application.Current.FindResource("BrowserFirefoxIcon") },
            { "Firefox", (BitmapImage)Application.Current.FindResource("BrowserFirefoxIcon") },
            { "Internet Explorer", (BitmapImage)Application.Current.FindResource("BrowserIeIcon") },
            { "Safari", (BitmapImage)Application.Current.FindResource("BrowserSafariIcon") },
            { "Opera", (BitmapImage)Application.Current.FindResource("BrowserOperaIcon") },
            { "Maxthon", (BitmapImage)Application.Current.FindResource("BrowserMaxthonIcon") },
            { "Yandex.Browser", (BitmapImage)Application.Current.FindResource("BrowserYandexIcon") },
            { "Microsoft Edge Legacy", (BitmapImage)Application.Current.FindResource("BrowserEdgeLegacyIcon") },
            { "Microsoft Edge", (BitmapImage)Application.Current.FindResource("BrowserEdgeIcon") },
            { "uTorrent", (BitmapImage)Application.Current.FindResource("UtorrentIcon") },
            { "Steam", (BitmapImage)Application.Current.FindResource("SteamIcon") },
            { "Viber", (BitmapImage)Application.Current.FindResource("ViberIcon") },
            { "Kinza", (BitmapImage)Application.Current.FindResource("KinzaIcon") },
            { "Atom", (BitmapImage)Application.Current.FindResource("AtomIcon") },
            { "Epic", (BitmapImage)Application.Current.FindResource("EpicIcon") },
            { "Iridium", (BitmapImage)Application.Current.FindResource("IridiumIcon") },
            { "CCleaner Browser", (BitmapImage)Application.Current.FindResource("CCleanerBrowserIcon") },
            { "Brave", (BitmapImage)Application.Current.FindResource("BraveIcon") },
            { "Vivaldi", (BitmapImage)Application.Current.FindResource("VivaldiIcon") },
            { "Waterfox", (BitmapImage)Application.Current.FindResource("WaterfoxIcon") },
            { "Cliqz", (BitmapImage)Application.Current.FindResource("CliqzIcon") },
            { "Atom Editor", (BitmapImage)Application.Current.FindResource("AtomEditorIcon") },
            { "Sidekick", (BitmapImage)Application.Current.FindResource("SidekickIcon") },
            { "Cent Browser", (BitmapImage)Application.Current.FindResource("CentIcon") },
            { "360 Browser", (BitmapImage)Application.Current.FindResource("360Icon") },
            { "Pale Moon", (BitmapImage)Application.Current.FindResource("PalemoonIcon") },
            { "Thorium", (BitmapImage)Application.Current.FindResource("ThoriumIcon") },
            { "Catsxp", (BitmapImage)Application.Current.FindResource("CatsxpIcon") },
        };

        /// <summary>
        /// <para>Returns the BitmapImage for the given app name.</para>
        /// </summary>
        /// <param name="name"> Application name </param>
        /// <param name="applicationType"> Application type </param>
        /// <returns> Application icon </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BitmapImage GetAppIcon(string name, FilteredApplicationType applicationType)
        {
            // The table compares names with InvariantCultureIgnoreCase, so "google chrome" and
            // "GOOGLE CHROME" both match "Google Chrome". A null name makes TryGetValue throw
            // ArgumentNullException. The collection initializer adds entries one by one, so a new
            // entry that repeats a name, even with different casing, would throw during type
            // initialization.
            if (AppsIconsMapping.TryGetValue(name, out BitmapImage icon))
            {
                return icon;
            }
            else if (applicationType == FilteredApplicationType.Browser)
            {
                // A browser name not found in the table falls back to the generic browser icon.
                return KnownBrowserIcon;
            }
            else if (applicationType == FilteredApplicationType.ModernUI)
            {
                // ModernUI applications get the store app icon.
                return WindowsStoreAppIcon;
            }

            // Any remaining type falls through to here, including values other than the two types
            // checked above.
            return KnownNonBrowserIcon;
        }
    }
}
