/*
 * Collects a name and optional description for a user-defined filter and, on confirmation, starts
 * the install inside a progress dialog shown through the injected show-inner-dialog callback. That
 * callback is how this view model changes what the host displays: it gets the progress view model
 * to begin, and null on cancel, close, success or error. The subscription type fixed at
 * construction goes unchanged to the subscription service.
 */
using System;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using App.Resources;

namespace Sollenix.ViewModel.Dialogs;

using StringTable = global::App.Resources.StringTable;

/// <summary>
/// Custom user filter install dialog view model
/// </summary>
public class CustomUserFilterInstallDialogViewModel : DialogViewModel
{
    #region Private fields

    private readonly IClientFilterSubscriptionService m_SubscriptionService;

    /// <summary>
    /// Supplied by the parent; receives either the next view model to display or null.
    /// </summary>
    private readonly Action<Sollenix.ViewModel.ViewModelBase> m_ShowInnerDialogCommand;

    private readonly FilterSubscriptionType m_FilterSubscriptionType;

    #endregion

    #region Constructor
    
    public CustomUserFilterInstallDialogViewModel(Sollenix.ViewModel.ViewModelBase parentViewModel, IClientFilterSubscriptionService subscriptionService, Action<Sollenix.ViewModel.ViewModelBase> showInnerDialogCommand, FilterSubscriptionType filterSubscriptionType) : base(parentViewModel)
    {
        m_SubscriptionService = subscriptionService;
        m_ShowInnerDialogCommand = showInnerDialogCommand;
        m_FilterSubscriptionType = filterSubscriptionType;
    }
        
    #endregion
    
    #region Filter properties
    
    public string FilterName { get; set; }

    public string FilterDescription { get; set; }

    #endregion
    
    #region Actions
    
    /// <summary>
    /// Install own filter
    /// </summary>
    protected override void Preferred()
    {
        // A null or empty name makes confirmation a no-op that leaves the dialog open; a
        // whitespace-only name is not caught here and reaches the service.
        if (string.IsNullOrEmpty(FilterName))
        {
            return;
        }
        
        InstallFilter();
    }

    /// <summary>
    /// Close the inner dialog
    /// </summary>
    protected override void NotPreferredAction()
    {
        m_ShowInnerDialogCommand.Invoke(null);
    }

    /// <summary>
    /// Close window
    /// </summary>
    protected override void Close()
    {
        // Closing the window takes the same route as cancelling.
        NotPreferredAction();
    }
    
    #endregion

    #region Private helpers

    /// <summary>
    /// Install filter
    /// </summary>
    private void InstallFilter()
    {
        ProgressDialogViewModel vm = new(() =>
        {
            // A missing description is sent as an empty string; the name was already checked in
            // Preferred.
            string description = FilterDescription ?? string.Empty;
            m_SubscriptionService.InstallCustomUserFilter(FilterName, description, m_FilterSubscriptionType);
            return null;
        }, this, null, 640, 548)
        {
            Title = Resources.ProgressDialogCustomFilter,
            InvokeButtonText = Resources.ProgressDialogInstallCustomFilterTitle,
            ProgressText = Resources.ProgressDialogInstallingCustomFilter,
            SuccessText = Resources.ProgressDialogCustomFilterInstalled,
            SuccessAction = () =>
            {
                m_ShowInnerDialogCommand.Invoke(null);
            },
            ErrorAction = () =>
            {
                m_ShowInnerDialogCommand.Invoke(null);
            }
        };

        // Nothing is installed at this point; the delegate above runs only when the progress
        // dialog executes it.
        m_ShowInnerDialogCommand.Invoke(vm);
    }
    
    #endregion

    #region Public properties

    public override string DisplayName => StringTable.GetText861();
    
    #endregion
}
