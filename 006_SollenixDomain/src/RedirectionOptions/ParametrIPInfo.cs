/*
 * Wraps an array of address entries serialized as repeated XML elements.
 */
namespace Sollenix.Domain.RedirectionOptions
{
	using System.Xml.Serialization;

	public class ParametrIPInfo {
		[XmlElement]
		public ParametrIP[] ParametrIP { get; set; }
	}
}
