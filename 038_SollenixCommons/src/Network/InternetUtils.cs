/*
 * Wraps SolleNix.Utils.Network.InternetUtils with an initialization gate and a cached list of
 * network interfaces. The list is filled on first read, and after StartCheckingNetworkChanges
 * subscribes, it is refilled on every NetworkChange address event. FullCheckInternetAvailability
 * returns false until SetInit receives the expected hash. After that it requires both the
 * library's extended reachability check and CheckIpStack, which compares the addresses two
 * resolvers return for one host.
 */
namespace Sollenix.Commons.Network
{
    using System;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;

    using Sollenix.Commons.Application;

    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Base.Utils;
    using SolleNix.Utils.Common;
    using SolleNix.Utils.Network;

    using StringUtils = SolleNix.Utils.Common.StringUtils;

    public static class InternetUtils
    {
        /// <summary>
        /// MD5 hash, from EncodingUtils, of ProductVersion joined with the suffix from hb.ie.GK().
        /// It is computed once when the type initializes, so ProductVersion's config lookup runs at
        /// that moment.
        /// </summary>
        private static readonly string Init = EncodingUtils.GetMd5Hash(ApplicationUtils.ProductVersion + hb.ie.GK());

        private static readonly object SyncRoot = new object();

        /// <summary>
        /// Only SetInit sets this to true, and nothing sets it back to false.
        /// </summary>
        private static bool inited;

        private static NetworkInterface[] allInterfaces = null;

        public static void StartCheckingNetworkChanges()
        {
            // Adding the handler twice makes each event refresh the list twice, so start and stop
            // calls should be paired.
            NetworkChange.NetworkAddressChanged += OnNetworkChange;
        }

        public static void StopCheckingNetworkChanges()
        {
            NetworkChange.NetworkAddressChanged -= OnNetworkChange;
        }

        /// <summary>
        /// Both the event handler and the first read of NetworkInterfaces refresh the list through
        /// this method.
        /// </summary>
        private static void OnNetworkChange()
        {
            NetworkInterfaces = SolleNix.Utils.Network.InternetUtils.GetAllNetworkInterfacesQuietly(-1);
        }

        public static NetworkInterface[] NetworkInterfaces
        {
            get
            {
                // The setter takes SyncRoot again from inside this lock. C# locks are reentrant on
                // the same thread, so the nested call does not block.
                lock (SyncRoot)
                {
                    // A null array means the list was never loaded, or the last refresh stored
                    // null. Either way it is fetched again.
                    if (allInterfaces == null)
                    {
                        OnNetworkChange();
                    }

                    return allInterfaces;
                }
            }

            private set
            {
                // Uses the same lock as the getter, so a refresh from the event handler never
                // interleaves with a reader.
                lock (SyncRoot)
                {
                    allInterfaces = value;
                }
            }
        }

        private static void OnNetworkChange(object sender, EventArgs e)
        {
            Logger.Verbose(hb.ie.Gh());
            OnNetworkChange();
        }

        public static void SetInit(string initValue)
        {
            // A mismatch only logs and returns. It does not clear a gate that an earlier call
            // already opened.
            if (!StringUtils.Equals(Init, initValue))
            {
                Logger.Verbose(hb.ie.GI());
                return;
            }

            inited = true;
        }

        /// <summary>
        /// Checks the internet availability.
        /// </summary>
        /// <param name="ignoreInit">Skip the initialization check.</param>
        /// <returns>True if internet is available</returns>
        public static bool FullCheckInternetAvailability(bool ignoreInit = false)
        {
            // The gate is skipped only when the caller passes ignoreInit as true.
            if (!inited && !ignoreInit)
            {
                Logger.Verbose(hb.ie.Gi());
                return false;
            }

            // The && short-circuits, so CheckIpStack runs only after the extended check succeeds.
            return SolleNix.Utils.Network.InternetUtils.CheckInternetAvailabilityExt() && CheckIpStack();
        }

        /// <summary>
        /// The plain reachability check of SolleNix.Utils.Network.InternetUtils, without the DNS
        /// comparison of FullCheckInternetAvailability.
        /// </summary>
        public static bool CheckInternetAvailability(bool ignoreInit = false)
        {
            // Passes ignoreInit straight to the library. This class's own inited gate is not
            // consulted here.
            return SolleNix.Utils.Network.InternetUtils.CheckInternetAvailability(ignoreInit);
        }

        /// <summary>
        /// The host's first address, or null when it can't be resolved.
        /// </summary>
        public static IPAddress ResolveQuietly(string host)
        {
            IPAddress[] addresses = SolleNix.Utils.Network.InternetUtils.ResolveQuietly(host);
            // Returns null for both a null result and an empty array, otherwise the first address
            // as ordered by the library.
            return addresses != null && addresses.Length > 0 ? addresses[0] : null;
        }

        public static bool IsPrivateRangeIpAddress(IPAddress ipAddress)
        {
            return SolleNix.Utils.Network.InternetUtils.IsPrivateRangeIpAddress(ipAddress);
        }

        private static bool CheckIpStack()
        {
            // The host from hb.ie.cR() is resolved through the library first. If that fails, the
            // check fails.
            IPAddress[] resolvedAddresses = SolleNix.Utils.Network.InternetUtils.ResolveQuietly(hb.ie.cR());
            if (resolvedAddresses == null)
            {
                Logger.Verbose(hb.ie.GJ());
                return false;
            }

            // If the native lookup returns null, there is nothing to compare against, so the check
            // passes.
            IPAddress[] realAddresses = DnsUtils.ResolveHostNative(hb.ie.cR());
            if (realAddresses == null)
            {
                return true;
            }

            // The two address lists are compared separately for each address family.
            bool ipV4Valid = SolleNix.Utils.Network.InternetUtils.IsIpAddressesArraysEquals(resolvedAddresses, realAddresses, AddressFamily.InterNetwork);
            bool IPV6Valid = SolleNix.Utils.Network.InternetUtils.IsIpAddressesArraysEquals(resolvedAddresses, realAddresses, AddressFamily.InterNetworkV6);

            if (!ipV4Valid || !IPV6Valid)
            {
                Logger.Verbose(hb.ie.Gj(), ipV4Valid, IPV6Valid);
            }

            // Passes if either family matches. For example, matching IPv4 with differing IPv6 logs
            // the mismatch and still returns true, and it fails only when both families differ.
            return ipV4Valid || IPV6Valid;
        }
    }
}
