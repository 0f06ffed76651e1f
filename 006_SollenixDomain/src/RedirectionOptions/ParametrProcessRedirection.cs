/*
 * Names a process and lists its port ranges as repeated XML elements.
 */
namespace Sollenix.Domain.RedirectionOptions
{
	using System.Xml.Serialization;

    public class ParametrProcessRedirection {
		public string name_process;

		[XmlElement]
		public PortRange[] PortRange;
    }
}
