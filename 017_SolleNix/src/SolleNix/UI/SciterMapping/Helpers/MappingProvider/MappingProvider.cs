namespace Sollenix.UI.SciterMapping.Helpers.MappingProvider
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using SolleNix.Utils.Base.Logging;

    /// <inheritdoc />
    /// <summary>
    /// Provides a mechanism for receiving mapping service by its settings model dependencies. At the moment of
    /// any of the dependency changes, <see cref="Updated" /> method is called.
    /// </summary>
    public class MappingProvider<TSource, TDest> : IMappingProvider<TSource, TDest>, IDisposable, IObserver<ICollection<TSource>>
    {
        /// <summary>
        /// Used for subscription cancellation.
        /// </summary>
        private readonly IDisposable m_UnsubscribeToken;

        /// <summary>
        /// End value must satisfy this predicate.
        /// </summary>
        public Predicate<TSource> EventFilter { get; set; }

        /// <summary>
        /// Conversion method for individual collection items.
        /// </summary>
        public Func<TSource, TDest> MappingConverter { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MappingProvider{TSource, TDest}" /> class.
        /// </summary>
        /// <param name="observable">Observable storage.</param>
        public MappingProvider(IObservable<ICollection<TSource>> observable)
        {
            // Subscribing in the constructor means updates can arrive before EventFilter and
            // MappingConverter are assigned; they should be set right after construction.
            this.m_UnsubscribeToken = observable.Subscribe(this);
        }

        /// <inheritdoc />
        /// <summary>
        /// Fires at the moment when value of a dependency changes.
        /// </summary>
        public event EventHandler<ICollection<TDest>> Updated;

        /// <inheritdoc />
        /// <summary>
        /// Called when observable collection is updated.
        /// </summary>
        /// <param name="value">An updated dependency.</param>
        public void OnNext(ICollection<TSource> value)
        {
            // Null items are dropped. An item is kept only when EventFilter accepts it, so with no
            // filter set nothing passes. Items the converter maps to null are also dropped.
            var filtered = value
                .Where(it => it != null && (this.EventFilter?.Invoke(it) ?? false))
                .Select(this.MappingConverter)
                .Where(it => it != null)
                .ToList();
            // Subscribers always get a new list, which may be empty, never the source collection
            // itself.
            this.Updated?.Invoke(this, filtered);
        }

        /// <inheritdoc />
        /// <summary>
        /// Called when observable collection error is broadcasted.
        /// </summary>
        /// <param name="error">Error value.</param>
        public void OnError(Exception error)
        {
            Logger.Warn("Observable storage {0} collection consumer {1} got error: ", typeof(IObservable<TSource>).Name, typeof(TSource).Name);
        }

        /// <inheritdoc />
        /// <summary>
        /// Called when observable collection is completed.
        /// </summary>
        public void OnCompleted()
        {
            Logger.Info("Sciter mapping provider {0} completed", typeof(TSource));
        }

        /// <inheritdoc />
        /// <summary>
        /// Cancels subscription to the observable collection.
        /// </summary>
        public void Dispose()
        {
            // Disposing cancels the subscription; after this OnNext is no longer expected.
            this.m_UnsubscribeToken?.Dispose();
        }
    }
}
