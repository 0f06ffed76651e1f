/*
 * Holds two int fields kept in declaration order, First then Second.
 */
using System.Runtime.InteropServices;

namespace IntPairs
{
	[StructLayout(LayoutKind.Sequential)]
	internal struct IntPair
	{
		public int First;

		public int Second;
	}
}
