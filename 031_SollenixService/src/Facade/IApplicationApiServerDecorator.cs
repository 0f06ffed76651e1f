namespace Sollenix.Service.Facade
{
    /// <summary>
    /// Represents a decorator for application API WCF-server
    /// </summary>
    public interface IApplicationApiServerDecorator : IApplicationApiServer
    {
        /// <summary>
        /// The instance of IApplicationApiServer interface
        /// </summary>
        IApplicationApiServer DecoratedApplicationApiServer { get; }
    }
}
