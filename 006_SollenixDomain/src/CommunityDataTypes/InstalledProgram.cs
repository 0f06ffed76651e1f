namespace Sollenix.Domain.CommunityDataTypes
{
	/// <summary>
	/// Entry of InstalledProgramsList (nothing in the tree fills one yet)
	/// </summary>
	public class InstalledProgram
	{
	}
}
