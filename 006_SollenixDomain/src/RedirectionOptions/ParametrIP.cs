/*
 * A single address and mask pair, both kept as plain strings.
 */
namespace Sollenix.Domain.RedirectionOptions
{
	using System.Xml.Serialization;

	public class ParametrIP {
		public string ip;
		public string mask;
    }
}
