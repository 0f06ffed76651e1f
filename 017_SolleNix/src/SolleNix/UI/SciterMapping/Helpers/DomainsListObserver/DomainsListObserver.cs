/*
 * Connects handlers, one per list type, to domain list change notifications. Observe stores the
 * handler and registers this instance with the observable. Each notification is moved onto the
 * thread pool, where the handler receives the list fetched from the observable at that moment.
 * PullCurrentValues runs every stored handler on the caller's thread with the current lists, and
 * Dispose unregisters every observed type.
 */
namespace Sollenix.UI.SciterMapping.Helpers.DomainsListObserver
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    using Sollenix.Commons.Model.Enums;
    using Sollenix.Global.Model.Domains;
    using Sollenix.Global.Model.Protobuf;

    using SolleNix.Utils.Annotations;
    using SolleNix.Utils.Base.Threading;

    /// <inheritdoc/>
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global", Justification = "Class is instantiated via autoinject")]
    public class DomainsListObserver : IDomainsListObserver, IDisposable
    {
        /// <summary>
        /// Domains list observable.
        /// </summary>
        private readonly IDomainsListObservable m_DomainsListObservable;

        /// <summary>
        /// Dictionary contains domains lists types and their update actions.
        /// </summary>
        private readonly Dictionary<DomainsListType, Action<DomainsList>> m_DomainsListUpdateActions = new Dictionary<DomainsListType, Action<DomainsList>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="DomainsListObserver"/> class.
        /// </summary>
        /// <param name="domainsListObservable">Domains list observable.</param>
        public DomainsListObserver(IDomainsListObservable domainsListObservable)
        {
            this.m_DomainsListObservable = domainsListObservable;
        }

        /// <inheritdoc/>
        public void Observe(DomainsListType domainsListType, [NotNull] Action<DomainsList> handler)
        {
            // Dictionary.Add throws on a duplicate type, so each type can be observed once until
            // StopObserving. The handler is stored before registering, so a notification that
            // arrives right after registration finds it.
            this.m_DomainsListUpdateActions.Add(domainsListType, handler);
            this.m_DomainsListObservable.RegisterObserver(domainsListType, this);
        }

        /// <inheritdoc/>
        public void StopObserving(DomainsListType domainsListType)
        {
            // Removing the handler first means a pool task still pending for this type finds
            // nothing and returns.
            this.m_DomainsListUpdateActions.Remove(domainsListType);
            this.m_DomainsListObservable.UnregisterObserver(domainsListType, this);
        }

        /// <inheritdoc/>
        public void OnDomainsListUpdated(DomainsListType domainsListType)
        {
            // Returns at once; the handler runs later on a pool thread, not on the notifying
            // thread.
            FastThreadPool.SubmitTask(() => this.OnDomainsListUpdatedInner(domainsListType));
        }

        /// <summary>
        /// When domain's list updated pull update action from dictionary and call it with new <see cref="DomainsList"/>.
        /// </summary>
        /// <param name="domainsListType">Domains list type.</param>
        private void OnDomainsListUpdatedInner(DomainsListType domainsListType)
        {
            // Types never observed, or stopped between the notification and the task running, are
            // ignored.
            if (!this.m_DomainsListUpdateActions.TryGetValue(domainsListType, out var updateAction))
            {
                return;
            }

            // The list is fetched when the task runs rather than passed with the notification, so
            // the handler sees the value current at that time.
            var domainsList = this.m_DomainsListObservable.GetDomainsList(domainsListType);

            updateAction(domainsList);
        }

        /// <inheritdoc/>
        public void PullCurrentValues()
        {
            foreach (var domainsListType in this.m_DomainsListUpdateActions.Keys)
            {
                // Unlike notifications, this runs synchronously on the caller's thread, one type
                // after another.
                this.OnDomainsListUpdatedInner(domainsListType);
            }
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            foreach (var domainsListType in this.m_DomainsListUpdateActions.Keys)
            {
                // Unregisters every type from the observable before the handlers are cleared.
                this.m_DomainsListObservable.UnregisterObserver(domainsListType, this);
            }

            this.m_DomainsListUpdateActions?.Clear();
        }
    }
}
