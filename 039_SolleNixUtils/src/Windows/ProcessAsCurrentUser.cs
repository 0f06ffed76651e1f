/*
 * Starts a program under the user of the first active Windows session. When the service API is
 * present, the work is delegated to it. Otherwise the code enumerates sessions, takes the first
 * active one and queries its user token. It duplicates that token and passes the copy to
 * CreateProcessAsUserW, with the temp folder as working directory. GetSessions copies each native
 * session record before freeing the buffer returned by the enumeration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace SolleNix.Utils.Windows
{
    public abstract class ProcessAsCurrentUser
    {
        #region Methods

        #region Public

        /// <summary>
        /// Starts process as the user of the active session
        /// </summary>
        public static bool CreateProcessAsCurrentUser(string processExe, string argument)
        {
            // When the service API is present, the launch is delegated entirely and none of the
            // token code below runs.
            if (Global.WinAPIProps.ServiceApiIsPresent)
                return Sollenix.Utils.WindowsServiceHelpers.Api.WindowsServicesUtils.CreateProcessAsCurrentUser(processExe, argument);

            // GetCurrentSession returns IntPtr.Zero when no user token could be obtained.
            var userToken = GetCurrentSession();
            var dupedToken = IntPtr.Zero;

            // CreateProcessAsUserW receives this duplicate, not the token that was queried.
            DuplicateTokenEx(
                hExistingToken: userToken,
                dwDesiredAccess: 0x10000000,
                lpTokenAttributes: IntPtr.Zero,
                ImpersonationLevel: 2,
                TokenType: 1,
                phNewToken: out dupedToken
            );

            // GetTempPath returns the temp folder of the account running this code, not that of
            // the session user.
            var path = System.IO.Path.GetTempPath();

            var startupInfo = new StartupInfo();
            // Win32 reads Cb to learn the structure's size; every other field stays zero or null,
            // so the defaults apply.
            startupInfo.Cb = Marshal.SizeOf(typeof(StartupInfo));

            // processExe is passed as the application name and argument as the whole command line.
            // The PROCESS_INFORMATION output is discarded, so the caller only learns whether the
            // launch succeeded.
            var creationResult = CreateProcessAsUserW(
                hToken: dupedToken,
                lpApplicationName: $"{processExe}",
                lpCommandLine: $"{argument}",
                lpProcessAttributes: IntPtr.Zero,
                lpThreadAttributes: IntPtr.Zero,
                bInheritHandles: false,
                dwCreationFlags: 0,
                lpEnvironment: IntPtr.Zero,
                lpCurrentDirectory: path,
                lpStartupInfo: ref startupInfo,
                lpProcessInformation: out _
            );

            return creationResult;
        }

        #endregion

        #region Private

        #region Token & Session

        private static IntPtr GetCurrentSession()
        {
            // FirstOrDefault yields 0 when no session is Active, so session 0 is queried in that
            // case.
            var sessionId = GetSessions()
                .Where(x => x.State == ConnectionState.Active)
                .Select(x => x.SessionID)
                .FirstOrDefault();

            // A non-zero return means the token was obtained, and its handle goes to the caller.
            if (WTSQueryUserToken(Convert.ToUInt32(sessionId), out var userToken) != 0)
                return userToken;

            return IntPtr.Zero;
        }

        private static List<WTS_SESSION_INFO> GetSessions()
        {
            IntPtr server = IntPtr.Zero;
            List<WTS_SESSION_INFO> sessions = new List<WTS_SESSION_INFO>();

            IntPtr ppSessionInfo = IntPtr.Zero;
            int count = 0;
            // A server handle of zero selects the local server. ppSessionInfo receives one native
            // buffer holding count consecutive records.
            int retval = WTSEnumerateSessions(server, 0, 1, ref ppSessionInfo, ref count);
            int dataSize = Marshal.SizeOf(typeof(WTS_SESSION_INFO));
            var current = ppSessionInfo;

            if (retval != 0)
            {
                // Records are read at steps of dataSize from the start of the buffer; with count 3
                // they sit at offsets 0, dataSize and 2*dataSize. PtrToStructure copies each one,
                // name string included, into a managed struct, so the buffer can be freed after
                // the loop.
                for (int i = 0; i < count; i++)
                {
                    WTS_SESSION_INFO si = (WTS_SESSION_INFO)Marshal.PtrToStructure((System.IntPtr)current, typeof(WTS_SESSION_INFO));
                    current += dataSize;
                    sessions.Add(si);
                }

                // The buffer is freed only when enumeration succeeded; on failure an empty list is
                // returned.
                WTSFreeMemory(ppSessionInfo);
            }

            return sessions;
        }

        /// <summary>
        /// Field order and types follow the native session record so PtrToStructure can read it.
        /// GetCurrentSession filters on State.
        /// </summary>
        public struct WTS_SESSION_INFO
        {
            public int SessionID;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string WinStationName;
            public ConnectionState State;
        }

        [DllImport("wtsapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern int WTSEnumerateSessions(
            IntPtr hServer,
            [MarshalAs(UnmanagedType.U4)] Int32 Reserved,
            [MarshalAs(UnmanagedType.U4)] Int32 Version,
            ref IntPtr ppSessionInfo,
            ref Int32 pCount);

        [DllImport("wtsapi32.dll", SetLastError = true)]
        private static extern int WTSQueryUserToken(uint sessionId, out IntPtr Token);

        [DllImport("wtsapi32.dll")]
        private static extern void WTSFreeMemory(IntPtr pMemory);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool DuplicateTokenEx(
            IntPtr hExistingToken,
            uint dwDesiredAccess,
            IntPtr lpTokenAttributes,
            Int32 ImpersonationLevel,
            Int32 TokenType,
            out IntPtr phNewToken);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool CreateProcessAsUserW(
            IntPtr hToken,
            string lpApplicationName,
            string lpCommandLine,
            IntPtr lpProcessAttributes,
            IntPtr lpThreadAttributes,

            // ReSharper disable once InconsistentNaming
            bool bInheritHandles,
            uint dwCreationFlags,
            IntPtr lpEnvironment,
            string lpCurrentDirectory,
            ref StartupInfo lpStartupInfo,
            out PROCESS_INFORMATION lpProcessInformation);

        #endregion

        #region Structs

        /// <summary>
        /// CreateProcessAsUserW fills this struct; only its layout matters here, since the result
        /// is discarded.
        /// </summary>
        internal struct PROCESS_INFORMATION
        {
            public IntPtr hProcess;
            public IntPtr hThread;
            public int dwProcessId;
            public int dwThreadId;
        }

        /// <summary>
        /// Sequential layout with Unicode strings, matching the wide-character CreateProcessAsUserW
        /// call that receives it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct StartupInfo
        {
            public Int32 Cb;
            public string Reserved;
            public string Desktop;
            public string Title;
            public Int32 X;
            public Int32 Y;
            public Int32 XSize;
            public Int32 YSize;
            public Int32 XCountChars;
            public Int32 YCountChars;
            public Int32 FillAttribute;
            public Int32 StartupFlags;
            public Int16 ShowWindow;
            public Int16 Reserved2Size;
            public IntPtr StdInput;
            public IntPtr StdOutput;
            public IntPtr StdError;
            public IntPtr StdErrorHandle;
        }

        [StructLayout(LayoutKind.Sequential)]
        private class UserTokenInfo
        {
            public Int32 Size;
            public IntPtr SecurityDescriptor;
            public Int32 Flags;
        }

        #endregion

        #endregion

        #endregion
    }
}
