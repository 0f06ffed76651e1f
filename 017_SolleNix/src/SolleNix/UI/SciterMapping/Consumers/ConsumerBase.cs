namespace Sollenix.UI.SciterMapping.Consumers
{
    using SolleNix.Utils.Annotations;

    /// <inheritdoc />
    public abstract class ConsumerBase<TValue> : IConsumer<TValue>
    {
        /// <summary>
        /// Lock for current consumer instance.
        /// </summary>
        private readonly object m_SyncRoot = new object();

        /// <summary>
        /// Consume value setup by the one place.
        /// </summary>
        /// <param name="value">Value to consume.</param>
        protected abstract void OnValueConsumed([NotNull] TValue value);

        /// <inheritdoc />
        public void Consume(TValue currentConsumedValue)
        {
            // The lock makes consumption of one instance serial, so two values never interleave
            // their writes to the storages.
            lock (this.m_SyncRoot)
            {
                this.OnValueConsumed(currentConsumedValue);
            }
        }
    }
}
