using System;
using System.IO;
using Sollenix.Commons.Utils;
using SolleNix.Utils.Windows;

namespace Sollenix.Commons.Windows
{
    /// <summary>
    /// Help methods for changes windows shortcut
    /// </summary>
    public static class WindowsShortcutHelper
    {
        private static string m_ShortcutPath;

        /// <summary>
        /// Gets the shortcut path.
        /// </summary>
        /// <value>
        /// The shortcut path.
        /// </value>
        private static string ShortcutPath
        {
            get
            {
                if (m_ShortcutPath == null)
                {
                    // CommonPrograms is the all-users Start menu Programs folder, so one shortcut
                    // is shared by every account.
                    string startMenu = Environment.GetFolderPath(Environment.SpecialFolder.CommonPrograms);
                    m_ShortcutPath = Path.Combine(startMenu, "Sollenix", "Sollenix.lnk");
                }
                return m_ShortcutPath;
            }
        }

        /// <summary>
        /// Checks the shortcut properties. Returns true if shorcut properties are correct
        /// </summary>
        /// <param name="applicationId">The application id.</param>
        /// <param name="shortcutPath">The shortcut, if not the Start menu's Sollenix.lnk.</param>
        /// <param name="toastActivatorClsid">The toast activator CLSID the service passes; it is not checked.</param>
        /// <returns></returns>
        public static bool CheckShortcutProperties(string applicationId, string shortcutPath = null, Guid? toastActivatorClsid = null)
        {
            m_ShortcutPath = shortcutPath ?? m_ShortcutPath;
            try
            {
                Logger.Verbose("Checking if Sollenix property contains correct application ID.");
                // A missing shortcut reports false without creating any COM object.
                if (!File.Exists(ShortcutPath))
                {
                    Logger.Info("Sollenix shortcut in the common programs does not exist.");
                    return false;
                }

                object appID = GetShortcutAppIdProperty(ShortcutPath);
                var str = appID as string;
                // The comparison is exact and case-sensitive; a non-string or null value,
                // including one from a failed read, counts as a mismatch.
                if (string.IsNullOrEmpty(str) || str != applicationId)
                {
                    Logger.Verbose("Shortcut application ID is null or empty or contains wrong ID, its value: {0}.", str);
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any failure is logged and reported as false rather than thrown.
                Logger.Error("Error while checking shortcut Application ID: {0}.", ex);
                return false;
            }
        }

        /// <summary>
        /// Sets the shortcut properties.
        /// </summary>
        /// <param name="applicationId">The application id.</param>
        /// <param name="shortcutPath">The shortcut, if not the Start menu's Sollenix.lnk.</param>
        /// <param name="toastActivatorClsid">The toast activator CLSID, if not NotificationActivator's.</param>
        /// <returns>True if shorcut properties are set correctly</returns>
        public static bool SetShortcutProperties(string applicationId, string shortcutPath = null, Guid? toastActivatorClsid = null)
        {
            m_ShortcutPath = shortcutPath ?? m_ShortcutPath;
            try
            {
                IShellLinkW linkInterface = new CShellLink();
                var linkPersistFile = (IPersistFile)linkInterface;
                // Opened read-write because this same object is saved back to the same path below.
                ErrorHelper.VerifySucceeded(linkPersistFile.Load(ShortcutPath, STGM.STGM_READWRITE));
                // The shell link object also implements IPropertyStore, so this cast works on the
                // already loaded link.
                var propertyStore = (IPropertyStore)linkPersistFile;

                var appIdPropertyHelper = new PropVariantHelper();
                appIdPropertyHelper.SetValue(applicationId);

                PROPERTYKEY appIdKey = PROPERTYKEY.AppUserModel_ID;
                PROPVARIANT appIdValue = appIdPropertyHelper.Propvariant;
                ErrorHelper.VerifySucceeded(propertyStore.SetValue(ref appIdKey, ref appIdValue));

                var toastActivatorId = new PropVariantHelper { VarType = System.Runtime.InteropServices.VarEnum.VT_CLSID };
                // The activator CLSID is the one given, else the GUID declared on NotificationActivator.
                toastActivatorId.SetValue(toastActivatorClsid ?? typeof(NotificationActivator).GUID);

                PROPERTYKEY toastActivatorKey = PROPERTYKEY.AppUserModel_ToastActivatorCLSID;
                PROPVARIANT toastActivatorValue = toastActivatorId.Propvariant;
                ErrorHelper.VerifySucceeded(propertyStore.SetValue(ref toastActivatorKey, ref toastActivatorValue));

                var persistSerializer = (IPersistFile)propertyStore;

                // Both properties reach the file only here; if an earlier step throws, the
                // shortcut on disk stays as it was.
                ErrorHelper.VerifySucceeded(persistSerializer.Save(ShortcutPath, true));

                return true;
            }
            catch (Exception ex)
            {
                Logger.Warn("Error while setting shortcut property: {0}.", ex);
                return false;
            }
        }

        /// <summary>
        /// Gets the shortcut application identifier property.
        /// </summary>
        /// <param name="shortcutPath">The shortcut path.</param>
        /// <returns></returns>
        private static object GetShortcutAppIdProperty(string shortcutPath)
        {
            try
            {
                IShellLinkW linkInterface = new CShellLink();
                var persistFile = (IPersistFile)linkInterface;
                ErrorHelper.VerifySucceeded(persistFile.Load(shortcutPath, STGM.STGM_READ));
                var propertyStore = (IPropertyStore)persistFile;
                var prop = new PropVariantHelper();
                PROPERTYKEY appIdKey = PROPERTYKEY.AppUserModel_ID;
                propertyStore.GetValue(ref appIdKey, out prop.Propvariant);
                return prop.GetString();
            }
            catch (Exception ex)
            {
                Logger.Warn("Error while checking shortcut property: {0}.", ex);
                // Returning null makes the caller treat the shortcut as carrying a wrong ID.
                return null;
            }
        }
    }
}
