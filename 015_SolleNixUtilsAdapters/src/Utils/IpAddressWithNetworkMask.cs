using System;
using System.Net;
using System.Net.Sockets;

using SolleNix.Utils.Base.Logging;

namespace SolleNix.Utils.Base.Utils
{
    public sealed class IpAddressWithNetworkMask
    {
        private const int BYTE_SIZE = 8;

        /// <summary>
        /// Stores both values as given, without checking that the mask shares the address family or
        /// has contiguous bits, so callers that build instances directly decide the mask's form.
        /// </summary>
        public IpAddressWithNetworkMask(IPAddress address, IPAddress networkMask)
        {
            Address = address;
            NetworkMask = networkMask;
        }

        /// <summary>
        /// Gets the Address
        /// </summary>
        /// <summary>
        /// A single host: the mask has every bit of the address family set.
        /// </summary>
        public IpAddressWithNetworkMask(IPAddress address)
            : this(address, new IPAddress(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Repeat((byte)0xFF, address.GetAddressBytes().Length))))
        {
        }

        public IPAddress Address { get; }

        /// <summary>
        /// Gets the IPAddress
        /// </summary>
        public IPAddress NetworkMask { get; }

        public static bool TryParse(string? addressString, string? maskString, out IpAddressWithNetworkMask? ipAddressWithNetworkMask)
        {
            ipAddressWithNetworkMask = null;

            if (!IPAddress.TryParse(addressString, out var address))
            {
                Logger.Verbose("Can't parse the ip address {0}", addressString);
                return false;
            }

            if (!IPAddress.TryParse(maskString, out var networkMask))
            {
                Logger.Verbose("Can't parse the network mask {0}", maskString);
                return false;
            }

            ipAddressWithNetworkMask = new IpAddressWithNetworkMask(address, networkMask);

            return true;
        }

        public static bool TryParse(string? cidr, out IpAddressWithNetworkMask? ipAddressWithNetworkMask)
        {
            ipAddressWithNetworkMask = null;

            string[]? addressAndPrefixLengthValues = cidr?.Split('/');
            if (addressAndPrefixLengthValues is not { Length: 2 })
            {
                Logger.Verbose("Can't parse the invalid CIDR notation : {0}", cidr);
                return false;
            }

            var addressString = addressAndPrefixLengthValues[0];
            var prefixLengthString = addressAndPrefixLengthValues[1];

            if (!IPAddress.TryParse(addressString, out var address))
            {
                Logger.Verbose("Can't parse the ip address: {0}", addressString);
                return false;
            }

            if (!TryGetAddressMaskFromPrefixLength(prefixLengthString, address, out var networkMask))
            {
                Logger.Verbose("Can't parse the network mask from invalid CIDR notation : {0}", cidr);
                return false;
            }

            // The helper returns true only after it assigns the mask, so the value is non-null
            // here.
            ipAddressWithNetworkMask = new IpAddressWithNetworkMask(address, networkMask!);

            return true;
        }

        private static bool TryGetAddressMaskFromPrefixLength(string? prefixLengthString, IPAddress address, out IPAddress? networkMask)
        {
            networkMask = null;
            if (!int.TryParse(prefixLengthString, out var prefixLength))
            {
                Logger.Verbose("Can't parse network prefix length from: {0}", prefixLengthString);
                return false;
            }

            if (!TryGetIpAddressBytesLength(address, out var ipAddressBytesLength))
            {
                Logger.Verbose("Can't parse address mask. Wrong ip address family: {0}", address.AddressFamily);
                return false;
            }

            // Allowed range is 1 to 32 for IPv4 and 1 to 128 for IPv6; a prefix of zero or a
            // negative one is refused.
            if (prefixLength > ipAddressBytesLength * BYTE_SIZE || prefixLength <= 0)
            {
                Logger.Verbose("Can't parse the network mask. Prefix length {0} is invalid for address {1}", prefixLength, address);
                return false;
            }

            var maskBytes = GetMaskBytes(ipAddressBytesLength, prefixLength);
            networkMask = new IPAddress(maskBytes);

            return true;
        }

        /// <summary>
        /// Gets mask bytes from prefix length
        /// </summary>
        /// <param name="ipAddressBytesLength">IPv4 - 4 bytes, IPv6 - 16</param>
        /// <returns>Netmask bytes</returns>
        private static byte[] GetMaskBytes(int ipAddressBytesLength, int prefixLength)
        {
            var maskBytes = new byte[ipAddressBytesLength];

            // fills ones at the beginning
            // prefixLength / byte size = how many bytes will be filled with ones
            var onesCount = prefixLength / BYTE_SIZE;

            var i = 0;
            for (; i < onesCount; i++)
            {
                maskBytes[i] = 255; // 255 = 0xff = 11111111
            }

            // prefixLength % byte size = how many bits in the "middle" byte will filled with ones
            var remainder = prefixLength % BYTE_SIZE;
            if (remainder != 0)
            {
                // With remainder 4: 1 << 4 is 16, minus 1 is 0x0F, and its complement cast to byte
                // is 0xF0 (240), which sets the top four bits. Index i cannot overrun here,
                // because a nonzero remainder means the prefix is below the full bit length.
                var remainderBits = (byte) ~((1 << (BYTE_SIZE - remainder)) - 1);
                maskBytes[i] = remainderBits;
            }

            return maskBytes;
        }

        private static bool TryGetIpAddressBytesLength(IPAddress address, out int ipAddressBytesLength)
        {
            ipAddressBytesLength = 0;
            // Only IPv4 and IPv6 addresses have a known byte length; any other family makes CIDR
            // parsing fail.
            switch (address.AddressFamily)
            {
                case AddressFamily.InterNetwork:
                    ipAddressBytesLength = 4; // IPv4
                    break;
                case AddressFamily.InterNetworkV6:
                    ipAddressBytesLength = 16; // IPv6
                    break;
                default:
                    return false;
            }

            return true;
        }

        public override string ToString()
        {
            return $"{nameof(Address)}: {Address}, {nameof(NetworkMask)}: {NetworkMask}";
        }

        private bool Equals(IpAddressWithNetworkMask other)
        {
            return Equals(Address, other.Address) && Equals(NetworkMask, other.NetworkMask);
        }

        public override bool Equals(object? obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requires the exact same runtime type before the typed comparison.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((IpAddressWithNetworkMask) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplying by 397 before the XOR keeps swapped address and mask values from
                // producing the same hash, and unchecked lets the product wrap on overflow instead
                // of throwing.
                return ((Address != null ? Address.GetHashCode() : 0) * 397) ^ (NetworkMask != null ? NetworkMask.GetHashCode() : 0);
            }
        }
    }
}
