/*
 * Resolves host names to IP addresses through the .NET resolver. Results go into a shared static
 * cache, and each lookup runs under a reader-writer lock obtained for the requested string.
 * ResolveHost, Resolve and the quiet variants all route into ResolveHostManaged, and the quiet
 * ones turn any failure into a logged null. It also declares entry points into the Windows dnsapi
 * library, which FlushDnsCache uses to empty the system resolver cache, together with struct
 * layouts for native DNS records. The static constructor builds the cache, the type map and the
 * locker before any member runs.
 */
namespace Sollenix.Commons.Network
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    using SolleNix.Utils.Base.Logging;
    using SolleNix.Utils.Collections;
    using SolleNix.Utils.Network;
    using SolleNix.Utils.Threading;

    /// <summary>
    ///     DNS utility methods
    /// </summary>
    public abstract partial class DnsUtils
    {
        #region Fields

        /// <summary>
        /// Addresses keyed by the exact host string passed in, shared by every caller in the
        /// process; created in the static constructor with the argument 500.
        /// </summary>
        private static readonly Cache<string, IPAddress[]> DnsCache;

        /// <summary>
        /// Maps each record data struct to the record type it is read from: Ipv4Data to A, TxtData
        /// to Txt and Ipv6Data to AAAA.
        /// </summary>
        private static readonly Dictionary<Type, DnsRecordType> DnsTypeByIPAddressType;

        /// <summary>
        /// Supplies ResolveHostManaged with a lock keyed by the host string it is asked to resolve.
        /// </summary>
        private static readonly NamedReaderWriterLocker RwNameLocker;

        #endregion

        #region Public methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IPAddress[] ResolveHostManaged(string hostNameOrAddress)
        {
            var rwLock = RwNameLocker.GetLock(hostNameOrAddress);
            // The upgradeable read lets the method check the cache and, on a miss, move up to a
            // write lock without letting go. Under reader-writer lock rules only one thread at a
            // time holds upgradeable mode. A second caller on the same lock therefore waits, then
            // normally finds the cached result instead of resolving again.
            rwLock.EnterUpgradeableReadLock();
            try
            {
                var addresses = DnsCache.TryGetValue(hostNameOrAddress);
                if (addresses == null)
                {
                    // A failure here, such as an unknown host or a network error, throws out of
                    // the method. The outer finally releases the upgradeable lock, and nothing is
                    // added to the cache.
                    addresses = Dns.GetHostAddresses(hostNameOrAddress);
                    // The write lock wraps only the add, while the upgradeable hold is kept. The
                    // inner finally must release it before the outer finally releases the
                    // upgradeable read.
                    rwLock.EnterWriteLock();
                    try
                    {
                        DnsCache.AddToCacheIfNeeded(hostNameOrAddress, addresses);
                    }
                    finally
                    {
                        rwLock.ExitWriteLock();
                    }
                }

                return addresses;
            }
            finally
            {
                rwLock.ExitUpgradeableReadLock();
            }
        }

        /// <summary>
        /// Same behaviour as ResolveHostManaged, including its locking, caching and exceptions.
        /// </summary>
        public static IPAddress[] ResolveHost(string host)
        {
            return ResolveHostManaged(host);
        }

        /// <summary>
        /// Same behaviour as ResolveHostManaged, including its locking, caching and exceptions.
        /// </summary>
        public static IPAddress[] Resolve(string host)
        {
            return ResolveHostManaged(host);
        }

        /// <summary>
        /// Resolves the host; null when it can't be resolved.
        /// </summary>
        public static IPAddress[] ResolveHostQuietly(string host)
        {
            // Any exception, including one from the resolver, is logged at verbose level with only
            // its message and then swallowed, so callers must test the result for null.
            try
            {
                return ResolveHostManaged(host);
            }
            catch (Exception ex)
            {
                Logger.Verbose("Cannot resolve {0}: {1}", host, ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Same as ResolveHostQuietly: null on any failure.
        /// </summary>
        public static IPAddress[] ResolveQuietly(string host)
        {
            return ResolveHostQuietly(host);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IPAddress[] ResolveHostNative(string domain)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetDnsTxtRecord(string domain)
        {
            return null;
        }

        /// <summary>
        /// Returns a query results
        /// recordListPtr - pointer to DNS record array, where results will be written
        /// https://msdn.microsoft.com/en-us/library/windows/desktop/ms682016.aspx
        /// </summary>
        /// <param name="domainName">Domain name to look for</param>
        /// <param name="queryType">Type of request we should send to DNS server</param>
        /// <param name="queryOptions">https://msdn.microsoft.com/en-us/library/windows/desktop/ms682006.aspx</param>
        /// <param name="recordListPtr">https://msdn.microsoft.com/en-us/library/windows/desktop/ms682016.aspx</param>
        /// <param name="servers">DNS server ip address</param>
        /// <returns>DNS status as defined in WinError.h</returns>
        [DllImport("dnsapi", EntryPoint = "DnsQuery_W", CharSet = CharSet.Unicode, SetLastError = true,
             ExactSpelling = true)]
        private static extern int DnsQuery(
            [MarshalAs(UnmanagedType.VBByRefStr)] 
            ref  string domainName,
            DnsRecordType queryType, 
            QueryOptions queryOptions, 
            int servers, 
            ref nint recordListPtr, 
            int unusedReserved);

        /// <summary>
        ///     Frees query results.
        /// </summary>
        /// <param name="recordList"></param>
        /// <param name="freeType">
        ///     Represents a free type. Defined as 0 in code - https://msdn.microsoft.com/en-us/library/windows/desktop/ms682009.aspx
        /// </param>
        [DllImport("dnsapi", EntryPoint = "DnsFlushResolverCache", SetLastError = true)]
        private static extern bool DnsFlushResolverCache();

        /// <summary>
        /// Empties the system DNS resolver cache, as "ipconfig /flushdns" does; a failure is only
        /// logged.
        /// </summary>
        public static void FlushDnsCache()
        {
            try
            {
                // SetLastError on the import lets Marshal.GetLastWin32Error read the native error
                // code right after a false return.
                if (!DnsFlushResolverCache())
                {
                    Logger.Warn("Cannot flush the DNS resolver cache, error {0}", Marshal.GetLastWin32Error());
                }
            }
            catch (Exception ex)
            {
                // Exceptions from the call itself, such as dnsapi or its entry point not being
                // found, are caught too and logged as a warning instead of propagating.
                Logger.QuietWarn(ex, "Cannot flush the DNS resolver cache");
            }
        }

        /// <summary>
        /// Releases a record list that DnsQuery wrote through recordListPtr; freeType selects how
        /// it is freed.
        /// </summary>
        [DllImport("dnsapi", EntryPoint = "DnsRecordListFree", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern void DnsRecordListFree(nint recordList, int freeType);

        #endregion

        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void FillResolvedIps(object unknownIpAddress, params IPAddress[] ipAddresses)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IPAddress ParseAa(Ipv4Data dnsRecordA)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IPAddress ParseAaaa(Ipv6Data dnsRecordAaaa)
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<T> ParseRecords<T>(object recordPointer) where T : struct
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsStatusValid(int status)
        {
            return true;
        }

        #endregion


        /// <summary>
        /// TXT record data: a count of strings followed by a pointer to an array of string
        /// pointers.
        /// </summary>
        private struct TxtData
        {
            internal uint StringCount;
            internal nint StringArray;
        }

        /// <summary>
        /// Four 32-bit words that together hold the 16 bytes of an IPv6 address.
        /// </summary>
        private struct Ipv6Data
        {
            internal uint Part1;
            internal uint Part2;
            internal uint Part3;
            internal uint Part4;
        }

        /// <summary>
        /// One 32-bit word holding an IPv4 address.
        /// </summary>
        private struct Ipv4Data
        {
            internal uint Address;
        }

        /// <summary>
        /// Explicit layout puts every view at offset 0, so the same bytes can be read as IPv4, IPv6
        /// or TXT data. Which view is meaningful depends on the record's RecordType, and the struct
        /// is as large as its largest view.
        /// </summary>
        [StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit)]
        private struct DnsRecordData
        {
            [FieldOffset(0)]
            internal Ipv4Data Ipv4;
            [FieldOffset(0)]
            internal Ipv6Data Ipv6;
            [FieldOffset(0)]
            internal TxtData Txt;
        }
        
        /// <summary>
        /// One native record with its fields in sequential order: a header, then the data union.
        /// NextRecord links to the following record in the list.
        /// </summary>
        private struct DnsRecord
        {
            internal nint NextRecord;
            internal string RecordName;
            internal short RecordType;
            internal short DataLength;
            internal int Flags;
            internal int Ttl;
            internal int Reserved;
            internal DnsRecordData Data;
        }

        /// <summary>
        /// Runs once before any static member is used, so the cache, the type map and the locker
        /// exist before ResolveHostManaged reads them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static DnsUtils()
        {
            DnsCache = new Cache<string, IPAddress[]>(500);
            DnsTypeByIPAddressType = new Dictionary<Type, DnsRecordType>
            {
                { typeof(Ipv4Data), DnsRecordType.A },
                { typeof(TxtData), DnsRecordType.Txt },
                { typeof(Ipv6Data), DnsRecordType.AAAA }
            };
            RwNameLocker = new NamedReaderWriterLocker();
        }
    }
}
