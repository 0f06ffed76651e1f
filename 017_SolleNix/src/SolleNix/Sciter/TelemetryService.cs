/*
 * Forwards each telemetry event from the UI unchanged to the client telemetry service, which the
 * constructor resolves from the IoC container, and answers with the shared empty value.
 */
namespace SolleNix.Sciter
{
	public class TelemetryService : ITelemetryService
	{
		private void ResolveServices()
		{
			m_ClientTelemetryService = Sollenix.UI.ClientServiceLocator.IoC.Resolve<Sollenix.UI.Service.IClientTelemetryService>();
		}

		public SolleNix.Sciter.Types.EmptyValue RecordEvent(SolleNix.Sciter.Types.TelemetryEvent obj)
		{
			m_ClientTelemetryService.SendTelemetryEvent(obj);
			return SolleNix.Sciter.Types.EmptyValue.Instance;
		}

		public TelemetryService()
		{
			ResolveServices();
		}

		private Sollenix.UI.Service.IClientTelemetryService m_ClientTelemetryService;
	}
}
