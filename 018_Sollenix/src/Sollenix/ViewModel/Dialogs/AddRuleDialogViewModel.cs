/*
 * Builds the dialog state for turning a selected filtering log record into a user filter rule, and
 * then adds that rule through a progress dialog. The constructor turns the record's rule templates
 * into selectable RuleTemplate items and one GenerationOptionInfo per allowed option flag, then
 * computes the first rule text. The logging service regenerates the rule whenever the selected
 * template or any option item changes. Options is the flag set that these paths share. Confirming
 * closes this dialog and shows a ProgressDialogViewModel whose action validates and stores
 * GeneratedRule, then reports it through the onRuleApplied callback.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Commons.Model.Enums;
using Sollenix.UI.Annotations;
using Sollenix.UI.Command;
using Sollenix.UI.Model;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.UI.Wpf;

namespace Sollenix.ViewModel.Dialogs
{
    public class AddRuleDialogViewModel : DialogViewModel
    {
        private readonly IClientFilteringLogService m_ClientFilteringLogService;

        private ICommand m_TemplateChangedCommand;
        private RuleTemplate m_SelectedTemplate;
        private ObservableCollection<RuleTemplate> m_Templates;

        private readonly Action<ViewModelBase> m_ShowInnerDialogCommand;
        private readonly Action<string> m_OnRuleApplied;
        /// <summary>
        /// Holds the last text the service returned. It may be null or empty, and
        /// AddUserFilterRuleAction rejects that.
        /// </summary>
        private string m_GeneratedRule;

        /// <summary>
        /// Filled once in GenerateRules. Every item stays subscribed to
        /// OnGenerationInfoOnPropertyChanged until Close removes the handlers.
        /// </summary>
        private readonly ObservableCollection<GenerationOptionInfo> m_GenerationOptionInfos = 
            new ObservableCollection<GenerationOptionInfo>();

        public AddRuleDialogViewModel(ViewModelBase parentViewModel,
                IClientFilteringLogService clientFilteringLogService, LogRecordUI selectedRecord, Action<ViewModelBase> showInnerDialogCommand,
                Action<string> onRuleApplied)
            : base(parentViewModel)
        {
            m_ClientFilteringLogService = clientFilteringLogService;
            Record = selectedRecord;
            m_ShowInnerDialogCommand = showInnerDialogCommand;
            m_OnRuleApplied = onRuleApplied;


            // Checked before any template work because GenerateRules enumerates the templates. An
            // empty list still fails later: UpdateGeneratedRule reads SelectedTemplate, whose
            // getter calls First(), which throws InvalidOperationException.
            if (Record.RuleTemplates == null)
            {
                throw new ArgumentException("RuleTemplates is null", nameof(selectedRecord));
            }

            // Templates must exist before UpdateGeneratedRule runs, since SelectedTemplate falls
            // back to the first one.
            GenerateRules(Record.RuleTemplates);
            UpdateGeneratedRule();
        }


        private void GenerateRules(Sollenix.Service.Models.Model.AdBlocker.GeneratedRuleTemplates generatedRuleTemplates)
        {
            m_Templates = new ObservableCollection<RuleTemplate>();
            foreach (string template in generatedRuleTemplates.Templates)
            {
                // TemplateId is the count before the add, so ids run "0", "1", "2" in template
                // order.
                m_Templates.Add(new RuleTemplate
                {
                    Template = template,
                    TemplateId = m_Templates.Count.ToString()
                });
            }

            // The starting flags include both required and suggested options. For example,
            // Required = A and Suggested = B give A|B before the user touches anything.
            Options = generatedRuleTemplates.RequiredOptions | generatedRuleTemplates.SuggestedOptions;

            Logger.Verbose("Required options: {0}", generatedRuleTemplates.RequiredOptions);
            Logger.Verbose("Allowed options: {0}", generatedRuleTemplates.AllowedOptions);
            Logger.Verbose("Suggested options: {0}", generatedRuleTemplates.SuggestedOptions);

            foreach (RuleGenerationOptions option in Enum.GetValues(typeof(RuleGenerationOptions)))
            {
                // Options missing from AllowedOptions get no item. An enum member with value 0
                // always lands here, because any mask ANDed with 0 is 0.
                if ((generatedRuleTemplates.AllowedOptions & option) == 0)
                {
                    string exampleRule = generatedRuleTemplates.Templates.FirstOrDefault();
                    Logger.Verbose("Option '{0}' is not allowed for rule '{1}'", option, exampleRule);
                    continue;
                }

                // Checked only when every bit of the option is in the suggested set. Passed as not
                // enabled when it shares any bit with the required set.
                bool suggested = (generatedRuleTemplates.SuggestedOptions & option) == option;
                bool enabled = (generatedRuleTemplates.RequiredOptions & option) == 0;
                AddGenerationOptionInfo(option, enabled, suggested);
            }
        }

        private void AddGenerationOptionInfo(RuleGenerationOptions value, bool isEnabled, bool isChecked)
        {
            GenerationOptionInfo generationInfo = new GenerationOptionInfo(value, Record.AppExecutable, 
                isEnabled, isChecked);
            generationInfo.PropertyChanged += OnGenerationInfoOnPropertyChanged;
            m_GenerationOptionInfos.Add(generationInfo);
        }

        /// <summary>
        /// Reacts to any property change of an option item, not only IsChecked, and resyncs that
        /// option's bits in Options before regenerating. Unchecking clears the bits with AND NOT,
        /// and checking sets them with OR. For example, Options = A|B with B unchecked becomes A.
        /// </summary>
        private void OnGenerationInfoOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            GenerationOptionInfo generationInfo = sender as GenerationOptionInfo;
            if (generationInfo == null)
            {
                return;
            }

            if (!generationInfo.IsChecked)
            {
                Options &= ~generationInfo.Value;
            }
            else
            {
                Options |= generationInfo.Value;
            }

            UpdateGeneratedRule();
        }

        /// <summary>
        /// Asks the service for rule text built from the selected template and the current Options.
        /// An empty result is logged but still assigned, so a failed generation replaces the
        /// previous rule instead of leaving it stale.
        /// </summary>
        public void UpdateGeneratedRule()
        {
            string generatedRule = m_ClientFilteringLogService.GetGeneratedRule(SelectedTemplate.Template, Options);

            if (string.IsNullOrEmpty(generatedRule))
            {
                Logger.Warn("Unable to generate rule from template '{0}' with options '{1}'", SelectedTemplate.Template, Options);
            }

            GeneratedRule = generatedRule;
        }

        #region Overrides

        /// <summary>
        /// Hides the dialog by sending null to the shared show callback, and detaches the option
        /// handlers so later option changes no longer regenerate the rule.
        /// </summary>
        protected override void Close()
        {
            m_ShowInnerDialogCommand(null);
            foreach (GenerationOptionInfo generationOptionInfo in m_GenerationOptionInfos)
            {
                generationOptionInfo.PropertyChanged -= OnGenerationInfoOnPropertyChanged;
            }
        }

        #endregion

        #region Properties

        public override string DisplayName => string.Empty;

        public RuleGenerationOptions Options { get; set; }

        public LogRecordUI Record { get; }

        public string GeneratedRule
        {
            get { return m_GeneratedRule; }
            set
            {
                // Raises PropertyChanged only when the text actually changes.
                if (m_GeneratedRule == value) return;
                
                m_GeneratedRule = value;
                OnPropertyChanged();
            }
        }

        [UsedImplicitly]
        public ObservableCollection<GenerationOptionInfo> GenerationOptionInfos
        {
            get { return m_GenerationOptionInfos; }
        }

        /// <summary>
        /// Created lazily, once, and routes the view's template choice into SelectedTemplate.
        /// </summary>
        public ICommand OnTemplateChangedCommand =>
            m_TemplateChangedCommand ?? (m_TemplateChangedCommand = new ICommand<RuleTemplate>(OnTemplateChanged));

        public RuleTemplate SelectedTemplate
        {
            get
            {
                // Falls back to the first template when none has been chosen. First() throws if
                // Templates is empty.
                if (m_SelectedTemplate == null)
                {
                    m_SelectedTemplate = m_Templates.First();
                }

                return m_SelectedTemplate;
            }
            set
            {
                // Re-selecting the same template skips regeneration. Otherwise the rule is rebuilt
                // before the change is announced.
                if (m_SelectedTemplate == value) return;

                m_SelectedTemplate = value;
                UpdateGeneratedRule();
                OnPropertyChanged();
            }
        }

        public ObservableCollection<RuleTemplate> Templates => m_Templates;

        #endregion

        #region protected methods

        protected override void Preferred()
        {
            // ProgressDialogViewModel starts AddUserFilterRuleAction from its own constructor, so
            // the add begins as soon as pdVM is built. No FailText is set here, so a failure shows
            // the exception message, for example RuleTextValidationError for an empty rule.
            ProgressDialogViewModel pdVM = new ProgressDialogViewModel(
                AddUserFilterRuleAction,
                this,
                m_ShowInnerDialogCommand)
            {
                Title = Resources.ProgressDialogNewRule,
                ProgressText = Resources.ProgressDialogAddingRule,
                SuccessText = Resources.ProgressDialogAddedRule,
                CloseCommand = new DelegateCommand(() => m_ShowInnerDialogCommand(null)),
                InvokeButtonText = Resources.ProgressDialogAddRule,
                Height = 455,
                Width = 630
            };

            // Close sends null to the show callback, so it must run before pdVM is shown. Calling
            // it afterwards would clear the progress dialog.
            Close();
            m_ShowInnerDialogCommand(pdVM);
        }

        #endregion

        #region private methods

        /// <summary>
        /// Runs as the progress dialog's action. A throw here moves that dialog to its fail step,
        /// and a normal return moves it to its success step.
        /// </summary>
        private object AddUserFilterRuleAction()
        {
            if (string.IsNullOrWhiteSpace(m_GeneratedRule))
            {
                Logger.Warn("Trying to add empty rule. Log identifier: {0}.", Record.RequestId);
                throw new InvalidOperationException(Resources.RuleTextValidationError);
            }

            int filterId = Commons.RustConstants.UserFilterId;
            // DNS-based records are added to the DNS user rules and all others to the ad-blocking
            // user rules. Both use the same filter id.
            FilterSubscriptionType filterSubscriptionType =
                Record.IsDnsBased ? FilterSubscriptionType.Dns : FilterSubscriptionType.Standard;
            m_ClientFilteringLogService.AddUserFilterRule(m_GeneratedRule, filterId,
                filterSubscriptionType);

            // Runs only after the service call returns, so a throw from AddUserFilterRule skips
            // the callback.
            m_OnRuleApplied?.Invoke(m_GeneratedRule);

            // The progress dialog's completion handler ignores this result.
            return null;
        }

        private void OnTemplateChanged(RuleTemplate selectedTemplate)
        {
            SelectedTemplate = selectedTemplate;
        }

        #endregion
    }
}
