using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Sollenix.Commons.Utils;
using Sollenix.Global.Model.Enums;
using Sollenix.Helpers;
using Sollenix.UI;
using Sollenix.UI.Model;
using Sollenix.UI.Service;

namespace Sollenix.ViewModel.AdblockerFilterEditor
{
	/// <summary>
	/// Represents Filter Editor ViewModel.
	/// </summary>
	public partial class AdblockerFilterEditorViewModel : ViewModelBase, IReloadable
	{
		/// <summary>
		/// Removes user filter rules.
		/// </summary>
		/// <param name="rules">
		///		collection of filter rule UI objects that should be removed.
		///	</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RemoveUserRules(List<FilterSubscriptionRuleUI> rules)
		{
			if (rules.Count == 0)
				return;

			// Only the first rule's FilterId is used, so every rule passed in must belong to the
			// same subscription.
			var filterId = rules.First().FilterId;
			var ruleTexts = new List<string>();

			foreach (var rule in rules)
			{
				// Detach the end-edit handler first so a removed rule no longer routes edits back
				// to this view model.
				rule.ItemEndEdit -= OnRuleEndEdit;
				ruleTexts.Add(rule.RuleText);

				// Disabled rules also sit in the subscription's disabled list and are taken out of
				// it here, one at a time.
				if (!rule.IsEnabled)
				{
					RemoveFromDisabledRules(new List<FilterSubscriptionRuleUI> { rule });
				}
			}

			filterRuleService.RemoveUserFilterRules(ruleTexts, filterId);

			OnPropertyChanged("FilterRuleSearchText");
			OnPropertyChanged("IsSelectedFilterEmpty");
		}

		/// <summary>
		/// Applies the change of a user filter rule.
		/// </summary>
		/// <param name="ruleOld">
		///		filter rule UI that should be removed.
		///	</param>
		/// <param name="ruleNew">
		///		filter rule UI that should be added.
		///	</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ApplyRuleChange(FilterSubscriptionRuleUI ruleOld, FilterSubscriptionRuleUI ruleNew)
		{
			if (!String.IsNullOrWhiteSpace(ruleNew.RuleText))
			{
				// A blank old text means the row was newly added, so the rule is created rather
				// than updated.
				if (IsBlank(ruleOld.RuleText))
				{
					AddUserRules(new List<FilterSubscriptionRuleUI> { ruleNew });

					if (!ruleNew.IsEnabled)
					{
						AddToDisabledRules(new List<FilterSubscriptionRuleUI> { ruleNew });
					}
				}
				else
				{
					// The disabled lists are brought into step before the service replaces the old
					// text with the new one.
					if (!ruleOld.IsEnabled)
					{
						RemoveFromDisabledRules(new List<FilterSubscriptionRuleUI> { ruleOld });
					}

					if (!ruleNew.IsEnabled)
					{
						AddToDisabledRules(new List<FilterSubscriptionRuleUI> { ruleNew });
					}

					InvokeUserfilterRuleUpdate(filterRuleService, ruleOld.RuleText, ruleNew.RuleText, ruleNew.FilterId);
				}
			}
			else
			{
				// Clearing a rule's text to whitespace turns the edit into a deletion.
				RemoveUserRules(new List<FilterSubscriptionRuleUI> { ruleOld });

				if (!ruleOld.IsEnabled)
				{
					RemoveFromDisabledRules(new List<FilterSubscriptionRuleUI> { ruleOld });
				}
			}

			OnPropertyChanged("FilterRuleSearchText");
		}

		/// <summary>
		/// Enables user filter rules.
		/// </summary>
		/// <param name="rules">
		///		collection of filter rule UI objects to be enabled.
		///	</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void EnableRules(List<FilterSubscriptionRuleUI> rules)
		{
			var ruleTexts = new List<string>();
			var actualRules = new List<FilterSubscriptionRuleUI>();
			foreach (var rule in rules)
			{
				// Rules of Unknown type are skipped: their state is left as is and they are not
				// sent to the service.
				if (rule.RuleType != AdFilterRuleType.Unknown)
				{
					ruleTexts.Add(rule.RuleText);
					actualRules.Add(rule);

					((AbstractNotifyPropertyChanged)rule).PropertyChanged -= OnObjectPropertyChanged;
					rule.IsEnabled = true;
					((AbstractNotifyPropertyChanged)rule).PropertyChanged += OnObjectPropertyChanged;

					((AbstractEditableObject)rule).ItemEndEdit += OnRuleEndEdit;
				}
			}

			// If every rule was of Unknown type, nothing is sent and no notification is raised.
			if (ruleTexts.Count == 0)
				return;

			RemoveFromDisabledRules(actualRules);

			// The id is read from the first input rule even if it was skipped, so all rules must
			// share one subscription.
			var filterId = rules.First().FilterId;
			filterRuleService.EnableFilterRules(filterId, ruleTexts);

			OnPropertyChanged("FilterRuleSearchText");
		}

		/// <summary>
		/// Disables user filter rules.
		/// </summary>
		/// <param name="rules">
		///		collection of filter rule UI objects to be disabled.
		///	</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void DisableRules(List<FilterSubscriptionRuleUI> rules)
		{
			var ruleTexts = new List<string>();
			var actualRules = new List<FilterSubscriptionRuleUI>();
			foreach (var rule in rules)
			{
				if (rule.RuleType != AdFilterRuleType.Unknown)
				{
					ruleTexts.Add(rule.RuleText);
					actualRules.Add(rule);

					((AbstractNotifyPropertyChanged)rule).PropertyChanged -= OnObjectPropertyChanged;
					rule.IsEnabled = false;
					((AbstractNotifyPropertyChanged)rule).PropertyChanged += OnObjectPropertyChanged;
				}
			}

			// If every rule was of Unknown type, nothing is sent and no notification is raised.
			if (ruleTexts.Count == 0)
				return;

			AddToDisabledRules(actualRules);

			var filterId = rules.First().FilterId;
			filterRuleService.DisableFilterRules(filterId, ruleTexts);
			OnPropertyChanged("FilterRuleSearchText");
		}

		/// <summary>
		/// Adds disabled rules to the current filter.
		/// </summary>
		/// <param name="rules">List of rules to add.</param>
		/// <exception cref="System.InvalidOperationException"></exception>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AddToDisabledRules(List<FilterSubscriptionRuleUI> rules)
		{
			if (rules.Count <= 0)
				return;

			// The cast requires filtersView to wrap a collection of FilterSubscriptionUI, as
			// ReloadFilters builds it.
			var rulesCollection = (IEnumerable<FilterSubscriptionUI>)(filtersView.SourceCollection);

			var id = rules.First().FilterId;
			var filter = rulesCollection.FirstOrDefault(x => x.FilterId == id);

			if (filter != null)
			{
				filter.AddDisabledRules(rules);

				return;
			}

			// A rule whose subscription is not in the filters view is an error, not a silent
			// no-op.
			throw new InvalidOperationException("Can't add filter rule to disabled rules. Can't find appropriate filter.");
		}

		/// <summary>
		/// Removes disabled rules from the current filter.
		/// </summary>
		/// <param name="rules">List of rules to remove.</param>
		/// <exception cref="System.InvalidOperationException"></exception>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void RemoveFromDisabledRules(List<FilterSubscriptionRuleUI> rules)
		{
			if (rules.Count <= 0)
				return;

			var rulesCollection = (IEnumerable<FilterSubscriptionUI>)(filtersView.SourceCollection);

			var id = rules.First().FilterId;
			var filter = rulesCollection.FirstOrDefault(x => x.FilterId == id);

			if (filter != null)
			{
				filter.RemoveDisabledRules(rules);

				return;
			}

			// A rule whose subscription is not in the filters view is an error, not a silent
			// no-op.
			throw new InvalidOperationException("Can't remove filter rule from disabled rules. Can't find appropriate filter.");
		}

		/// <summary>
		/// Subscribes to the services' events.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void SubscribeToServiceEvents()
		{
			settingsService.PropertyChanged += ClientSettingsServicePropertyChanged;
			filterRuleService.PropertyChanged += OnUserFilterServicePropetyChanged;
		}

		/// <summary>
		/// Unsubscribes from the services' events.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void UnsubscribeFromServiceEvents()
		{
			filterRuleService.PropertyChanged -= OnUserFilterServicePropetyChanged;
			settingsService.PropertyChanged -= ClientSettingsServicePropertyChanged;
		}

		/// <summary>
		/// Generate tooltip position.
		/// </summary>
		/// <param name="popupSize">Size of popup window.</param>
		/// <param name="targetSize">Size of target.</param>
		/// <param name="offsetPoint">Popup padding offset.</param>
		/// <returns>Array of tooltip position.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private CustomPopupPlacement[] GetPopupPlacement(Size popupSize, Size targetSize, Point offsetPoint)
		{
			// A negative Y equal to the popup height puts the popup directly above the target.
			var h = -popupSize.Height;
			const int offset = 16;

			// This centers the popup horizontally, less half the fixed offset. For a popup 216
			// wide, X = (216 - 16) / -2 = -100.
			var w = (popupSize.Width - offset) / -2.0d;

			return new[] { new CustomPopupPlacement(new Point(w, h), PopupPrimaryAxis.None) };
		}

		/// <summary>
		/// Cancels a pending new item and a pending edit in the rules view.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void CancelPendingRuleEdits()
		{
			if (rulesView == null)
				return;

			// A pending new item is cancelled before a pending edit, and each step runs only when
			// that state is active.
			if (rulesView.IsAddingNew)
			{
				rulesView.CancelNew();
			}

			// ListCollectionView.CancelEdit throws when CanCancelEdit is false, so both conditions
			// are checked.
			if (rulesView.IsEditingItem && rulesView.CanCancelEdit)
			{
				rulesView.CancelEdit();
			}
		}

		/// <summary>
		/// Loads the tooltip state from the advanced settings.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadAdvancedSettings()
		{
			var setting = settingsService.AdvancedSettingsUI.FirstOrDefault(IsFilterEditorTooltipSetting);

			if (setting == null)
			{
				Logger.Warn("Something went wrong, can't obtain correct advanced settings.");
				// When the setting is missing, tooltips default to shown.
				IsTooltipEnabled = true;
				return;
			}

			// The cast throws if the stored value is not a bool.
			IsTooltipEnabled = (bool)GetAdvancedSettingValue(setting);
		}

		/// <summary>
		/// Rebuilds the view of installed filters.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ReloadFilters()
		{
			// Subscriptions are sorted and grouped into a fresh view on each reload, replacing the
			// previous one.
			var view = new ListCollectionView(FilterSubscriptionHelper.Sort(filterSubscriptionService.InstalledFilterSubscriptions).ToList());
			FilterSubscriptionHelper.GroupBy(view);

			filtersView = view;

			OnPropertyChanged("Filters");
		}

		/// <summary>
		/// Rebuilds the view of filter rules.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ReloadRules()
		{
			if (rulesView != null)
			{
				// The old view is released before it is replaced. CancelPendingRuleEdits still
				// acts on this old reference.
				ReleaseRulesView();
			}

			CancelPendingRuleEdits();

			// The new view wraps the service's rule collection directly, so changes to that
			// collection show up in it.
			rulesView = new ListCollectionView(filterRuleService.FilterRules);

			// Subscribing comes before configuring, and both act on the new view.
			SubscribeToRulesView();
			ConfigureRulesView();

			OnPropertyChanged("AdFilterRulesViewSource");
			OnPropertyChanged("IsSelectedFilterEmpty");
		}

		/// <summary>
		/// Closes the inner dialog.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ClearInnerDialog()
		{
			InnerDialogViewModel = null;
		}

		/// <summary>
		/// Resets the inner dialog.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ResetInnerDialog()
		{
			InnerDialogViewModel = null;
		}

		/// <summary>
		/// Checks whether the rule belongs to the selected filter and is disabled.
		/// </summary>
		/// <param name="rule">Rule to check.</param>
		/// <returns><c>true</c> if the rule is a disabled rule of the selected filter.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool IsRuleInSelectedFilter(FilterSubscriptionRuleUI rule)
		{
			// SelectedFilter must not be null when this is called.
			if (rule.FilterId != SelectedFilter.FilterId)
				return false;

			return !rule.IsEnabled;
		}

		/// <summary>
		/// Checks whether the filter is the selected one.
		/// </summary>
		/// <param name="filter">Filter to check.</param>
		/// <returns><c>true</c> if the filter has the id of the selected filter.</returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool IsSameAsSelectedFilter(FilterSubscriptionUI filter)
		{
			// SelectedFilter must not be null when this is called.
			return filter.FilterId == SelectedFilter.FilterId;
		}

		/// <summary>
		/// Applies the filter predicate to the filters view.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ApplyFiltersFilter()
		{
			ListCollectionViewHelper.SetFilterQuietly(Filters, IsFilterVisible);
		}

		/// <summary>
		/// Applies the rule predicate to the rules view.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ApplyRulesFilter()
		{
			// Pending edits are cancelled before the predicate changes, so the view is not
			// refiltered mid-edit.
			CancelPendingRuleEdits();

			ListCollectionViewHelper.SetFilterQuietly(AdFilterRulesViewSource, IsRuleVisible);

			OnPropertyChanged("IsSelectedFilterEmpty");
		}

		/// <summary>
		/// Resets the search text and hides the rules editor.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ResetRuleEditor()
		{
			filterRuleSearchText = null;

			IsRulesEditorVisible = false;

			// Assigning the property to itself runs its setter with the cleared value, so the
			// setter's side effects and notifications happen.
			FilterRuleSearchText = FilterRuleSearchText;

			OnPropertyChanged("IsSelectedFilterEmpty");
		}
	}
}
