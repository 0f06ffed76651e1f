/*
 * An empty ClientMessage subclass, so only its type sets it apart from other messages.
 */
namespace Sollenix.UI.Events
{
	public class ClientLicenseTrialExperimentMessage : ClientMessage
	{}
}
