/*
 * Reads, writes and deletes registry values under HKEY_LOCAL_MACHINE, given a key path.
 * GetRegistryKey is the one resolver every other method uses. It strips an optional
 * HKEY_LOCAL_MACHINE\ prefix, splits the path into a parent and a leaf, and tries the 32-bit
 * registry view before the 64-bit one. Each caller opens its key through it inside a using block,
 * so the key is disposed after use. A path found in neither view gives null, which the value
 * helpers treat as nothing to read or write.
 */
namespace SolleNix.Utils.Windows
{
    using System;
    using System.Linq;
    using System.Runtime.CompilerServices;

    using Microsoft.Win32;

    public class RegistryUtils
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsDriverRegistered(string driverName)
        {
            // The path has no hive prefix because GetRegistryKey looks up every path under
            // HKEY_LOCAL_MACHINE.
            return IsRegistryKeyExists(@"System\CurrentControlSet\Services\" + driverName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsRegistryKeyExists(string pattern)
        {
            using (var hklm = GetRegistryKey(pattern))
            {
                // The key is opened only to test whether it exists, and the using block disposes
                // it straight away.
                return hklm != null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static RegistryKey GetRegistryKey(string pattern, bool writable = false)
        {
            // Only this hive prefix is removed, so a path naming another hive is still looked up
            // under HKEY_LOCAL_MACHINE. Example: HKEY_LOCAL_MACHINE\Software\A\B becomes
            // Software\A\B, with name B and prefix Software\A.
            if (pattern.StartsWith(@"HKEY_LOCAL_MACHINE\", StringComparison.OrdinalIgnoreCase))
            {
                pattern = pattern.Substring(@"HKEY_LOCAL_MACHINE\".Length);
            }
            var parts = pattern.Split('\\');
            var name = parts.Last();
            var prefix = string.Join(@"\", parts.Take(parts.Length - 1));

            RegistryKey hklm = null;
            // The 32-bit view is searched first, so when a key exists in both views the 32-bit one
            // is returned.
            var tryBitness = new[] { RegistryView.Registry32, RegistryView.Registry64 };
            foreach (var bitness in tryBitness)
            {
                try
                {
                    if (hklm == null)
                    {
                        hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, bitness);
                    }

                    // Open 'prefix' key
                    using (var prefixKey = hklm.OpenSubKey(prefix, false))
                    {
                        if (prefixKey == null)
                        {
                            // continue still runs the finally block, so the base key is disposed
                            // and then reopened for the next view.
                            continue;
                        }

                        // Return 'name' if needed
                        var fullKey = prefixKey.OpenSubKey(name, writable);
                        if (fullKey == null)
                        {
                            continue;
                        }

                        // The caller owns the returned key and must dispose it; the base key is
                        // disposed by the finally block even on this return.
                        return fullKey;
                    }
                }
                finally
                {
                    if (hklm != null)
                    {
                        hklm.Dispose();
                        hklm = null;
                    }
                }
            }

            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T GetValue<T>(string keyName, string propertyName, T defaultValue)
        {
            using (var key = GetRegistryKey(keyName))
            {
                // A missing key or a missing value both fall back to defaultValue. The cast throws
                // InvalidCastException when the stored value's type isn't T, for example a DWORD
                // read as long.
                return (T)(key?.GetValue(propertyName, defaultValue) ?? defaultValue);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetValue<T>(string keyName, string propertyName, T propertyValue)
            where T : class
        {
            using (var key = GetRegistryKey(keyName, true))
            {
                key?.SetValue(propertyName, propertyValue);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetValueIfNeeded<T>(string keyName, string propertyName, T propertyValue)
            where T : class
        {
            using (var key = GetRegistryKey(keyName, true))
            {
                if (key == null)
                {
                    return;
                }

                // Writing only when the values differ leaves the key untouched if it already holds
                // the value; the comparison uses the stored object's Equals.
                var actualValue = key.GetValue(propertyName, null);
                if (actualValue == null || !actualValue.Equals(propertyValue))
                {
                    key.SetValue(propertyName, propertyValue);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DeleteValueIfNeeded(string keyName, string valueName)
        {
            using (var key = GetRegistryKey(keyName, true))
            {
                if (key == null)
                {
                    return;
                }

                var valueNames = key.GetValueNames();
                // Checking first keeps DeleteValue from throwing ArgumentException when the value
                // is absent; the match ignores case, as registry value names do.
                var contains = valueNames.Any(name => name.Equals(valueName, StringComparison.InvariantCultureIgnoreCase));
                if (contains)
                {
                    key.DeleteValue(valueName);
                }
            }
        }
    }
}
