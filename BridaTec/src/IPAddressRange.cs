using System;
using System.Net;

// ReSharper disable EmptyGeneralCatchClause

namespace BridaTec
{
    /// <summary>
    /// Inclusive range. Both ends are of one address family, with Min at or below Max in byte
    /// order.
    /// </summary>
    public class IPAddressRange
    {
        /// <summary>
        /// The maximum IP address within the Address Range
        /// </summary>
        public IPAddress MaxAddress { get; private set; }

        /// <summary>
        /// The minimum IP address within the Address Range
        /// </summary>
        public IPAddress MinAddress { get; private set; }

        /// <summary>
        /// Creates an address range.
        /// </summary>
        /// <param name="min">The minimum IP address of the range (lowest in byte order)</param>
        /// <param name="max">The maximum IP address of the range (highest in byte order)</param>
        /// <exception cref="System.ArgumentException">Thrown when both IP addresses are not of the same family or when the minimum address is higher than the maximum address"</exception>
        public IPAddressRange(IPAddress min, IPAddress max)
        {
            if (min.AddressFamily != max.AddressFamily)
            {
                throw new ArgumentException("'min' and 'max' must be of the same address family");
            }

            // The family check comes first, so Compare always gets arrays of equal length here.
            if (Compare(min, max) > 0)
            {
                throw new ArgumentException("'min' must be lesser or equal to 'max'");
            }

            MinAddress = min;
            MaxAddress = max;
        }

        //
        // Compares to IPAddresses and indicates wether the first one is greater/equal/lesser than the second.
        //
        private static int Compare(IPAddress a, IPAddress b)
        {
            var bytesA = a.GetAddressBytes();
            var bytesB = b.GetAddressBytes();

            for (var i = 0; i < bytesA.Length; i++)
            {
                if (bytesA[i] > bytesB[i])
                {
                    return 1;
                }

                if (bytesA[i] < bytesB[i])
                {
                    return -1;
                }
            }

            return 0;
        }

        /// <summary>
        /// Both ends are inclusive. An address of another family gives false rather than throwing.
        /// </summary>
        public bool IsIn(IPAddress address)
        {
            if (address.AddressFamily != MinAddress.AddressFamily)
            {
                return false;
            }

            if (Compare(MinAddress, address) > 0)
            {
                return false;
            }

            return Compare(MaxAddress, address) >= 0;
        }

        public static IPAddressRange Parse(string range)
        {
            if (!range.Contains("-"))
            {
                // This is a network address!
                var network = IPNetworkAddress.Parse(range);
                return new IPAddressRange(network.MinAddress, network.MaxAddress);
            }

            // Exactly one '-' is allowed; "a-b-c" is rejected.
            var parts = range.Split('-');
            if (parts.Length != 2)
            {
                throw new ArgumentException("range");
            }

            var min = IPAddress.Parse(parts[0]);
            var max = IPAddress.Parse(parts[1]);

            // Ends of different families are left to the constructor's family check.
            if (min.AddressFamily == max.AddressFamily && Compare(min, max) > 0)
            {
                throw new ArgumentException("range");
            }

            return new IPAddressRange(min, max);
        }
    }
}
