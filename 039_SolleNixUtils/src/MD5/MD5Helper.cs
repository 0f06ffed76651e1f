namespace MD5
{
	/// <summary>
	/// Implements helper methods which are used by the MD5 algorithm.
	/// </summary>
	public sealed class MD5Helper
	{
		#region Constructors

		/// <summary>
		/// Prevents a default instance of the <see cref="MD5Helper"/> class to be created.
		/// </summary>
		private MD5Helper()
		{
		}
		#endregion
		#region Methods

		#region public methods
		/// <summary>
		/// Rotates the specified number in the specified direction (left/right).
		/// </summary>
		/// <param name="uiNumber">Number to rotate</param>
		/// <param name="shift">steps for the rotation</param>
		/// <returns>rotated value</returns>
		public static uint RotateLeft(uint uiNumber, ushort shift)
		{
            // C# masks shift counts to five bits, so a shift of 0 or 32 returns the input
            // unchanged and 33 acts as 1. For example, RotateLeft(0x80000001, 1) = 0x00000003.
            return (uiNumber << shift) | (uiNumber >> (32 - shift));
		}

		/// <summary>
		/// Reverses the byte order of the number
		/// </summary>
		/// <param name="uiNumber">Number to reverse</param>
		/// <returns>Reversed value</returns>
		public static uint ReverseByte(uint uiNumber)
		{
			// Swaps the byte order: 0x12345678 becomes 0x78563412.
			return (uint)(
                ((uiNumber << 24) & 0xFF000000) | ((uiNumber << 8) & 0x00FF0000) 
                | ((uiNumber >> 8) & 0x0000FF00) | ((uiNumber >> 24) & 0x000000FF)
                );
		}
		#endregion
		#endregion
	}
}
