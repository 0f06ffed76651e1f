/*
 * Passes support actions from the Sciter UI layer to the client support service, which the
 * constructor resolves from the IoC container. Feedback is forwarded as a support message with an
 * empty result, and the report site URL is returned wrapped in a StringValue.
 */
namespace SolleNix.Sciter
{
	public class SupportService : ISupportService
	{
		private void ResolveServices()
		{
			m_ClientSupportService = Sollenix.UI.ClientServiceLocator.IoC.Resolve<Sollenix.UI.Service.IClientSupportService>();
		}

		[Sollenix.Commons.Mapping.CreatesMappingForAttribute(new System.Type[]
		{
			typeof(SolleNix.Sciter.Types.Feedback)
		})]
		public SolleNix.Sciter.Types.EmptyValue ContactToSupport(SolleNix.Sciter.Types.Feedback feedback)
		{
			// The feedback type is sent as its ToString() name, not as the enum value.
			m_ClientSupportService.SendSupportMessage(feedback.AllowAttachLogs, feedback.FeedbackType.ToString(), feedback.Message, feedback.Email);
			return SolleNix.Sciter.Types.EmptyValue.Instance;
		}

		public SolleNix.Sciter.Types.StringValue GetReportSiteUrl(SolleNix.Sciter.Types.EmptyValue obj)
		{
			return SolleNix.Sciter.Types.StringValue.Wrap(m_ClientSupportService.GetReportUrl());
		}

		public SolleNix.Sciter.Types.StringValue GetUserEmailForFeedback(SolleNix.Sciter.Types.EmptyValue obj)
		{
			// Returns a newly constructed StringValue without asking m_ClientSupportService for
			// anything.
			return new SolleNix.Sciter.Types.StringValue();
		}

		public SupportService()
		{
			ResolveServices();
		}

		private Sollenix.UI.Service.IClientSupportService m_ClientSupportService;
	}
}
