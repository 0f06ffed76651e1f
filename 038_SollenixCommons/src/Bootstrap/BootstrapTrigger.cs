/*
 * Declares a partial class whose constructor passes each new instance to InitializeInstance; its
 * static constructor and Initialize method are empty.
 */
using System.Runtime.CompilerServices;

namespace Bootstrap
{
	internal partial class BootstrapTrigger
	{
		/// <summary>
		/// NoInlining keeps each member a separate call.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public BootstrapTrigger()
		{
			InitializeInstance(this);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static BootstrapTrigger()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Initialize()
		{
		}

		private static bool initialized;
	}
}
