/*
 * Grants the local Administrators group full control of a named Windows object by reading its
 * current DACL with GetNamedSecurityInfo, merging one explicit-access entry into it with
 * SetEntriesInAcl, and writing the merged list back with SetNamedSecurityInfo. A nonzero status
 * from any of the three calls is thrown as a Win32Exception. The private structs mirror the native
 * TRUSTEE and EXPLICIT_ACCESS layouts so the entry can be passed by reference.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace Sollenix.Shared
{
    public static class RegistryTools
    {
        /// <summary>
        /// Selects only the DACL; the owner, group and SACL arguments are passed as IntPtr.Zero to
        /// match.
        /// </summary>
        private const int DACL_SECURITY_INFORMATION = 0x4;
        private const uint GENERIC_ALL = 0x10000000;
        private const int GRANT_ACCESS = 1;
        /// <summary>
        /// The object-inherit (1) and container-inherit (2) flags combined, so child objects such
        /// as subkeys inherit the new entry.
        /// </summary>
        private const uint SUB_CONTAINERS_AND_OBJECTS_INHERIT = 0x3;
        private const int TRUSTEE_IS_SID = 0;
        private const int TRUSTEE_IS_WELL_KNOWN_GROUP = 5;

        /// <summary>
        /// Passed to the native calls as an int, so the member order sets the values:
        /// SE_REGISTRY_KEY is 4.
        /// </summary>
        public enum SE_OBJECT_TYPE
        {
            SE_UNKNOWN_OBJECT_TYPE = 0,
            SE_FILE_OBJECT,
            SE_SERVICE,
            SE_PRINTER,
            SE_REGISTRY_KEY
        }

        /// <summary>
        /// Adds an inheritable full-control entry for the local Administrators group to the DACL
        /// of the named object (for a registry key, a name such as "MACHINE\Software\...").
        /// </summary>
        public static void GrantAdministratorsAccess(string objectName, SE_OBJECT_TYPE objectType)
        {
            // oldDacl points into the securityDescriptor buffer, so that buffer is freed only
            // after SetEntriesInAcl has read the old list.
            var result = GetNamedSecurityInfo(objectName, objectType, DACL_SECURITY_INFORMATION,
                IntPtr.Zero, IntPtr.Zero, out var oldDacl, IntPtr.Zero, out var securityDescriptor);
            if (result != 0)
            {
                throw new Win32Exception(result);
            }

            var administrators = new SecurityIdentifier(WellKnownSidType.BuiltinAdministratorsSid, null);
            var sid = new byte[administrators.BinaryLength];
            administrators.GetBinaryForm(sid, 0);
            // Pinned so the address stored in ptstrName stays valid while SetEntriesInAcl reads
            // the SID.
            var sidHandle = GCHandle.Alloc(sid, GCHandleType.Pinned);
            // Starts at zero so that freeing it in the finally block does nothing if
            // SetEntriesInAcl fails before allocating a list.
            var newDacl = IntPtr.Zero;
            try
            {
                var access = new EXPLICIT_ACCESS
                {
                    grfAccessPermissions = GENERIC_ALL,
                    grfAccessMode = GRANT_ACCESS,
                    grfInheritance = SUB_CONTAINERS_AND_OBJECTS_INHERIT,
                    Trustee = new TRUSTEE
                    {
                        TrusteeForm = TRUSTEE_IS_SID,
                        TrusteeType = TRUSTEE_IS_WELL_KNOWN_GROUP,
                        ptstrName = sidHandle.AddrOfPinnedObject()
                    }
                };

                // Builds a new ACL holding the old entries plus this one; the object keeps its old
                // DACL until SetNamedSecurityInfo writes the new one.
                result = SetEntriesInAcl(1, ref access, oldDacl, out newDacl);
                if (result != 0)
                {
                    throw new Win32Exception(result);
                }

                result = SetNamedSecurityInfo(objectName, objectType, DACL_SECURITY_INFORMATION,
                    IntPtr.Zero, IntPtr.Zero, newDacl, IntPtr.Zero);
                if (result != 0)
                {
                    throw new Win32Exception(result);
                }
            }
            finally
            {
                sidHandle.Free();
                // The new list and the security descriptor are both allocated by the system and
                // are released with LocalFree.
                LocalFree(newDacl);
                LocalFree(securityDescriptor);
            }
        }

        /// <summary>
        /// The field order must match the native struct, because Windows reads the fields by
        /// position.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct TRUSTEE
        {
            public IntPtr pMultipleTrustee;
            public int MultipleTrusteeOperation;
            public int TrusteeForm;
            public int TrusteeType;
            /// <summary>
            /// Because TrusteeForm is TRUSTEE_IS_SID, this field carries a pointer to the binary
            /// SID rather than a name.
            /// </summary>
            public IntPtr ptstrName;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct EXPLICIT_ACCESS
        {
            public uint grfAccessPermissions;
            public int grfAccessMode;
            public uint grfInheritance;
            public TRUSTEE Trustee;
        }

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetNamedSecurityInfo(string objectName, SE_OBJECT_TYPE objectType, int securityInfo,
            IntPtr owner, IntPtr group, out IntPtr dacl, IntPtr sacl, out IntPtr securityDescriptor);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int SetNamedSecurityInfo(string objectName, SE_OBJECT_TYPE objectType, int securityInfo,
            IntPtr owner, IntPtr group, IntPtr dacl, IntPtr sacl);

        [DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        private static extern int SetEntriesInAcl(int count, ref EXPLICIT_ACCESS entries, IntPtr oldAcl, out IntPtr newAcl);

        [DllImport("kernel32.dll")]
        private static extern IntPtr LocalFree(IntPtr memory);
    }
}
