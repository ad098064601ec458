/*
 * Tests the IPNetworkAddress, IPAddressRange and NetworkUtils helpers on fixed IPv4 and IPv6
 * examples and on this machine's own interfaces. A network can be given as a prefix length, a
 * dotted mask or a trailing star, and it yields the network, the broadcast and the usable host
 * range. Ranges include both ends and refuse reversed or mixed-family ends, and the subnet helpers
 * refuse IPv6 input.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using BridaTec;
using Xunit;

namespace Libraries.Tests
{
    public class NetworkTests
    {
        private static IPAddress IP(string parAddress)
        {
            return IPAddress.Parse(parAddress);
        }

        [Theory]
        [InlineData("192.168.1.77/24")]
        [InlineData("192.168.1.77/255.255.255.0")]
        [InlineData("192.168.1.*")]
        public void NetworkAddressGivesNetworkBroadcastAndUsableRange(string parNetwork)
        {
            var network = IPNetworkAddress.Parse(parNetwork);

            Assert.Equal(IP("192.168.1.0"), network.Network);
            Assert.Equal(IP("192.168.1.255"), network.Broadcast);
            Assert.Equal(IP("192.168.1.1"), network.MinAddress);
            Assert.Equal(IP("192.168.1.254"), network.MaxAddress);
            Assert.True(network.IsSameNetwork(IP("192.168.1.200")));
            Assert.False(network.IsSameNetwork(IP("192.168.2.1")));
            var range = network.ToAddressRange();
            Assert.Equal(IP("192.168.1.1"), range.MinAddress);
            Assert.Equal(IP("192.168.1.254"), range.MaxAddress);
        }

        [Fact]
        public void NetworkAddressEdgeMasks()
        {
            // With no mask given, the address alone is the usable range.
            var single = IPNetworkAddress.Parse("10.0.0.5");
            Assert.Equal(IP("10.0.0.5"), single.MinAddress);
            Assert.Equal(IP("10.0.0.5"), single.MaxAddress);

            // With 31 bits the range is .4 to .5, with neither address excluded. Likewise /127 and
            // /128 below keep both addresses or the single one.
            var pair = IPNetworkAddress.Parse("10.0.0.5/31");
            Assert.Equal(IP("10.0.0.4"), pair.MinAddress);
            Assert.Equal(IP("10.0.0.5"), pair.MaxAddress);

            // 20 mask bits give 255.255.240.0. 37 & 240 = 32, so the network's third octet is 32
            // and the broadcast's is 32 + 15 = 47.
            var wide = IPNetworkAddress.Parse("172.16.37.9/20");
            Assert.Equal(IP("255.255.240.0"), wide.Mask);
            Assert.Equal(IP("172.16.47.255"), wide.Broadcast);

            var v6 = IPNetworkAddress.Parse("2001:db8::1/64");
            Assert.Equal(IP("2001:db8::"), v6.Network);
            var v6Single = IPNetworkAddress.Parse("2001:db8::1/128").ToAddressRange();
            Assert.Equal(IP("2001:db8::1"), v6Single.MinAddress);
            Assert.Equal(IP("2001:db8::1"), v6Single.MaxAddress);
            var v6Pair = IPNetworkAddress.Parse("2001:db8::1/127").ToAddressRange();
            Assert.Equal(IP("2001:db8::"), v6Pair.MinAddress);
            Assert.Equal(IP("2001:db8::1"), v6Pair.MaxAddress);

            // 33 bits exceeds the IPv4 maximum of 32 and a second slash is not a valid form, both
            // ArgumentException; text that is not an address gives FormatException.
            Assert.Throws<ArgumentException>(() => IPNetworkAddress.Parse("10.0.0.0/33"));
            Assert.Throws<ArgumentException>(() => IPNetworkAddress.Parse("10.0.0.0/8/8"));
            Assert.Throws<FormatException>(() => IPNetworkAddress.Parse("not an address"));
        }

        [Fact]
        public void AddressRangeHoldsItsEndsAndNothingOutside()
        {
            var range = IPAddressRange.Parse("10.0.0.10-10.0.0.20");

            Assert.True(range.IsIn(IP("10.0.0.10")));
            Assert.True(range.IsIn(IP("10.0.0.20")));
            Assert.False(range.IsIn(IP("10.0.0.21")));
            Assert.False(range.IsIn(IP("10.0.0.9")));
            // An IPv6 address is never inside an IPv4 range.
            Assert.False(range.IsIn(IP("::1")));
            Assert.True(IPAddressRange.Parse("10.0.0.0/24").IsIn(IP("10.0.0.254")));
            // A range parsed from a /24 covers only the usable hosts, so .254 is inside and the
            // broadcast .255 is not.
            Assert.False(IPAddressRange.Parse("10.0.0.0/24").IsIn(IP("10.0.0.255")));
        }

        [Fact]
        public void AddressRangeRejectsBadRanges()
        {
            Assert.Throws<ArgumentException>(() => IPAddressRange.Parse("10.0.0.20-10.0.0.10"));
            Assert.Throws<ArgumentException>(() => IPAddressRange.Parse("10.0.0.1-10.0.0.2-10.0.0.3"));
            // The constructor refuses ends of different address families, or a start above the
            // end, just as Parse does.
            Assert.Throws<ArgumentException>(() => new IPAddressRange(IP("10.0.0.1"), IP("::1")));
            Assert.Throws<ArgumentException>(() => new IPAddressRange(IP("10.0.0.2"), IP("10.0.0.1")));
        }

        [Fact]
        public void SubnetMaths()
        {
            var mask = IP("255.255.255.0");

            Assert.Equal(IP("192.168.5.255"), IP("192.168.5.17").GetBroadcastAddress(mask));
            Assert.Equal(IP("192.168.5.0"), IP("192.168.5.17").GetNetworkAddress(mask));
            Assert.True(IP("192.168.5.17").IsInSameSubnet(IP("192.168.5.200"), mask));
            Assert.False(IP("192.168.5.17").IsInSameSubnet(IP("192.168.6.17"), mask));
            Assert.Equal(new[] { 192, 168, 5, 17 }, NetworkUtils.GetOctetArrayOfIP(IP("192.168.5.17")));
            Assert.Throws<ArgumentException>(() => IP("::1").GetNetworkAddress(mask));
            Assert.Throws<ArgumentException>(() => IP("::1").GetBroadcastAddress(mask));
            // GetOctetArrayOfIP handles IPv4 only; an IPv6 address throws FormatException.
            Assert.Throws<FormatException>(() => NetworkUtils.GetOctetArrayOfIP(IP("2001:db8::1")));
        }

        [Fact]
        public void LocalNetworkSettingsComeFromThisMachinesInterfaces()
        {
            Assert.Equal(IP("255.0.0.0"), NetworkUtils.GetSubnetMask(IPAddress.Loopback));
            Assert.Null(NetworkUtils.GetSubnetMask(IPAddress.IPv6Loopback));
            Assert.All(NetworkUtils.GetLocalIPv4(), a => Assert.Equal(AddressFamily.InterNetwork, a.Address.AddressFamily));

            var networks = NetworkUtils.GetListOfNetworkAddresses();
            Assert.All(networks, n => Assert.Equal(n.SubnetMask, NetworkUtils.GetSubnetMask(n.IpAddress)));
            // No two listed networks share a network address, so the list holds one entry per
            // subnet.
            Assert.Equal(networks.Count, networks.Select(n => n.IpAddress.GetNetworkAddress(n.SubnetMask)).Distinct().Count());
        }
    }
}
