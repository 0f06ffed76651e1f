namespace App.Strings
{
	/// <summary>
	/// Hidden-string table (its text is encoded in the first commit and not present): the cache and the
	/// slice loaders its GetString/CachedText/LookupText accessors (376..1825) call, with no data and no decoder, so every string is null.
	/// </summary>
	internal partial class StringTable
	{
		private static readonly string[] Cache = new string[1826];

		private static string asg(int index, int offset, int length) => null;

		private static string LoadText(int index, int offset, int length) => null;
	}
}
