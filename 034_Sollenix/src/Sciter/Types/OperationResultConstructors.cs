/*
 * Partial classes that add constructors to generated message types. Each constructor first chains
 * to the generated parameterless one, then sets the properties it is given.
 */
namespace SolleNix.Sciter.Types
{
    // The constructors 017's OperationHelper builds its results with, beside the generated
    // messages (as DomainsListOperationResult's in Domain.cs).

    public sealed partial class OperationResult
    {
        /// <summary>
        /// errorDescription defaults to an empty string, so a call with only an error code still
        /// sets it.
        /// </summary>
        public OperationResult(ErrorCode errorCode, string errorDescription = "") : this()
        {
            ErrorCode = errorCode;
            ErrorDescription = errorDescription;
        }
    }

    public sealed partial class CustomTrackingProtectionSettingsOperationResult
    {
        public CustomTrackingProtectionSettingsOperationResult(OperationResult operationResult, CustomTrackingProtectionSettings trackingProtectionSettings) : this()
        {
            OperationResult = operationResult;
            TrackingProtectionSettings = trackingProtectionSettings;
        }
    }

    public sealed partial class FilterRulesOperationResult
    {
        public FilterRulesOperationResult(OperationResult operationResult, FilterRules filterRules) : this()
        {
            OperationResult = operationResult;
            FilterRules = filterRules;
        }
    }

    public sealed partial class ExtensionMetaOperationResult
    {
        public ExtensionMetaOperationResult(OperationResult operationResult, ExtensionMeta extension) : this()
        {
            OperationResult = operationResult;
            Extension = extension;
        }
    }

    public sealed partial class UserRulesViewStateOperationResult
    {
        /// <summary>
        /// The view state comes first and the result second, the reverse of the other result
        /// constructors.
        /// </summary>
        public UserRulesViewStateOperationResult(UserRulesViewState editorViewState, OperationResult result) : this()
        {
            EditorViewState = editorViewState;
            Result = result;
        }
    }
}
