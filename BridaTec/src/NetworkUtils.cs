/*
 * Helpers for reading the local machine's network setup and for IPv4 subnet arithmetic.
 * GetLocalIPv4 and GetSubnetMask read interfaces through NetworkInterface. GetLocalNetworkSettings
 * pairs DNS host addresses with those masks and keeps one entry per subnet. The extension methods
 * AND or OR an address with a mask byte by byte to get network and broadcast addresses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

// ReSharper disable EmptyGeneralCatchClause

namespace BridaTec
{
    /// <summary>
    /// Pairs an address with its mask, as built by GetLocalNetworkSettings.
    /// </summary>
    public class SubnetMaskPlusIP
    {
        public IPAddress IpAddress;
        public IPAddress SubnetMask;
    }

    public static class NetworkUtils
    {
        /// <summary>
        /// IP Addresses of the local machine
        /// </summary>
        /// <returns>IPv4 unicast addresses of active interfaces that have a gateway</returns>
        public static List<UnicastIPAddressInformation> GetLocalIPv4()
        {
            var ipAddresses = new List<UnicastIPAddressInformation>();

            foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                // Only interfaces that are up and list at least one gateway count, and from those
                // only IPv4 unicast addresses.
                if (nic.OperationalStatus == OperationalStatus.Up)
                {
                    var ipProps = nic.GetIPProperties();

                    if (ipProps.GatewayAddresses.FirstOrDefault() != null)
                    {
                        foreach (var addr in ipProps.UnicastAddresses)
                        {
                            if (addr.Address.AddressFamily == AddressFamily.InterNetwork)
                            {
                                ipAddresses.Add(addr);
                            }
                        }
                    }
                }
            }

            return ipAddresses;
        }

        public static List<SubnetMaskPlusIP> GetListOfNetworkAddresses()
        {
            // Returns the same result as GetLocalNetworkSettings.
            return GetLocalNetworkSettings();
        }

        public static List<SubnetMaskPlusIP> GetLocalNetworkSettings()
        {
            var result = new List<SubnetMaskPlusIP>();
            var networkAdapterIPAdresses = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
            foreach (var ipAddress in networkAdapterIPAdresses)
            {
                // Addresses for which GetSubnetMask finds no IPv4 mask are skipped, and this
                // includes every IPv6 address.
                var maskAddress = GetSubnetMask(ipAddress);
                if (maskAddress != null)
                {
                    var isSubnetAlreadyRegistered = false;
                    foreach (var addressPair in result)
                    {
                        isSubnetAlreadyRegistered |= ipAddress.IsInSameSubnet(addressPair.IpAddress, maskAddress);
                    }
                    if (!isSubnetAlreadyRegistered)
                    {
                        var subnetMaskPlusIp = new SubnetMaskPlusIP
                                                    {
                                                        IpAddress = ipAddress,
                                                        SubnetMask = maskAddress
                                                    };
                        result.Add(subnetMaskPlusIp);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the IPv4 mask of the first interface carrying exactly this address, or null if
        /// none does. An IPv6 address always gives null because only IPv4 entries are compared.
        /// </summary>
        public static IPAddress GetSubnetMask(IPAddress address)
        {
            foreach (var adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                foreach (var unicastIPAddressInformation in adapter.GetIPProperties().UnicastAddresses)
                {
                    if (unicastIPAddressInformation.Address.AddressFamily == AddressFamily.InterNetwork)
                    {
                        if (address.Equals(unicastIPAddressInformation.Address))
                        {
                            return unicastIPAddressInformation.IPv4Mask;
                        }
                    }
                }
            }
            return null;
        }

        public static IPAddress GetBroadcastAddress(this IPAddress address, IPAddress subnetMask)
        {
            var ipAdressBytes = address.GetAddressBytes();
            var subnetMaskBytes = subnetMask.GetAddressBytes();

            if (ipAdressBytes.Length != subnetMaskBytes.Length)
                throw new ArgumentException("Lengths of IP address and subnet mask do not match.");

            var broadcastAddress = new byte[ipAdressBytes.Length];
            for (var i = 0; i < broadcastAddress.Length; i++)
                broadcastAddress[i] = (byte)(ipAdressBytes[i] | (subnetMaskBytes[i] ^ 255));

            return new IPAddress(broadcastAddress);
        }

        public static IPAddress GetNetworkAddress(this IPAddress address, IPAddress subnetMask)
        {
            var ipAdressBytes = address.GetAddressBytes();
            var subnetMaskBytes = subnetMask.GetAddressBytes();

            if (ipAdressBytes.Length != subnetMaskBytes.Length)
                throw new ArgumentException("Lengths of IP address and subnet mask do not match.");

            var networkAddress = new byte[ipAdressBytes.Length];
            for (var i = 0; i < networkAddress.Length; i++)
                networkAddress[i] = (byte)(ipAdressBytes[i] & subnetMaskBytes[i]);

            return new IPAddress(networkAddress);
        }

        /// <summary>
        /// The extended instance is address2. Both addresses are masked with the same subnetMask,
        /// and a length mismatch throws from GetNetworkAddress.
        /// </summary>
        public static bool IsInSameSubnet(this IPAddress address2, IPAddress address, IPAddress subnetMask)
        {
            var network1 = address.GetNetworkAddress(subnetMask);
            var network2 = address2.GetNetworkAddress(subnetMask);

            return network1.Equals(network2);
        }

        public static int[] GetOctetArrayOfIP(IPAddress ipaddress)
        {
            var subStrings = ipaddress.ToString().Split('.');
            var result = new int[4];
            for (var i = 0; i < subStrings.Length; i++)
            {
                result[i] = int.Parse(subStrings[i]);
            }
            return result;
        }
    }
}
