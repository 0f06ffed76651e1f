using System;
using System.Net;
using Sollenix.Commons.Lang;

namespace Sollenix.Commons.Network
{
    /// <summary>
    /// Helper class to work with IP addresses
    /// </summary>
    public class IpUtils
    {
        /// <summary>
        /// Calculates network address for the network with provided subnet mask and any address in this network
        /// </summary>
        public static IPAddress GetNetworkAddress(IPAddress address, IPAddress subnetMask)
        {
            // Both arguments must be of the same family: IPv4 gives 4 bytes, IPv6 gives 16.
            byte[] ipAdressBytes = address.GetAddressBytes();
            byte[] subnetMaskBytes = subnetMask.GetAddressBytes();

            if (ipAdressBytes.Length != subnetMaskBytes.Length)
                throw new ArgumentException("Lengths of IP address and subnet mask do not match.");

            var broadcastAddress = new byte[ipAdressBytes.Length];
            for (var i = 0; i < broadcastAddress.Length; i++)
            {
                broadcastAddress[i] = (byte)(ipAdressBytes[i] & subnetMaskBytes[i]);
            }
            return new IPAddress(broadcastAddress);
        }

        /// <summary>
        /// Tells if two addresses are in one subnet
        /// </summary>
        public static bool IsInSameSubnet(IPAddress address, IPAddress address2, IPAddress subnetMask)
        {
            // Any failure, such as a null argument or an IPv4 address with an IPv6 mask, is logged
            // as a warning and reported as false.
            try
            {
                IPAddress network1 = GetNetworkAddress(address, subnetMask);
                IPAddress network2 = GetNetworkAddress(address2, subnetMask);

                // IPAddress.Equals compares address values, not references.
                return network1.Equals(network2);
            }
            catch (Exception e)
            {
                Logger.Warn("Error checking if addresses in one subnet for {0}, {1}, {2}: {3}", address, address2, subnetMask, e);
            }

            return false;
        }
    }
}
