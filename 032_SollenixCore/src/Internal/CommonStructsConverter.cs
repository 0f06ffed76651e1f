/*
 * Translates between managed configurations and native core structures. CoreConfiguration becomes
 * AGCoreConfig, with strings copied into unmanaged blocks that are recorded in the caller's queue.
 * AGDefaultFilteringSettings is read back into DefaultFilteringSettings, including a
 * zero-terminated array of define strings and a run of sockaddr_storage address records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using SolleNix.Utils.Interop;
using Sollenix.Core.AGApi;
using Sollenix.Core.Api.ProxyServer.Configs;

namespace Sollenix.Core.Internal
{
    /// <summary>
    /// Converts the managed core configurations to the native structures and back.
    /// </summary>
    internal static class CommonStructsConverter
    {
        /// <summary>
        /// Size of one sockaddr_storage record, used as the stride between records. Record i starts
        /// at data + i * 128; for example, record 2 starts at offset 256.
        /// </summary>
        private const int SockAddrStorageSize = 128;

        internal static AGCoreApi.AGCoreConfig CoreConfigurationToAgCoreConfig(CoreConfiguration configuration, Queue<IntPtr> allocated)
        {
            var config = new AGCoreApi.AGCoreConfig
            {
                appUpdateChannel = configuration.AppUpdateChannel,
                SafebrowsingV2Enabled = configuration.SafebrowsingV2Enabled,
                CrliteEnabled = configuration.CrliteEnabled
            };
            // Called after the initializer and by ref, so the string pointers are written into
            // config itself.
            MarshalUtils.AllStringsToPtrs(configuration, ref config, allocated);

            var overrides = configuration.DefaultOverrides;
            // When overrides is null, config.overrides keeps its default (zeroed) value.
            if (overrides != null)
            {
                var agOverrides = new AGCoreApi.AGCoreDefaultOverrides
                {
                    SafebrowsingCacheEntryTimeoutSeconds = overrides.SafebrowsingCacheEntryTimeoutSeconds,
                    SafebrowsingBackoffTimeoutSeconds = overrides.SafebrowsingBackoffTimeoutSeconds,
                    injectionsHostIps = overrides.InjectionsHostIps == null
                        ? new MarshalUtils.ag_buffer()
                        : MarshalUtils.StringToAgBuffer(string.Join(",", overrides.InjectionsHostIps), allocated)
                };
                MarshalUtils.AllStringsToPtrs(overrides, ref agOverrides, allocated);
                // Assigned only after agOverrides is fully filled, because the struct is copied
                // into config here.
                config.overrides = agOverrides;
            }

            return config;
        }

        internal static DefaultFilteringSettings AGDefaultFilteringSettingsToDefaultFilteringSettings(AGCApi.AGDefaultFilteringSettings settings)
        {
            var result = new DefaultFilteringSettings();
            // Plain fields are copied first and pointer fields are then read as strings. The
            // address list and the defines are handled on their own below.
            MarshalUtils.CopyFieldsToProperties(settings, result);
            MarshalUtils.AllPtrsToStrings(settings, result);
            result.HardcodedLocalApiIps = ToIPAddresses(settings.HardcodedLocalApiIps.data, settings.HardcodedLocalApiIps.size);

            var defines = new List<string>();
            // Walks a zero-terminated pointer array. For example, [p0, p1, 0] yields two strings.
            // A zero array pointer yields an empty list.
            for (var i = 0; settings.FilterPreprocessingDefines != IntPtr.Zero; i++)
            {
                var ptr = Marshal.ReadIntPtr(settings.FilterPreprocessingDefines, i * IntPtr.Size);
                if (ptr == IntPtr.Zero)
                {
                    break;
                }

                defines.Add(MarshalUtils.PtrToString(ptr));
            }

            result.FilterPreprocessingDefines = defines;
            return result;
        }

        /// <summary>
        /// Reads <paramref name="count"/> sockaddr_storage records (family, port, address).
        /// </summary>
        internal static List<IPAddress> ToIPAddresses(IntPtr data, uint count)
        {
            var result = new List<IPAddress>();
            for (var i = 0; data != IntPtr.Zero && i < count; i++)
            {
                var record = data + i * SockAddrStorageSize;
                // The address family is read from the first 16 bits of the record. Any family
                // other than InterNetworkV6 is read as IPv4.
                var family = (AddressFamily)Marshal.ReadInt16(record);
                var bytes = new byte[family == AddressFamily.InterNetworkV6 ? 16 : 4];
                // The address offsets follow the sockaddr layouts. In sockaddr_in the family and
                // port take 4 bytes, so the 4 address bytes start at offset 4. In sockaddr_in6 the
                // family, port and flow info take 8 bytes, so the 16 address bytes start at offset
                // 8.
                Marshal.Copy(record + (family == AddressFamily.InterNetworkV6 ? 8 : 4), bytes, 0, bytes.Length);
                result.Add(new IPAddress(bytes));
            }

            return result;
        }
    }
}
