using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;

// ReSharper disable PossibleNullReferenceException

namespace BridaTec
{
    public class IPNetworkAddress
    {
        /// <summary>
        /// The address used within the network
        /// </summary>
        public IPAddress Address { get; private set; }

        /// <summary>
        /// The broadcast (highest) address within the network
        /// </summary>
        public IPAddress Broadcast
        {
            get
            {
                if (Mask.Equals(IPAddress.Broadcast))
                {
                    return Address;
                }

                var bytes = Network.GetAddressBytes();
                var maskbytes = Mask.GetAddressBytes();

                for (var i = 0; i < maskbytes.Length; i++)
                {
                    bytes[i] = (byte)(bytes[i] | (maskbytes[i] ^ 255));
                }

                return new IPAddress(bytes);
            }
        }

        /// <summary>
        /// The network mask of the network
        /// </summary>
        public IPAddress Mask { get; private set; }

        /// <summary>
        /// The highest IP address avaiable within the network
        /// </summary>
        public IPAddress MaxAddress
        {
            get
            {
                // A full mask (/32 on IPv4, /128 on IPv6) holds the address alone.
                if (Mask.GetAddressBytes().All(b => b == 255))
                {
                    return Address;
                }

                // A mask ending in 254 (a /31 on IPv4, a /127 on IPv6) holds two addresses, and
                // both are returned as usable.
                if (Mask.GetAddressBytes().Last() == 254)
                {
                    return Broadcast;
                }

                var broadcastBytes = Broadcast.GetAddressBytes();
                // Drops the broadcast address by lowering only the last byte, e.g. .255 to .254.
                broadcastBytes[broadcastBytes.Length - 1] -= 1;
                return new IPAddress(broadcastBytes);
            }
        }

        /// <summary>
        /// The lowest IP address available within the network
        /// </summary>
        public IPAddress MinAddress
        {
            get
            {
                if (Mask.GetAddressBytes().All(b => b == 255))
                {
                    return Address;
                }

                if (Mask.GetAddressBytes().Last() == 254)
                {
                    return Network;
                }

                var networkbytes = Network.GetAddressBytes();
                // Skips the network address by raising only the last byte, e.g. .0 to .1.
                networkbytes[networkbytes.Length - 1] += 1;
                return new IPAddress(networkbytes);
            }
        }

        /// <summary>
        /// The network address the network address denotes
        /// </summary> 
        public IPAddress Network
        {
            get
            {
                if (Mask.Equals(IPAddress.Broadcast))
                {
                    return Address;
                }

                var addBytes = Address.GetAddressBytes();
                var maskBytes = Mask.GetAddressBytes();

                for (var i = 0; i < addBytes.Length; i++)
                {
                    addBytes[i] = (byte)(addBytes[i] & maskBytes[i]);
                }

                return new IPAddress(addBytes);
            }
        }

        /// <summary>
        /// Creates an IPNetwork Address
        /// </summary>
        /// <param name="address">An IP Address that belongs to the network address</param>
        /// <param name="mask">The remaining bits of this network address (network mask)</param>
        public IPNetworkAddress(IPAddress address, IPAddress mask)
        {
            Address = address;
            Mask = mask;
        }

        /// <summary>
        /// Both addresses are masked with this network's mask.
        /// </summary>
        public bool IsSameNetwork(IPAddress ipAddress)
        {
            var network2 = new IPNetworkAddress(ipAddress, Mask);
            return Network.Equals(network2.Network);
        }

        /// <summary>
        /// Parses a network address from a string.
        /// </summary>
        /// <param name="ipString">The network address in string form. Accepts the following formats: 192.168.1.0, 192.168.1.0/24, 192.168.1.0/255.255.255.0, 192.168.1.* </param>
        /// <exception cref="System.ArgumentException">Thrown when the IP part of the </exception>
        /// <returns>An IPNetworkAddress of the network specified in the string address.</returns>
        public static IPNetworkAddress Parse(string ipString)
        {
            IPAddress ipaddress;
            IPAddress networkmask;

            var parts = ipString.Split('/');
            if (parts.Length == 1 && parts[0].Contains("*"))
            {
                //it'd a wildcard, convert to netmask/bitcount format
                var maskParts = new List<byte>();
                var addrParts = new List<byte>();
                foreach (var part in ipString.Split('.'))
                {
                    if (part == "*")
                    {
                        maskParts.Add(0);
                        addrParts.Add(0);
                    }
                    else
                    {
                        maskParts.Add(255);
                        addrParts.Add(byte.Parse(part));
                    }
                }

                ipaddress = new IPAddress(addrParts.ToArray());
                networkmask = new IPAddress(maskParts.ToArray());
            }
            else
            {
                if (parts.Length > 2)
                {
                    throw new ArgumentException("ipString");
                }

                ipaddress = IPAddress.Parse(parts[0]);

                if (parts.Length == 1)
                {
                    if (ipaddress.AddressFamily != AddressFamily.InterNetwork &&
                        ipaddress.AddressFamily != AddressFamily.InterNetworkV6)
                    {
                        throw new ArgumentException("ipString");
                    }

                    // No mask part means a single address.
                    networkmask = IPAddress.Broadcast;
                }
                else
                {
                    // A second part that is not an integer is read as a dotted mask; "24" is read
                    // as a bit count.
                    if (!int.TryParse(parts[1], out var maskbitcount))
                    {
                        networkmask = IPAddress.Parse(parts[1]);
                    }
                    else
                    {
                        var ipaddrlen = ipaddress.GetAddressBytes().Length;
                        // At most 32 bits for IPv4 and 128 for IPv6.
                        if (maskbitcount > ipaddrlen*8)
                        {
                            throw new ArgumentException("ipString");
                        }

                        var mask = new List<byte>();
                        // Example /20 on IPv4: two 255 bytes, then 255 << 4 = 4080, truncated to
                        // 240. Ceiling(20/8) = 3, so one trailing 0 follows, giving 255.255.240.0.
                        for (var i = maskbitcount/8; i > 0; i--)
                        {
                            mask.Add(255);
                        }

                        if (maskbitcount%8 > 0)
                        {
                            var j = (byte)(255 << (8 - (maskbitcount%8)));
                            mask.Add(j);
                        }

                        // Pads with zero bytes so the mask has the same length as the address.
                        for (var i = (int)Math.Ceiling(maskbitcount/8d); i < ipaddrlen; i++)
                        {
                            mask.Add(0);
                        }

                        networkmask = new IPAddress(mask.ToArray());
                    }
                }
            }

            return new IPNetworkAddress(ipaddress, networkmask);
        }

        public IPAddressRange ToAddressRange()
        {
            return new IPAddressRange(MinAddress, MaxAddress);
        }
    }
}
