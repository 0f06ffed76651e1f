namespace Sollenix.UI.SciterMapping.Consumers
{
    /// <summary>
    /// Interface of all the value consumers.
    /// </summary>
    public interface IConsumer<in TConsumed>
    {
        /// <summary>
        /// Consumes value.
        /// </summary>
        void Consume(TConsumed currentConsumedValue);
    }
}
