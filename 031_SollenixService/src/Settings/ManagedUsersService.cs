/*
 * Enumerates local Windows accounts through NetUserEnum and tracks whether the set of enabled
 * accounts has changed. CheckManagedUsersChanged keeps a snapshot of enabled user names, and its
 * first call only records that snapshot. On later calls, a different snapshot triggers
 * ChangeUserListIfChanged, which compares the qualifying accounts with the managed users saved in
 * protection settings and publishes ManagedUsersChangedMessage on the hub when they differ. The
 * snapshot field is shared state guarded by userListLocker, and messages are published outside the
 * lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Sollenix.Global.Model.Settings;
using Sollenix.Service.Database;
using Sollenix.Service.Helper;
using SolleNix.Utils.Base.Logging;
using TinyMessenger;

namespace Sollenix.Service.Settings
{
    public class ManagedUsersService : IManagedUsersService
    {
        private readonly IPreferencesService preferencesService;
        private readonly ITinyMessengerHub hub;
        private const string AdministratorsSID = "S-1-5-32-544";
        private const string UsersSID = "S-1-5-32-545";
        private const int FltrUserFlagNetLogonScript = 1;
        private const int FltrUserFlagDisabled = 2;
        /// <summary>
        /// Passed as the preferred maximum length so the whole list comes back in one buffer; no
        /// resume call is made.
        /// </summary>
        private const int MaxPreferredLength = -1;

        /// <summary>
        /// Null until the first successful CheckManagedUsersChanged call. After that it holds the
        /// last enabled-user-name set that was accepted.
        /// </summary>
        private HashSet<string> actualUserNames;
        private readonly object userListLocker = new object();

        public ManagedUsersService(IPreferencesService preferencesService, ITinyMessengerHub hub)
        {
            Logger.InfoStartCreating(this);
            this.preferencesService = preferencesService;
            this.hub = hub;
            Logger.InfoCompleteCreating(this);
        }

        public List<WindowsUser> WindowsUsers
        {
            get
            {
                try
                {
                    // Any exception from enumeration is logged and turned into null, so callers
                    // must handle null for both the exception and the enumeration-failure path.
                    return CalculateWindowsUserList();
                }
                catch (Exception ex)
                {
                    Logger.QuietWarn(ex, Resources.Sollenix_Service_Messages_SettingsMessages.Setting_ManagedUsersCalculateWindowsUserIdError_LogWarn);
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns false only when the settings or the Windows user list cannot be read. True means
        /// the comparison ran, whether or not the lists differed.
        /// </summary>
        internal bool ChangeUserListIfChanged()
        {
            bool changed;
            lock (userListLocker)
            {
                var settings = preferencesService.GetProtectionSettings();
                if (settings == null)
                {
                    Logger.Warn(Resources.Sollenix_Service_Messages_SettingsMessages.Setting_ManagedUsersGetProtectionSettings_LogWarn);
                    return false;
                }

                var windowsUsers = CalculateWindowsUserList();
                if (windowsUsers == null)
                {
                    Logger.Warn(Resources.Sollenix_Service_Messages_SettingsMessages.Setting_ManagedUsersCalculateWindowsUserList_LogWarn);
                    return false;
                }

                var savedUsersList = settings.ParentalControlSettings?.ManagedUsers;

                // Lists are compared by user name only, ignoring order, duplicates and null
                // entries. A null saved list counts as different from any non-null list.
                changed = !WindowsUserListIsEqual(windowsUsers, savedUsersList);
            }

            // Published after the lock is released, so hub subscribers do not run while it is
            // held.
            if (changed)
                hub.Publish(new ManagedUsersChangedMessage());

            return true;
        }

        public void CheckManagedUsersChanged()
        {
            HashSet<string> actualUsers;
            lock (userListLocker)
            {
                var settings = preferencesService.GetProtectionSettings();
                if (settings == null)
                {
                    Logger.Warn(Resources.Sollenix_Service_Messages_SettingsMessages.Setting_ManagedUsersGetProtectionSettings_LogWarn);
                    return;
                }

                actualUsers = CalculateActualUserNames();
                if (actualUsers == null)
                {
                    Logger.Warn(Resources.Sollenix_Service_Messages_SettingsMessages.Setting_ManagedUsersCalculateActualUsers_LogWarn);
                    return;
                }

                // The first run only stores the baseline, so no message is possible until a later
                // call sees a different set.
                if (actualUserNames == null)
                {
                    Logger.Info("Initialization of actualUsers");
                    actualUserNames = actualUsers;
                    return;
                }

                if (UserListsIsEqual(actualUsers, actualUserNames))
                {
                    Logger.Verbose(Resources.Sollenix_Service_Messages_SettingsMessages.Setting_ManagedUsersListsAreEqual_LogVer);
                    return;
                }
            }

            // Called outside the lock. It takes the lock itself and reads the settings and users
            // again.
            if (!ChangeUserListIfChanged())
            {
                Logger.Warn(Resources.Sollenix_Service_Messages_SettingsMessages.Setting_ManagedUsersChangeUseListIfChange_LogWarn);
                return;
            }

            // The snapshot moves forward only after a successful check. If the check fails, the
            // sets still differ and the check runs again on the next call.
            lock (userListLocker)
            {
                actualUserNames = actualUsers;
            }
        }

        private static bool WindowsUserListIsEqual(List<WindowsUser> list1, List<WindowsUser> list2)
        {
            if (list1 == null && list2 == null)
                return true;

            if (list1 == null || list2 == null)
                return false;

            var list1UserNames = WindowsUserListToUserNameHashSet(list1);
            var list2UserNames = WindowsUserListToUserNameHashSet(list2);
            return list1UserNames.SetEquals(list2UserNames);
        }

        private static HashSet<string> WindowsUserListToUserNameHashSet(List<WindowsUser> list)
        {
            var result = new HashSet<string>();
            foreach (var user in list)
            {
                if (user == null)
                {
                    continue;
                }

                result.Add(user.Name);
            }

            return result;
        }

        internal static bool IsEnabled(NetUsersApi.UserInfo1 user)
        {
            // A bit test on usri1_flags. Flags 3 gives 3 & 2 = 2, so the account is treated as
            // disabled; flags 1 gives 0, so it is enabled.
            return ((user.usri1_flags & FltrUserFlagDisabled) != FltrUserFlagDisabled);
        }

        private static HashSet<string> CalculateActualUserNames()
        {
            if (!AllUsersRequest(out var users))
            {
                Logger.Warn(Resources.Sollenix_Service_Messages_SettingsMessages.Setting_ManagedUsersAllUsersRequest_LogWarn);
                return null;
            }

            var result = new HashSet<string>();

            foreach (var user in users)
            {
                if (!IsEnabled(user))
                    continue;

                // Names go into a HashSet with the default comparer, so the comparison is
                // case-sensitive.
                result.Add(user.usri1_name);
            }

            return result;
        }

        internal static bool UserListsIsEqual(HashSet<string> set1, HashSet<string> set2)
        {
            if (set1 == null && set2 == null)
                return true;

            if (set1 == null || set2 == null)
                return false;

            return set1.SetEquals(set2);
        }
        
        /// <summary>
        /// Unlike CalculateActualUserNames, this also filters by rights and group membership and
        /// builds WindowsUser objects.
        /// </summary>
        private static List<WindowsUser> CalculateWindowsUserList()
        {
            Logger.Info(Resources.Sollenix_Service_Messages_SettingsMessages.Setting_ManagedUsersCalculateUserListStart);
            if (!AllUsersRequest(out var users))
            {
                Logger.Warn(Resources.Sollenix_Service_Messages_SettingsMessages.Setting_ManagedUsersAllUsersRequestWarn_LogWarn);
                return null;

            }

            var result = new List<WindowsUser>();

            foreach (var user in users)
            {
                if (!IsEnabled(user))
                    continue;


                var rights = NetUsersApi.GetRights(user.usri1_name);
                var groups = NetUsersApi.GetGroups(user.usri1_name);

                // An enabled account is kept when its rights include SE_DENY_NETWORK_LOGON or its
                // groups include the Administrators or Users SID. An account matching none of the
                // three is skipped.
                if (!rights.Contains(Sollenix.Service.Helper.NetUsersApi_helper.SE_DENY_NETWORK_LOGON) &&
                    !groups.Contains(AdministratorsSID) && !groups.Contains(UsersSID))
                    continue;

                // Each kept account uses its account name as both display name and name, and is
                // marked protected.
                result.Add(new WindowsUser()
                {
                    DisplayName = user.usri1_name,
                    Name = user.usri1_name,
                    IsProtected = true
                });
            }

            Logger.Info(Resources.Sollenix_Service_Messages_SettingsMessages.Setting_ManagedUsersCalculateUserListDone_LogInfo);
            return result;
        }

        private static bool AllUsersRequest(out NetUsersApi.UserInfo1[] users)
        {
            var pReadBuf = IntPtr.Zero;
            int netStatus;
            int entriesRead;
            int totalEntries;
            int resumeHandle;

            // Level 1 requests the layout that is read into UserInfo1 below, with
            // FltrUserFlagDisabled passed as the filter argument.
            netStatus = NetUsersApi.NetUserEnum(null, 1, FltrUserFlagDisabled, out pReadBuf, MaxPreferredLength, out entriesRead, out totalEntries, out resumeHandle);
            // A nonzero status or an empty result counts as failure, and any returned buffer is
            // released before returning.
            if (netStatus != 0 || entriesRead <= 0)
            {
                Logger.Warn(Resources.Sollenix_Service_Messages_SettingsMessages.Setting_ManagedUsersNetUserEnumError_LogWarn, netStatus, entriesRead);
                if (pReadBuf != IntPtr.Zero)
                    NetUsersApi.NetApiBufferFree(pReadBuf);
                users = null;
                return false;
            }


            var outUsers = new NetUsersApi.UserInfo1[entriesRead];
            var pTmpBuf = pReadBuf;
            // The buffer holds entriesRead structures back to back, so the pointer advances by the
            // marshaled size of UserInfo1 at each step.
            for (var i = 0; i < entriesRead; i++)
            {
                outUsers[i] = (NetUsersApi.UserInfo1)Marshal.PtrToStructure(pTmpBuf, typeof(NetUsersApi.UserInfo1));
                pTmpBuf = IntPtr.Add(pTmpBuf, Marshal.SizeOf(typeof(NetUsersApi.UserInfo1)));
            }

            // Freed only after all entries have been marshaled; the buffer must not be read after
            // this point.
            if (pReadBuf != IntPtr.Zero)
            {
                NetUsersApi.NetApiBufferFree(pReadBuf);
            }

            users = outUsers;
            return true;
        }
    }
}
