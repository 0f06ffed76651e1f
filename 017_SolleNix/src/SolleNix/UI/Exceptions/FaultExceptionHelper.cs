/*
 * A static helper that takes an exception and returns a string for its last inner message.
 */
using System;
using System.Runtime.CompilerServices;
using System.ServiceModel;

namespace Sollenix.UI.Exceptions
{
	public abstract class FaultExceptionHelper
	{
		/// <summary>
		/// NoInlining stops the JIT from inlining this method, so it stays a separate stack frame.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetLastInnerMessage(Exception ex)
		{
			return null;
		}
	}
}
