/*
 * Reads local Windows account data through Platform Invoke into the NetAPI and LSA libraries. It
 * reports the string SIDs of an account's local groups and the names of the account rights it
 * holds. GetGroups lists the account's local group names with NetUserGetLocalGroups, then turns
 * each name into a SID string by opening an LSA policy handle and calling LsaLookupNames2.
 * GetRights turns the account into a binary SID with LookupAccountName, then lists its rights with
 * LsaEnumerateAccountRights. Unmanaged memory comes from three allocators (HGlobal, NetAPI and
 * LSA), and each buffer must go back to the free routine of the allocator that made it.
 */
using SolleNix.Utils.Base.Logging;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace Sollenix.Service.Helper
{
    public static class NetUsersApi
    {
        /// <summary>
        /// Access mask bits for LsaOpenPolicy. The thirteen bits from 0x1 to 0x1000 OR together to
        /// 0x1FFF, which is 8191, the value of ALL_POLICY_ACCESS_RIGHTS.
        /// </summary>
        [Flags]
        private enum LSA_AccessPolicy : long
        {
            POLICY_VIEW_LOCAL_INFORMATION = 0x00000001L,
            POLICY_VIEW_AUDIT_INFORMATION = 0x00000002L,
            POLICY_GET_PRIVATE_INFORMATION = 0x00000004L,
            POLICY_TRUST_ADMIN = 0x00000008L,
            POLICY_CREATE_ACCOUNT = 0x00000010L,
            POLICY_CREATE_SECRET = 0x00000020L,
            POLICY_CREATE_PRIVILEGE = 0x00000040L,
            POLICY_SET_DEFAULT_QUOTA_LIMITS = 0x00000080L,
            POLICY_SET_AUDIT_REQUIREMENTS = 0x00000100L,
            POLICY_AUDIT_LOG_ADMIN = 0x00000200L,
            POLICY_SERVER_ADMIN = 0x00000400L,
            POLICY_LOOKUP_NAMES = 0x00000800L,
            POLICY_NOTIFICATION = 0x00001000L
        }

        /// <summary>
        /// Sequential layout with Unicode strings, so PtrToStructure maps each field by position
        /// onto wide-character pointers and ints. The field order must match the native record.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct UserInfo1
        {
            public string usri1_name;
            public string usri1_password;
            public int usri1_password_age;
            public int usri1_priv;
            public string usri1_home_dir;
            public string comment;
            public int usri1_flags;
            public string usri1_script_path;
        }

        /// <summary>
        /// The level-0 record that NetUserGetLocalGroups returns, holding a single string pointer.
        /// GetGroupsInternal walks an array of these using Marshal.SizeOf as the stride, so adding
        /// a field would misalign every record after the first.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct LOCALGROUP_USERS_INFO_0
        {
            public string groupname;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct LSA_OBJECT_ATTRIBUTES
        {
            public int Length;
            public IntPtr RootDirectory;
            public readonly LSA_UNICODE_STRING ObjectName;
            public uint Attributes;
            public IntPtr SecurityDescriptor;
            public IntPtr SecurityQualityOfService;
        }

        /// <summary>
        /// Length and MaximumLength count bytes, not characters, and buffer points at UTF-16 text.
        /// The same layout carries the name sent to LsaLookupNames2 and each right read back from
        /// LsaEnumerateAccountRights.
        /// </summary>
        internal struct LSA_UNICODE_STRING
        {
            public UInt16 Length;
            public UInt16 MaximumLength;
            public IntPtr buffer;
        }

        /// <summary>
        /// The user's account has been disabled.
        /// (WINVER >= 0x0500) UF_ACCOUNTDISABLE
        /// </summary>
        public const int UF_ACCOUNTDISABLE = 0x0002;
        /// <summary>
        /// 0x1FFF, every LSA_AccessPolicy bit, so InitialiseLSAPolicy asks for full policy access,
        /// and the caller's token must grant it for the open to succeed.
        /// </summary>
        private const int ALL_POLICY_ACCESS_RIGHTS = 8191;

        /// <summary>
        /// Used only as the type of the first field of LSA_AccountInformation.
        /// </summary>
        enum ACCOUNT_INFORMATION
        {
            ACTION_ACCEPT_FILE_PICK = 1,
            ACTION_ACCEPT_COMMON_DIALOG = 2,
            ACTION_ACCEPT_BEHAVIOR = 3,
            ACTION_ACCEPT_BEHAVIOR_CHECK = 4,
            ACTION_ACCEPT_AUTO_DIALOG = 5,
            ACTION_ACCEPT_AUTO_DIALOG_CHECK = 6,
            ACTION_REFUSE_FILE_PICK = 7,
            ACTION_REFUSE_COMMON_DIALOG = 8,
            ACTION_REFUSE_BEHAVIOR = 9,
        }

        [DllImport("Netapi32.dll")]
        public static extern int NetUserEnum(string servername, int level, int filter, out IntPtr bufptr, int prefmaxlen, out int entriesread, out int totalentries, out int resumeHandle);

        [DllImport("Netapi32.dll")]
        public static extern int NetApiBufferFree(IntPtr buffer);
        
        /// <summary>
        /// SystemName is passed by reference. InitialiseLSAPolicy hands in a zeroed string, which
        /// targets the local system.
        /// </summary>
        [DllImport("advapi32.dll")]
        private static extern uint LsaOpenPolicy(
            ref LSA_UNICODE_STRING SystemName,
            ref LSA_OBJECT_ATTRIBUTES ObjectAttributes,
            int DesiredAccess,
            out IntPtr PolicyHandle
        );

        [DllImport("advapi32", PreserveSig = true)]
        internal static extern int LsaFreeMemory(
            IntPtr Buffer);

        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        internal static extern bool ConvertSidToStringSid(IntPtr pSid,
            [In, Out, MarshalAs(UnmanagedType.LPTStr)] ref string pStringSid);

        /// <summary>
        /// Overlaid on the first entry of the Sids buffer from LsaLookupNames2. Only pSid, the
        /// second field, is read, so its offset must match the native entry.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct LSA_AccountInformation
        {
            internal ACCOUNT_INFORMATION act;
            internal IntPtr pSid;
            internal int attributes;
            private uint Privileges;
        }

        /// <summary>
        /// Returns an NTSTATUS, which callers convert with LsaNtStatusToWinError before testing it
        /// against zero.
        /// </summary>
        [DllImport("advapi32.dll")]
        internal static extern uint LsaLookupNames2(
            IntPtr PolicyHandle,
            uint Flags,
            uint Count,
            LSA_UNICODE_STRING[] Names,
            out IntPtr ReferencedDomains,
            out IntPtr Sids);

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern int LsaEnumerateAccountRights(IntPtr policyHandle,
            IntPtr pSID,
            out IntPtr userRights,
            out int countOfRights);

        [DllImport("advapi32")]
        public static extern void FreeSid(IntPtr pSid);

        /// <summary>
        /// GetRightsInternal calls this twice. The first call, with zero sizes, learns how many
        /// bytes the SID needs and how long the domain name is; the second fills the allocated
        /// buffers.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool LookupAccountName(
            string lpSystemName,
            string lpAccountName,
            IntPtr pSid,
            ref int cbSid,
            StringBuilder ReferencedDomainName,
            ref int cchReferencedDomainName,
            ref int peUse);

        [DllImport("advapi32.dll")]
        private static extern int LsaClose(IntPtr policyHandle);

        [DllImport("kernel32.dll")]
        private static extern int GetLastError();

        /// <summary>
        /// Maps an NTSTATUS to a Win32 error code. Zero means success, and that is the value every
        /// caller here checks.
        /// </summary>
        [DllImport("advapi32.dll")]
        private static extern int LsaNtStatusToWinError(int status);

        /// <summary>
        /// A null servername queries the local computer.
        /// </summary>
        [DllImport("Netapi32.dll", SetLastError = true)]
        static extern int NetUserGetLocalGroups(
            [MarshalAs(UnmanagedType.LPWStr)] string servername,
            [MarshalAs(UnmanagedType.LPWStr)] string username,
            int level,
            int flags,
            out IntPtr bufptr,
            int prefmaxlen,
            out int entriesread,
            out int totalentries);

        /// <summary>
        /// Returns SID strings, not group names. Any exception is logged as a warning and an empty
        /// set is returned, so a caller cannot tell a failure from an account with no groups.
        /// </summary>
        public static HashSet<string> GetGroups(string accountName)
        {
            var result = new HashSet<string>();
            try
            {
                result = GetGroupsInternal(accountName);
            }
            catch (Exception e)
            {
                Logger.Warn("Cannot get groups for {0}. Exception: {1}", accountName, e);
            }
            return result;
        }

        private static HashSet<string> GetGroupsInternal(string accountName)
        {
            var groups = new HashSet<string>();
            int entriesread, totalentries;
            IntPtr buf;
            // Level 0 selects LOCALGROUP_USERS_INFO_0 and 1024 is the preferred maximum size in
            // bytes. When more groups exist than fit, entriesread is smaller than totalentries and
            // only entriesread records are read.
            int status = NetUserGetLocalGroups(null, accountName, 0, 0, out buf, 1024, out entriesread, out totalentries);
            if (status != 0)
            {
                throw new Exception("Cannot get groups.");
            }
            // Returns early when the call succeeded but read no groups.
            if (entriesread <= 0) return groups;
            var groupsInfo = new LOCALGROUP_USERS_INFO_0[entriesread];
            IntPtr tmpBuf = buf;
            for (int i = 0; i < entriesread; i++)
            {
                groupsInfo[i] = (LOCALGROUP_USERS_INFO_0)Marshal.PtrToStructure(tmpBuf, typeof(LOCALGROUP_USERS_INFO_0));
                // Moves ahead by one record, which is the size of a pointer. For example, on a
                // 64-bit process that is 8 bytes, so the third record starts at buf + 16.
                tmpBuf = (IntPtr)((long)tmpBuf + Marshal.SizeOf(typeof(LOCALGROUP_USERS_INFO_0)));
                // Names that cannot be resolved come back as null and are skipped. The HashSet
                // merges any SIDs that repeat.
                var sid = LookupAccountNameHelper(groupsInfo[i].groupname);
                if (sid != null)
                {
                    groups.Add(sid);
                }
            }
            // This buffer came from NetUserGetLocalGroups, so it is released with NetApiBufferFree
            // rather than Marshal.FreeHGlobal.
            NetApiBufferFree(buf);
            return groups;
        }

        /// <summary>
        /// Opens and closes its own policy handle on every call, so GetGroupsInternal opens one
        /// handle per group. Any failure is logged and the method returns null.
        /// </summary>
        private static string LookupAccountNameHelper(string accountName)
        {

            try
            {
                long lsaPolicyAccessRights;
                IntPtr policyHandle = InitialiseLSAPolicy(out lsaPolicyAccessRights);
                // The out value holds the Win32 code from InitialiseLSAPolicy; anything other than
                // 0 means the policy did not open.
                if (lsaPolicyAccessRights != 0)
                {
                    LsaClose(policyHandle);
                    throw new Exception("Can't open policy.");
                }
                IntPtr referencedDomains;
                IntPtr sids;
                LSA_UNICODE_STRING upstreamString = CreateLSAString(accountName);
                LSA_UNICODE_STRING[] names = { upstreamString };
                // Flags 0 with a count of 1 that matches the single-element names array.
                var result = LsaLookupNames2(policyHandle, 0, 1, names, out referencedDomains, out sids);
                if (LsaNtStatusToWinError((int)result) != 0)
                {
                    LsaClose(policyHandle);
                    Marshal.FreeHGlobal(upstreamString.buffer);
                    throw new Exception("Can't lookup.");
                }
                string sid_string = null;
                // The first entry of the Sids buffer supplies the SID pointer, and
                // ConvertSidToStringSid renders it as an "S-1-..." string into sid_string.
                var pSidAccount_result = (LSA_AccountInformation)Marshal.PtrToStructure(sids, typeof(LSA_AccountInformation));
                ConvertSidToStringSid(pSidAccount_result.pSid, ref sid_string);
                // Each allocation goes back to its own allocator: the name string to HGlobal, the
                // two lookup buffers to LsaFreeMemory, and finally the handle to LsaClose.
                Marshal.FreeHGlobal(upstreamString.buffer);
                LsaFreeMemory(sids);
                LsaFreeMemory(referencedDomains);
                LsaClose(policyHandle);
                return sid_string;
            }
            catch (Exception ex)
            {
                Logger.Error("Exception occured while LookupAccountNameHelper... {0}, {1}", accountName, ex);
            }
            return null;
        }

        /// <summary>
        /// Wraps a managed string for LSA calls. The caller owns buffer and must free it with
        /// Marshal.FreeHGlobal.
        /// </summary>
        private static LSA_UNICODE_STRING CreateLSAString(string inputString)
        {
            // 32766 is the largest length that fits: 32766 * 2 + 2 = 65534 bytes, which is still
            // within UInt16.
            if (inputString.Length > 32766)
            {
                throw new ArgumentException("String too long.");
            }
            var result = new LSA_UNICODE_STRING();
            // we need a pointer in unmanaged memory to pass to LSA functions
            IntPtr unmanagedStr = Marshal.StringToHGlobalAuto(inputString);
            result.buffer = unmanagedStr;
            // Two bytes per UTF-16 character, not counting the terminator, which MaximumLength
            // adds. For example, "Users" gives Length 10 and MaximumLength 12.
            result.Length = (UInt16)(inputString.Length * 2);
            result.MaximumLength = (UInt16)(result.Length + 2);
            return result;
        }

        /// <summary>
        /// Returns attributes with every field zero or null, which is the value passed to
        /// LsaOpenPolicy.
        /// </summary>
        private static LSA_OBJECT_ATTRIBUTES CreateLSAObject()
        {
            var result = new LSA_OBJECT_ATTRIBUTES();
            result.Length = 0;
            result.RootDirectory = IntPtr.Zero;
            result.Attributes = 0;
            result.SecurityDescriptor = IntPtr.Zero;
            result.SecurityQualityOfService = IntPtr.Zero;
            return result;
        }

        /// <summary>
        /// Returns right names such as SeServiceLogonRight. Any exception is swallowed without
        /// logging and an empty set is returned.
        /// </summary>
        public static HashSet<string> GetRights(string accountName)
        {
            var result = new HashSet<string>();
            try
            {
                result = GetRightsInternal(accountName);
            }
            catch (Exception)
            {

            }
            return result;
        }

        /// <summary>
        /// Resolves the account to a SID in an HGlobal buffer, opens the policy, enumerates the
        /// rights, and parses the returned array of LSA strings. Any positive error code from these
        /// steps is turned into an exception after cleanup has run.
        /// </summary>
        private static HashSet<string> GetRightsInternal(string accountName)
        {
            var result = new HashSet<string>();

            string resultMessage = string.Empty;
            long winErrorCode;

            // Local variables
            IntPtr sid = IntPtr.Zero;
            // Starting sizes of zero make the first LookupAccountName call a size query.
            int sidSize = 0;
            var domainName = new StringBuilder();
            int nameSize = 0;

            // For use with LookupAccountName Win API
            int accountType = 0;

            // Get the number of bytes needed for the call
            LookupAccountName("", accountName, sid, ref sidSize, domainName, ref nameSize, ref accountType);

            // Allocate buffers
            domainName = new StringBuilder(nameSize);
            sid = Marshal.AllocHGlobal(sidSize);

            try
            {
                // Actual call to get the SID
                bool bLookupSucceeded = LookupAccountName(
                        string.Empty,                     /* system name */
                        accountName,                  /* account name */
                        sid,                          /* SID */
                        ref sidSize,                  /* bytes in sid */
                        domainName,                   /* domain */
                        ref nameSize,                 /* bytes in domain */
                        ref accountType);             /* account type */

                // On failure the error code and a message for this step are kept, and the throw
                // happens after the finally block has freed the SID.
                if (!bLookupSucceeded)
                {
                    winErrorCode = GetLastError();
                    resultMessage = "LookupAccountName(...) - Could not determine SID.  Win32 Error:  " + winErrorCode;
                }
                else
                {
                    // Pass SID to LSA function
                    IntPtr policyHandle = InitialiseLSAPolicy(out winErrorCode);
                    // Only a successfully opened handle is used for the enumeration.
                    if (winErrorCode != 0)
                    {
                        resultMessage = string.Format("OpenLsaPolicyHandle(...) - Error.  Win32:  {0}", winErrorCode);
                    }
                    else
                    {
                        int countOfRights;
                        IntPtr winPrivilegeStringMemory;
                        // Actual query takes place here
                        winErrorCode = LsaNtStatusToWinError(LsaEnumerateAccountRights(policyHandle, sid, out winPrivilegeStringMemory, out countOfRights));
                        // A nonzero code is kept so that the method throws once cleanup is done.
                        if (winErrorCode != 0)
                        {
                            resultMessage = string.Format("LsaEnumerateAccountRights(...) - Error.  Win32:  {0}", winErrorCode);
                        }

                        // Parse into strings
                        long rightsStartLocation = winPrivilegeStringMemory.ToInt64();
                        // Each right is one LSA_UNICODE_STRING, so the pointer advances by its
                        // marshaled size. That is 16 bytes on 64-bit (two UInt16 values, 4 bytes
                        // of padding and an 8-byte pointer), which puts the third entry at start +
                        // 32.
                        for (int i = 0; i < countOfRights; i++)
                        {
                            LSA_UNICODE_STRING currStr = (LSA_UNICODE_STRING)Marshal.PtrToStructure(new IntPtr(rightsStartLocation), typeof(LSA_UNICODE_STRING));
                            string currStrValue = Marshal.PtrToStringAuto(currStr.buffer);
                            result.Add(currStrValue);
                            rightsStartLocation += Marshal.SizeOf(currStr);
                        }

                        LsaClose(policyHandle);
                    }
                }
            }
            finally
            {
                // The SID buffer is freed even if a native call or the parsing throws.
                Marshal.FreeHGlobal(sid);
            }

            // The exception carries the code and the message of the step that failed, and
            // GetRights catches it.
            if (winErrorCode > 0)
            {
                throw new ApplicationException(string.Format("Could not retrieve rights.  Error Code:  {0} :: Message:  {1}", winErrorCode, resultMessage));
            }

            return result;
        }

        /// <summary>
        /// A zeroed systemName targets the local computer. The handle is returned even when opening
        /// fails, so callers must check winErrorCode before using it.
        /// </summary>
        private static IntPtr InitialiseLSAPolicy(out long winErrorCode)
        {
            LSA_UNICODE_STRING systemName;
            systemName = new LSA_UNICODE_STRING();
            IntPtr policyHandle;
            LSA_OBJECT_ATTRIBUTES objectAttributes = CreateLSAObject();
            uint lsaStatus = LsaOpenPolicy(ref systemName, ref objectAttributes, ALL_POLICY_ACCESS_RIGHTS, out policyHandle);
            winErrorCode = LsaNtStatusToWinError(Convert.ToInt32(lsaStatus));
            return policyHandle;
        }
    }
}
