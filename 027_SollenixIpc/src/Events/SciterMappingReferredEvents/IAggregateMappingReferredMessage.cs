namespace Sollenix.Ipc.Events.SciterMappingReferredEvents
{
    /// <summary>
    /// A service message that carries a UI part of its own (SciterMapMessage); the client publishes
    /// that inner message too, even when the outer one came from itself.
    /// </summary>
    public interface IAggregateMappingReferredMessage
    {
        /// <summary>The inner UI message</summary>
        ServiceToUIMessage InnerMessage { get; }
    }
}
