using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Deployment.WindowsInstaller;

namespace SolleNix.Utils.CustomActions
{
    /// <summary>
    /// Native system-handle enumeration and handle duplication (ntdll, kernel32).
    /// </summary>
    public static class Win32API
    {
        public const int SYSTEM_HANDLE_INFORMATION_CLASS = 16;
        public const uint STATUS_INFO_LENGTH_MISMATCH = 0xC0000004;
        public const int PROCESS_DUP_HANDLE = 0x0040;
        public const int DUPLICATE_SAME_ACCESS = 0x2;
        public const int DUPLICATE_CLOSE_SOURCE = 0x1;
        public const int FILE_TYPE_DISK = 0x1;

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct SystemHandleInformation
        {
            public int ProcessID;
            public byte ObjectTypeNumber;
            public byte Flags;
            public ushort Handle;
            public IntPtr ObjectPointer;
            public int GrantedAccess;
        }

        [DllImport("ntdll.dll")]
        public static extern uint NtQuerySystemInformation(int systemInformationClass, IntPtr systemInformation, int systemInformationLength, out int returnLength);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern IntPtr OpenProcess(int desiredAccess, bool inheritHandle, int processId);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool DuplicateHandle(IntPtr sourceProcess, IntPtr sourceHandle, IntPtr targetProcess, out IntPtr targetHandle, int desiredAccess, bool inheritHandle, int options);

        [DllImport("kernel32.dll")]
        public static extern IntPtr GetCurrentProcess();

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool CloseHandle(IntPtr handle);

        [DllImport("kernel32.dll")]
        public static extern int GetFileType(IntPtr handle);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern int GetFinalPathNameByHandle(IntPtr file, StringBuilder path, int length, int flags);
    }

    /// <summary>
    /// Finds the handles other processes hold on a file, and closes them in their owner.
    /// </summary>
    public static class Win32Processes
    {
        public static List<Win32API.SystemHandleInformation> GetLockHandler(string filePath, Session session, List<Process> processes)
        {
            var ids = new HashSet<int>(processes.Select(p => p.Id));
            string fullPath = Path.GetFullPath(filePath);
            return GetSystemHandles().Where(h => ids.Contains(h.ProcessID) && string.Equals(GetFilePath(h), fullPath, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        public static bool CloseHandleEx(int processId, IntPtr handle)
        {
            IntPtr process = Win32API.OpenProcess(Win32API.PROCESS_DUP_HANDLE, false, processId);
            if (process == IntPtr.Zero)
            {
                return false;
            }

            try
            {
                bool closed = Win32API.DuplicateHandle(process, handle, Win32API.GetCurrentProcess(), out IntPtr copy, 0, false, Win32API.DUPLICATE_CLOSE_SOURCE);
                Win32API.CloseHandle(copy);
                return closed;
            }
            finally
            {
                Win32API.CloseHandle(process);
            }
        }

        private static List<Win32API.SystemHandleInformation> GetSystemHandles()
        {
            int length = 0x10000;
            IntPtr buffer = Marshal.AllocHGlobal(length);
            try
            {
                while (Win32API.NtQuerySystemInformation(Win32API.SYSTEM_HANDLE_INFORMATION_CLASS, buffer, length, out int needed) == Win32API.STATUS_INFO_LENGTH_MISMATCH)
                {
                    length = Math.Max(length * 2, needed);
                    buffer = Marshal.ReAllocHGlobal(buffer, (IntPtr)length);
                }

                long count = IntPtr.Size == 8 ? Marshal.ReadInt64(buffer) : Marshal.ReadInt32(buffer);
                int size = Marshal.SizeOf(typeof(Win32API.SystemHandleInformation));
                var handles = new List<Win32API.SystemHandleInformation>();
                for (long i = 0; i < count; i++)
                {
                    handles.Add(Marshal.PtrToStructure<Win32API.SystemHandleInformation>(new IntPtr(buffer.ToInt64() + IntPtr.Size + i * size)));
                }

                return handles;
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        /// <summary>
        /// The file path of a disk-file handle of another process, or null.
        /// </summary>
        private static string GetFilePath(Win32API.SystemHandleInformation info)
        {
            IntPtr process = Win32API.OpenProcess(Win32API.PROCESS_DUP_HANDLE, false, info.ProcessID);
            if (process == IntPtr.Zero)
            {
                return null;
            }

            try
            {
                if (!Win32API.DuplicateHandle(process, new IntPtr(info.Handle), Win32API.GetCurrentProcess(), out IntPtr copy, 0, false, Win32API.DUPLICATE_SAME_ACCESS))
                {
                    return null;
                }

                try
                {
                    var path = new StringBuilder(1024);
                    if (Win32API.GetFileType(copy) != Win32API.FILE_TYPE_DISK || Win32API.GetFinalPathNameByHandle(copy, path, path.Capacity, 0) == 0)
                    {
                        return null;
                    }

                    return path.ToString().Replace(@"\\?\", string.Empty);
                }
                finally
                {
                    Win32API.CloseHandle(copy);
                }
            }
            finally
            {
                Win32API.CloseHandle(process);
            }
        }
    }
}
