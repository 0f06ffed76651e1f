/*
 * Serves the UI's user-rule operations by delegating to the client user-rule service; the
 * constructor resolves it and a mapping service from the IoC container. Changing operations run
 * through OperationHelper.Run with the action and a reader of the current UserRulesViewState.
 * After an add or edit, the request itself is saved through the mapping service. After a single
 * delete, a save or a delete-all, a fresh request carrying only the rule type is saved instead.
 * Import and export save nothing there.
 */
using System;
using Sollenix.UI;
using Sollenix.UI.SciterMapping;
using Sollenix.UI.SciterMapping.SciterModelMappingServices;
using Sollenix.UI.Service;
using SolleNix.Sciter.Types;

namespace SolleNix.Sciter
{
	public class UserRuleService : IUserRuleService
	{
		private void ResolveServices()
		{
			m_ClientUserRuleService = ClientServiceLocator.IoC.Resolve<IClientUserRuleService>();
			m_UserRulesMappingService = ClientServiceLocator.IoC.Resolve<IMappingService<AddOrEditUserRuleRequest>>();
		}

		public UserRulesViewStateOperationResult AddOrEditUserRule(AddOrEditUserRuleRequest obj)
		{
			// SaveValue runs only after OperationHelper.Run has returned, whatever result it
			// carries; if Run throws, nothing is saved.
			UserRulesViewStateOperationResult result = OperationHelper.Run(() => m_ClientUserRuleService.AddOrEditUserRule(obj), () => m_ClientUserRuleService.UserRulesViewState, Strings.UserFilterService_AddOrEditUserRule_Text, "AddOrEditUserRule");
			m_UserRulesMappingService.SaveValue(obj);
			return result;
		}

		public UserRulesViewStateOperationResult DeleteUserRule(UserRuleOperationRequest obj)
		{
			UserRulesViewStateOperationResult result = OperationHelper.Run(() => m_ClientUserRuleService.DeleteUserRule(obj), () => m_ClientUserRuleService.UserRulesViewState, Strings.UserFilterService_DeleteUserRule_Text, "DeleteUserRule");
			// Saves a request holding only the rule type of the affected rule, not the rule
			// itself.
			m_UserRulesMappingService.SaveValue(GetAddOrEditUserRuleRequest(obj.UserRulesType));
			return result;
		}

		[Obsolete("This feature is removed from design, but still exists in schema. It will be removed on next iteration")]
		public UserRulesViewStateOperationResult DuplicateUserRule(UserRuleOperationRequest obj)
		{
			// Returns a newly constructed result and calls no service.
			return new UserRulesViewStateOperationResult();
		}

		public UserRulesViewState GetUserRulesViewState(GetUserRulesViewStateRequest obj)
		{
			// Passes the request straight through, with no OperationHelper wrapping and nothing
			// saved.
			return m_ClientUserRuleService.GetUserRulesViewState(obj);
		}

		public UserRulesViewStateOperationResult SaveUserRules(UserRulesTypedOperationRequest obj)
		{
			UserRulesViewStateOperationResult result = OperationHelper.Run(() => m_ClientUserRuleService.SaveUserRules(obj.Rules, obj.Type), () => m_ClientUserRuleService.UserRulesViewState, Strings.UserFilterService_SaveUserRules_Text, "SaveUserRules");
			m_UserRulesMappingService.SaveValue(GetAddOrEditUserRuleRequest(obj.Type));
			return result;
		}

		public UserRules GetUserRules(UserRulesTypedOperationRequest obj)
		{
			return m_ClientUserRuleService.GetUserRules(obj.Type);
		}

		public UserRulesViewStateOperationResult ImportUserRules(UserRulesTypedOperationRequest obj)
		{
			// The import reads obj.FilePath and obj.Type only when OperationHelper.Run invokes the
			// first delegate.
			return OperationHelper.Run(() => m_ClientUserRuleService.ImportUserRules(obj.FilePath, obj.Type), () => m_ClientUserRuleService.UserRulesViewState, Strings.UserFilterService_ImportUserRules_Text, "ImportUserRules");
		}

		public OperationResult ExportUserRules(UserRulesTypedOperationRequest obj)
		{
			return OperationHelper.Run(delegate
			{
				m_ClientUserRuleService.ExportUserRules(obj.FilePath, obj.Type);
			}, Strings.UserFilterService_ExportUserRules_Text, "ExportUserRules");
		}

		public UserRulesViewStateOperationResult DeleteAllUserRules(UserRulesTypedOperationRequest obj)
		{
			UserRulesViewStateOperationResult result = OperationHelper.Run(() => m_ClientUserRuleService.DeleteAllUserRules(obj.Type), () => m_ClientUserRuleService.UserRulesViewState, Strings.UserFilterService_DeleteAllUserRules_Text, "DeleteAllUserRules");
			m_UserRulesMappingService.SaveValue(GetAddOrEditUserRuleRequest(obj.Type));
			return result;
		}

		/// <summary>
		/// Leaves every field except UserRulesType at its default. Delete, save and delete-all use
		/// it to store only the rule type.
		/// </summary>
		private AddOrEditUserRuleRequest GetAddOrEditUserRuleRequest(UserRulesType userType)
		{
			return new AddOrEditUserRuleRequest
			{
				UserRulesType = userType
			};
		}

		public UserRuleService()
		{
			ResolveServices();
		}

		private IClientUserRuleService m_ClientUserRuleService;

		private IMappingService<AddOrEditUserRuleRequest> m_UserRulesMappingService;
	}
}
