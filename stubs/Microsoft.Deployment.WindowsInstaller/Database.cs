// Stand-in for WiX DTF's Microsoft.Deployment.WindowsInstaller.Database and SummaryInfo (the
// package is not served): opens an installer database read-only through the Windows Installer
// engine (msi.dll) and reads its summary information. Where msi.dll is absent (not Windows) the
// constructor throws DllNotFoundException, as opening any database there must fail.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Microsoft.Deployment.WindowsInstaller
{
    public class Database : IDisposable
    {
        private const int ERROR_SUCCESS = 0;
        private const int ERROR_MORE_DATA = 234;
        private static readonly IntPtr MSIDBOPEN_READONLY = IntPtr.Zero;

        private IntPtr m_Handle;
        private SummaryInfo m_SummaryInfo;

        public Database(string filePath)
        {
            var result = MsiOpenDatabase(filePath, MSIDBOPEN_READONLY, out m_Handle);
            if (result != ERROR_SUCCESS)
            {
                throw new InstallerException($"Cannot open the installer database {filePath}: error {result}");
            }
        }

        public SummaryInfo SummaryInfo
        {
            get
            {
                if (m_SummaryInfo == null)
                {
                    var result = MsiGetSummaryInformation(m_Handle, null, 0, out var summaryHandle);
                    if (result != ERROR_SUCCESS)
                    {
                        throw new InstallerException($"Cannot read the summary information: error {result}");
                    }

                    m_SummaryInfo = new SummaryInfo(summaryHandle);
                }

                return m_SummaryInfo;
            }
        }

        public void Dispose()
        {
            m_SummaryInfo?.Close();
            if (m_Handle != IntPtr.Zero)
            {
                MsiCloseHandle(m_Handle);
                m_Handle = IntPtr.Zero;
            }
        }

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        private static extern int MsiOpenDatabase(string databasePath, IntPtr persist, out IntPtr handle);

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        private static extern int MsiGetSummaryInformation(IntPtr database, string databasePath, int updateCount, out IntPtr summaryInfo);

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        internal static extern int MsiSummaryInfoGetProperty(IntPtr summaryInfo, int property, out int dataType, out int intValue, IntPtr fileTime, StringBuilder value, ref int valueLength);

        [DllImport("msi.dll")]
        internal static extern int MsiCloseHandle(IntPtr handle);

        internal static string GetStringProperty(IntPtr summaryInfo, int property)
        {
            var length = 256;
            var value = new StringBuilder(length);
            var result = MsiSummaryInfoGetProperty(summaryInfo, property, out _, out _, IntPtr.Zero, value, ref length);
            if (result == ERROR_MORE_DATA)
            {
                value = new StringBuilder(++length);
                result = MsiSummaryInfoGetProperty(summaryInfo, property, out _, out _, IntPtr.Zero, value, ref length);
            }

            if (result != ERROR_SUCCESS)
            {
                throw new InstallerException($"Cannot read summary property {property}: error {result}");
            }

            return value.ToString();
        }
    }

    /// <summary>
    /// Not disposable in this stub, so its handle is closed only through Database.Dispose, unlike
    /// DTF, whose SummaryInfo is an installer handle that callers can dispose themselves.
    /// </summary>
    public class SummaryInfo
    {
        private const int PID_AUTHOR = 4;
        private IntPtr m_Handle;

        internal SummaryInfo(IntPtr handle)
        {
            m_Handle = handle;
        }

        /// <summary>
        /// Only readable in this stub, unlike DTF, whose SummaryInfo.Author can also be set.
        /// </summary>
        public string Author => Database.GetStringProperty(m_Handle, PID_AUTHOR);

        internal void Close()
        {
            if (m_Handle != IntPtr.Zero)
            {
                Database.MsiCloseHandle(m_Handle);
                m_Handle = IntPtr.Zero;
            }
        }
    }

    public class InstallerException : Exception
    {
        public InstallerException(string message) : base(message)
        {
        }
    }
}
