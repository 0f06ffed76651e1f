/*
 * Shows a filter subscription found on a site and, when confirmed, installs its meta set through a
 * progress dialog. The trust toggle is written into the meta set's main and required entries, so
 * the service reads the user's choice from those objects. The subscription type can change after
 * construction and is read at install time; cancel, close, success and error all pass null to the
 * show-inner-dialog callback.
 */
using System;
using Sollenix.Commons.Model.AdBlocker;
using Sollenix.Service.Models.Model.AdBlocker;
using Sollenix.UI.Properties;
using Sollenix.UI.Service;
using App.Resources;

namespace Sollenix.ViewModel.Dialogs;

using StringTable = global::App.Resources.StringTable;

/// <summary>
/// Filter subscription detected on site view model
/// </summary>
public class FilterSubscriptionDetectedDialogViewModel : DialogViewModel
{
    private readonly IClientFilterSubscriptionService m_ClientFilterSubscriptionService;
    private readonly Action<Sollenix.ViewModel.ViewModelBase> m_ShowInnerDialogCommand;
    /// <summary>
    /// Not readonly, because the FilterSubscriptionType setter can change it before Preferred reads
    /// it.
    /// </summary>
    private FilterSubscriptionType m_FilterSubscriptionType;

    public FilterSubscriptionDetectedDialogViewModel(Sollenix.ViewModel.ViewModelBase parentViewModel, FilterSubscriptionMetaSet subscriptionMetaSet, IClientFilterSubscriptionService clientFilterSubscriptionService, Action<Sollenix.ViewModel.ViewModelBase> showInnerDialogCommand, FilterSubscriptionType filterSubscriptionType) : base(parentViewModel)
    {
        m_ClientFilterSubscriptionService = clientFilterSubscriptionService;
        SubscriptionMetaSet = subscriptionMetaSet;
        m_ShowInnerDialogCommand = showInnerDialogCommand;
        m_FilterSubscriptionType = filterSubscriptionType;
    }

    public override string DisplayName => StringTable.GetText862();

    /// <summary>
    /// Assigned only in the constructor; the IsTrusted setter dereferences it without a null check.
    /// </summary>
    public FilterSubscriptionMetaSet SubscriptionMetaSet { get; private set; }

    protected override void NotPreferredAction()
    {
        m_ShowInnerDialogCommand?.Invoke(null);
    }

    protected override void Close()
    {
        NotPreferredAction();
    }

    private bool m_IsTrusted;

    public bool IsTrusted
    {
        get => m_IsTrusted;
        set
        {
            // The flag is mirrored onto each entry that exists; a missing Main or Required is
            // skipped, so a set holding only Main gets the value on Main alone.
            m_IsTrusted = value;
            if (SubscriptionMetaSet.Main != null)
            {
                SubscriptionMetaSet.Main.IsTrusted = value;
            }
            if (SubscriptionMetaSet.Required != null)
            {
                SubscriptionMetaSet.Required.IsTrusted = value;
            }

            OnPropertyChanged(StringTable.GetText863());
        }
    }

    /// <summary>
    /// Derived from the field, so it changes only through the constructor or the
    /// FilterSubscriptionType setter.
    /// </summary>
    public bool IsDns => m_FilterSubscriptionType == FilterSubscriptionType.Dns;

    public FilterSubscriptionType FilterSubscriptionType
    {
        get => m_FilterSubscriptionType;
        set
        {
            m_FilterSubscriptionType = value;
            OnPropertyChanged(StringTable.GetText864());
            // One change raises two notifications because more than one bound value, such as
            // IsDns, depends on this field.
            OnPropertyChanged(StringTable.GetPropertyText());
        }
    }

    protected override void Preferred()
    {
        base.Preferred();
        var installationViewModel = new ProgressDialogViewModel(() =>
        {
            // The whole meta set is passed, carrying any trust flags IsTrusted wrote; the type is
            // the field's current value, not necessarily the constructor's.
            m_ClientFilterSubscriptionService.InstallCustomFilter(SubscriptionMetaSet, m_FilterSubscriptionType);
            return null;
        }, this, null, 640, 548)
        {
            Title = Resources.ProgressDialogCustomFilter,
            InvokeButtonText = Resources.ProgressDialogInstallCustomFilterTitle,
            ProgressText = Resources.ProgressDialogInstallingCustomFilter,
            SuccessText = Resources.ProgressDialogCustomFilterInstalled,
            SuccessAction = () => { m_ShowInnerDialogCommand.Invoke(null); },
            ErrorAction = () => { m_ShowInnerDialogCommand.Invoke(null); },
            Height = 560
        };
        // Only the progress dialog is shown here; the install runs when that dialog executes its
        // delegate.
        m_ShowInnerDialogCommand.Invoke(installationViewModel);
    }
}
