using SolleNix.Sciter.Types;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// UI's user rules service.
    /// </summary>
    public interface IClientUserRuleService
    {
        /// <summary>
        /// Adds or edits the user rule
        /// </summary>
        /// <param name="request">Operation request.</param>
        UserRulesViewState AddOrEditUserRule(AddOrEditUserRuleRequest request);

        /// <summary>
        /// View state.
        /// </summary>
        UserRulesViewState UserRulesViewState { get; }

        /// <summary>
        /// Deletes the user rule.
        /// </summary>
        /// <param name="request">Operation request.</param>
        UserRulesViewState DeleteUserRule(UserRuleOperationRequest request);

        /// <summary>
        /// Gets user rule view state.
        /// </summary>
        /// <param name="request">Operation request.</param>
        UserRulesViewState GetUserRulesViewState(GetUserRulesViewStateRequest request);

        /// <summary>
        /// Saves the user rules.
        /// </summary>
        /// <param name="rules">Rules to save.</param>
        /// <param name="type">Rules type.</param>
        UserRulesViewState SaveUserRules(string rules, UserRulesType type);

        /// <summary>
        /// Imports the user rules from file.
        /// </summary>
        /// <param name="path">File path.</param>
        /// <param name="type">Rules type.</param>
        UserRulesViewState ImportUserRules(string path, UserRulesType type);

        /// <summary>
        /// Exports the user rules to file.
        /// </summary>
        /// <param name="path">File path.</param>
        /// <param name="type">Rules type.</param>
        void ExportUserRules(string path, UserRulesType type);

        /// <summary>
        /// Deletes all user rules.
        /// </summary>
        /// <param name="type">Rules type.</param>
        UserRulesViewState DeleteAllUserRules(UserRulesType type);

        /// <summary>
        /// Returns the user rules.
        /// </summary>
        /// <param name="type">Rules type.</param>
        UserRules GetUserRules(UserRulesType type);
    }
}
