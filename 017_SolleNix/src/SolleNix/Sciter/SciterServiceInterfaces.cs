/*
 * Declares the service contracts for tracking protection, updates, user rules and the setup
 * wizard. Every method takes exactly one message argument and returns one. Calls with no input
 * take an EmptyValue, and callbacks with no output return one. The two callback interfaces carry
 * notifications: one for an available application update and one for a changed user-rules view or
 * rule-editor state.
 */
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
    public interface ITrackingProtectionSettingsService
    {
        CustomTrackingProtectionSettings GetCustomTrackingProtectionSettings(EmptyValue obj);

        OperationResult SetCustomTrackingProtectionSettings(CustomTrackingProtectionSettings obj);

        CustomTrackingProtectionSettingsOperationResult ResetCustomTrackingProtectionSettingsToLevel(TrackingSettingsLevelValue obj);

        OperationResult SetGeneralTrackingProtectionSettings(GeneralTrackingProtectionSettings obj);

        GeneralTrackingProtectionSettings GetGeneralTrackingProtectionSettings(EmptyValue obj);

    }

    public interface IUpdateCallbackService
    {
        EmptyValue OnApplicationUpdateAvailable(ApplicationUpdateResult obj);

    }

    public interface IUpdateService
    {
        ApplicationUpdateResult CheckForApplicationUpdates(EmptyValue obj);

        EntitiesUpdateResult CheckForEntityUpdates(EntityUpdateRequest obj);

        /// <summary>
        /// Takes the same ApplicationUpdateResult type that CheckForApplicationUpdates returns and
        /// the update callback receives, so a found update can be passed straight back in.
        /// </summary>
        EmptyValue UpdateApplication(ApplicationUpdateResult obj);

    }

    public interface IUserRuleCallbackService
    {
        EmptyValue OnUserRuleViewStateChanged(UserRulesViewStateChangedType obj);

        EmptyValue OnPlatformRuleEditorStateChanged(BoolValue obj);
    }

    public interface IUserRuleService
    {
        /// <summary>
        /// The rule-changing calls here (add or edit, delete, save, import, delete all) return
        /// UserRulesViewStateOperationResult; ExportUserRules is the only one that returns a plain
        /// OperationResult.
        /// </summary>
        UserRulesViewStateOperationResult AddOrEditUserRule(AddOrEditUserRuleRequest obj);

        UserRulesViewStateOperationResult DeleteUserRule(UserRuleOperationRequest obj);

        UserRulesViewState GetUserRulesViewState(GetUserRulesViewStateRequest obj);

        UserRulesViewStateOperationResult SaveUserRules(UserRulesTypedOperationRequest obj);

        UserRules GetUserRules(UserRulesTypedOperationRequest obj);

        UserRulesViewStateOperationResult ImportUserRules(UserRulesTypedOperationRequest obj);

        OperationResult ExportUserRules(UserRulesTypedOperationRequest obj);

        UserRulesViewStateOperationResult DeleteAllUserRules(UserRulesTypedOperationRequest obj);

    }

    public interface IWizardService
    {
        WizardSettings GetWizardSettings(EmptyValue obj);

        OperationResult SetWizardSettings(WizardSettings obj);
    }
}
