/*
 * A port interval plus a proxy port, all unsigned 16-bit values.
 */
namespace Sollenix.Domain.RedirectionOptions
{
	using System.Xml.Serialization;

	public class PortRange {
        public ushort min_port;
        public ushort max_port;
        public ushort port_proxy;
    }
}
