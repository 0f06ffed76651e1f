/*
 * Extends SharpRaven's SentryUser with static helpers: one forwards to
 * BootstrapTrigger.Initialize, and two return the fixed flags true and false.
 */
using System.Runtime.CompilerServices;

using Newtonsoft.Json;

using SharpRaven.Data;

namespace Sollenix.Commons.Crash
{
	public class ExtendedSentryUser : SentryUser
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void RunInitializer()
		{
			// The first static call also runs BootstrapTrigger's static constructor.
			Bootstrap.BootstrapTrigger.Initialize();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsEnabled()
		{
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool IsDisabled()
		{
			return false;
		}
	}
}
