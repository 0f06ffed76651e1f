namespace Sollenix.UI.SciterMapping.Consumers.SciterModelConsumers
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    using Sollenix.UI.Sciter;
    using Sollenix.UI.Service;

    using Google.Protobuf;

    /// <inheritdoc />
    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global", Justification = "Instantiated via autowire")]
    [SuppressMessage("ReSharper", "UnusedMember.Global", Justification = "Mappers instantiated via autowire")]
    public abstract class SciterModelConsumerBase<TValue> : ConsumerBase<TValue>
        where TValue : class, IMessage<TValue>, new()
    {
        /// <summary>
        /// List of inner consumers.
        /// </summary>
        private readonly List<IConsumer<TValue>> m_InnerConsumers = new List<IConsumer<TValue>>();

        /// <inheritdoc />
        protected override void OnValueConsumed(TValue value)
        {
            // Storages are written in the order they were added in the constructor.
            foreach (var innerConsumer in this.m_InnerConsumers)
            {
                innerConsumer.Consume(value);
            }
        }

        /// <summary>
        /// Adds destination storage.
        /// </summary>
        /// <param name="destStorage">Destination storage.</param>
        /// <typeparam name="TDest">Type of destination model.</typeparam>
        protected void AddDestinationStorage<TDest>(IStorage<TDest> destStorage)
            where TDest : class, new()
        {
            // Each storage gets its own wrapper so storages of different model types share one
            // list.
            var innerConsumer = new InnerStorableConsumer<TDest>(destStorage);
            this.m_InnerConsumers.Add(innerConsumer);
        }

        /// <summary>
        /// Class that consumes result value into <see cref="IStorage{T}"/>.
        /// </summary>
        /// <typeparam name="TDest">Storage type.</typeparam>
        private class InnerStorableConsumer<TDest> : IConsumer<TValue>
            where TDest : class, new()
        {
            /// <summary>
            /// Destination storage.
            /// </summary>
            private readonly IStorage<TDest> m_Storage;

            /// <summary>
            /// Initializes a new instance of the <see cref="InnerStorableConsumer{T}"/> class.
            /// </summary>
            /// <param name="storage">Destination storage.</param>
            public InnerStorableConsumer(IStorage<TDest> storage)
            {
                this.m_Storage = storage;
            }

            /// <inheritdoc />
            public void Consume(TValue currentConsumedValue)
            {
                // The current stored value is read so fields not present on the screen model are
                // kept.
                var destValue = this.m_Storage.GetValue();

                // A null value leaves the storage unchanged.
                if (currentConsumedValue == null)
                {
                    return;
                }

                // Screen values are copied over the stored ones in place.
                SciterConversionHelper.MapFromSciter(currentConsumedValue, destValue);

                // The merged value is saved as a whole.
                this.m_Storage.SaveValue(destValue);
            }
        }
    }
}
