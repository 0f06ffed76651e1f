/*
 * Declares reading and writing AdblockingSettings and opening a filter editor, either generally or
 * for a filter id passed as a StringValue.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public interface IAdblockingSettingsService
	{
		AdblockingSettings GetAdblockingSettings(EmptyValue obj);

		OperationResult SetAdblockingSettings(AdblockingSettings obj);

		OperationResult OpenFilterEditor(EmptyValue obj);

		OperationResult OpenFilterEditorByFilterId(StringValue obj);
	}
}
