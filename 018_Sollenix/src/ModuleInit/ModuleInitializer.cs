/*
 * Provides an empty Touch method that other types call before their own setup, plus a constructor
 * and static flag.
 */
using System.Runtime.CompilerServices;

namespace ModuleInit
{
	internal partial class ModuleInitializer
	{
		/// <summary>
		/// Has no body; NoInlining keeps each caller's call in place rather than letting the JIT
		/// remove it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Touch()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ModuleInitializer()
		{
			ModuleInitializer.SLFfaVUNnwJIUATV3wlo(this);
		}

		private static bool initialized;
	}
}
