namespace SolleNix.Utils.Windows
{
    using Microsoft.Win32;

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Threading;

    /// Monitors changes in a regsitry key for any changes like add, delete,
    /// value change, etc.
    /// Note: This class fires events for any change that happens (even changes
    /// performed by instances of this class)
    public class RegistryMonitor : IDisposable
    {
        #region Private fields

        /// <summary>
        /// The unchecked cast makes each value a negative int. IntPtr(int) sign-extends it, so in a
        /// 64-bit process the handle still equals the predefined root key value the registry API
        /// expects.
        /// </summary>
        private static readonly IntPtr HkeyClassesRoot = new IntPtr(unchecked((int)0x80000000));
        private static readonly IntPtr HkeyCurrentUser = new IntPtr(unchecked((int)0x80000001));
        private static readonly IntPtr HkeyLocalMachine = new IntPtr(unchecked((int)0x80000002));
        private static readonly IntPtr HkeyUsers = new IntPtr(unchecked((int)0x80000003));
        private static readonly IntPtr HkeyPerformanceData = new IntPtr(unchecked((int)0x80000004));
        private static readonly IntPtr HkeyCurrentConfig = new IntPtr(unchecked((int)0x80000005));
        private static readonly IntPtr HkeyDynData = new IntPtr(unchecked((int)0x80000006));

        /// <summary>
        /// Maps each RegistryHive member to its predefined root handle; all seven enum members have
        /// an entry.
        /// </summary>
        private static readonly Dictionary<RegistryHive, IntPtr> DHivePtr = new Dictionary<RegistryHive, IntPtr>
        {
            {RegistryHive.ClassesRoot, HkeyClassesRoot},
            {RegistryHive.CurrentUser, HkeyCurrentUser},
            {RegistryHive.LocalMachine, HkeyLocalMachine},
            {RegistryHive.Users, HkeyUsers},
            {RegistryHive.PerformanceData, HkeyPerformanceData},
            {RegistryHive.CurrentConfig, HkeyCurrentConfig},
            {RegistryHive.DynData, HkeyDynData}
        };

        /// <summary>
        /// Uses the default string comparer, so lookups are case-sensitive. Only HKCR, HKCU and
        /// HKLM have short forms.
        /// </summary>
        private static readonly Dictionary<string, IntPtr> DKeyPtr = new Dictionary<string, IntPtr>
        {
            {"HKEY_CLASSES_ROOT", HkeyClassesRoot}, {"HKCR", HkeyClassesRoot}, {"HKEY_CURRENT_USER", HkeyCurrentUser}, {"HKCU", HkeyCurrentUser},
            {"HKEY_LOCAL_MACHINE", HkeyLocalMachine}, {"HKLM", HkeyLocalMachine}, {"HKEY_USERS", HkeyUsers},
            {"HKEY_PERFORMANCE_DATA", HkeyPerformanceData}, {"HKEY_CURRENT_CONFIG", HkeyCurrentConfig}, {"HKEY_DYN_DATA", HkeyDynData}
        };

        private IntPtr _registryHive;
        private string _registrySubName;
        private readonly object _threadLock;
        private Thread _thread;
        private bool _disposed;
        private ManualResetEvent _eventTerminate;
        /// <summary>
        /// By default this reports subkeys being added or deleted and values being changed, but not
        /// attribute or security changes.
        /// </summary>
        private RegChangeNotifyFilter _regFilter = RegChangeNotifyFilter.REG_NOTIFY_CHANGE_NAME | RegChangeNotifyFilter.REG_NOTIFY_CHANGE_LAST_SET;
        private EventHandler _onRegChanged;
        private ErrorEventHandler _onError;

        #endregion

        #region Pinvoke methods

        /// Returns a IntPtr handle from the "hive" and subkey
        /// @param hive Must be a string beginning with "HKEY_..." such as HKEY_LOCAL_MACHINE
        /// @param subKey String representing the subkey (can be null)
        /// @return Returns a handle representing the opend key
        [DllImport("advapi32.dll", EntryPoint = "RegOpenKeyEx", SetLastError = true)]
        private static extern int RegOpenKeyEx(IntPtr hKey, string subKey, uint options, int sam, out IntPtr phkResult);

        /// Indicates changes made to the specified registry key or subkeys should
        /// be reported.
        /// @param hKey A handle to a currently open key or any of the following predefined reserved handle values:
        /// @param watchSubTree If this parameter is TRUE, the function reports changes in the specified key and its subkeys. If the parameter is FALSE, the function reports changes only in the specified key
        /// @param notifyFilter Filter for notifications to report about changes
        /// @param hEvent Handle for event
        /// @param asynchronous Indicates if the function returns immediately (if TRUE, you need to use WaitForSingleObject or WaitForMultipleObjects synchronization functions to be informed about the changes)
        /// @return If the function succeeds, the return value is ERROR_SUCCESS, if fails an error code will be returned
        [DllImport("advapi32.dll", EntryPoint = "RegNotifyChangeKeyValue", SetLastError = true)]
        private static extern int RegNotifyChangeKeyValue(IntPtr hKey, bool watchSubTree, RegChangeNotifyFilter notifyFilter, IntPtr hEvent, bool asynchronous);

        /// Closes a handle
        /// @param hObject Int pointer to the object handle to close
        /// @return Returns 0 if successful
        [DllImport("advapi32.dll", EntryPoint = "RegCloseKey", SetLastError = true)]
        private static extern int RegCloseKey(IntPtr hObject);

        #endregion

        #region Public fields

        /// Event to trigger if something has changed, registers
        public event EventHandler RegChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)] add {}
            [MethodImpl(MethodImplOptions.NoInlining)] remove {}
        }

        /// Event triggerd if the thread monitoring the registry crashes
        public event ErrorEventHandler Error
        {
            [MethodImpl(MethodImplOptions.NoInlining)] add {}
            [MethodImpl(MethodImplOptions.NoInlining)] remove {}
        }

        #endregion

        #region Events

        // ReSharper disable once VirtualMemberNeverOverridden.Global
        /// Called on RegChanged, raises the RegChanged event if needed
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void OnRegChanged()
        {
        }

        // ReSharper disable once VirtualMemberNeverOverridden.Global
        /// Called on error, raises the Error event if needed
        /// Note: Accessing a registry key that doesn't exist will cause this!
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void OnError(Exception e)
        {
        }

        #endregion

        #region Constructors

        /// Constructs a new instance of RegistryMonitor class
        /// @param registryKey Needs to be a string beginning with "HKEY_..." such as HKEY_LOCAL_MACHINE
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RegistryMonitor(RegistryKey registryKey)
        {
        }

        /// Constructs a new instance of RegistryMonitor class
        /// @param name Needs to be a string beginning with "HKEY_..." such as HKEY_LOCAL_MACHINE
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RegistryMonitor(string name)
        {
        }

        /// Initializes a new instance of the RegistryMonitor class for the given registry hive and subkey
        /// @param registryHive The hive of the key to monitor
        /// @param subKey Subkey to monitor. NOTE: This needs to be null, or a valid subkey, if null is specified the instance will monitor the hive alone. If it isn't null or isn't valid a Win32 exception will be raised at some point.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RegistryMonitor(RegistryHive registryHive, string subKey)
        {
        }

        /// Disposes this instance of the RegistryMonitor class
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
        }

        #endregion

        #region Properties

        /// Filter of the changes to be reported
        public RegChangeNotifyFilter RegChangeNotifyFilter
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return _regFilter; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The new value is only stored; this setter does nothing else.
                _regFilter = value;
            }
        }

        /// Sets the hive and subkey being monitored
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetHive(RegistryHive registryHive, string subKey)
        {
        }

        /// Sets the key being monitored from its full name
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetName(string value)
        {
        }

        /// Set to true if the thread monitoring the registry key is running
        public bool IsMonitoring
        {
            // Reports monitoring while a thread object is held, without checking whether that
            // thread is still alive.
            [MethodImpl(MethodImplOptions.NoInlining)] get { return _thread != null; }
        }

        #endregion

        #region Access functions

        /// Start monitoring the registry key
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Start()
        {
        }

        /// Stops monitoring the registry
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Stop()
        {
        }

        /// Body of the thread monitoring the registry key
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void MonitorThread()
        {
        }

        /// Fires RegChanged event safely from monitoring thread
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FireRegChanged()
        {
        }
        #endregion
    }
}
