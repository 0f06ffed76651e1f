using System.Security.Cryptography;

namespace MD5
{
	/// <summary>
	/// Class for representing the value of an MD5 Digest Value.
	/// </summary>
	public sealed class Digest
	{
		#region Properties

		/// <summary>
		/// byte 0-3
		/// </summary>
		public uint A;

		/// <summary>
		/// byte 4-7
		/// </summary>
		public uint B;

		/// <summary>
		/// byte 8-11
		/// </summary>
		public uint C;

		/// <summary>
		/// byte 12-15
		/// </summary>
		public uint D;
		#endregion

		#region Methods

		/// <summary>
		/// Converts the value of an MD5 Digest Value to its equivalent string representation.
		/// </summary>
		/// <returns>string representation</returns>
		public override string ToString()
		{
			// Each word is byte-reversed before hex formatting, so the 32 upper-case characters
			// list the digest bytes 0 to 15 in order. For example, A = 0x78563412 prints 12345678.
			return 
				MD5Helper.ReverseByte(this.A).ToString("X8") 
				+ MD5Helper.ReverseByte(this.B).ToString("X8") 
				+ MD5Helper.ReverseByte(this.C).ToString("X8")
				+ MD5Helper.ReverseByte(this.D).ToString("X8");
		}

		#endregion
	}
}
