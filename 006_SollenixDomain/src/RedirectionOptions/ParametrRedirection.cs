/*
 * Top-level redirection settings that nest per-process port ranges and two optional address lists,
 * shaped for XmlSerializer with repeated elements. ToString flattens the nested values into one
 * readable line.
 */
namespace Sollenix.Domain.RedirectionOptions
{
	using System.Text;
	using System.Xml.Serialization;

	public class ParametrRedirection {
		public ushort IsSendMarkerOnConnect;
		public ushort Port;

		[XmlElement]
		public ParametrProcessRedirection[] ParametrProcessRedirection;
      
		[XmlElement]
		public ParametrIPInfo ip_restricted;
		[XmlElement]
		public ParametrIPInfo ip_permitted;
		
		public override string ToString()
		{
			var sb = new StringBuilder();

			// ToString expects the process array and each PortRange array to be set; only the
			// address lists below are skipped when null or empty.
			foreach (var par in this.ParametrProcessRedirection)
			{
				sb.AppendFormat("Redirect for process {0} ports: ", par.name_process);

				foreach (var range in par.PortRange)
				{
					// Example: min 80, max 90, proxy 8080 appends "80-90 on port 8080,", and the
					// next process's text follows directly.
					sb.AppendFormat("{0}-{1} on port {2},", range.min_port, range.max_port, range.port_proxy);
				}
			}

			if (ip_restricted != null && ip_restricted.ParametrIP != null && ip_restricted.ParametrIP.Length > 0)
			{
				sb.AppendFormat("Restrictions: ");
				foreach (var ip in ip_restricted.ParametrIP)
				{
					sb.AppendFormat("IP: {0}, Mask: {1}", ip.ip, ip.mask);
				}
			}
			if (ip_permitted != null && ip_permitted.ParametrIP != null && ip_permitted.ParametrIP.Length > 0)
			{
				sb.AppendFormat("Permittions: ");
				foreach (var ip in ip_permitted.ParametrIP)
				{
					sb.AppendFormat("IP: {0}, Mask: {1}", ip.ip, ip.mask);
				}
			}
			
			return sb.ToString();
		}
	}
}
