namespace Sollenix.Filter
{
    using TinyIoC;
    using TinyMessenger;

    /// <summary>
    /// Filtering service locator
    /// Contains list of all services which are used by filtering
    /// </summary>
    public static class FilteringServiceLocator
    {
        /// <summary>
        /// Cached after the first resolve, so later changes to the container registration do not
        /// affect an already resolved manager.
        /// </summary>
        private static IFilteringManager m_FilteringManager;

        /// <summary>
        /// The registration runs once, before the first use of any member of this class, against
        /// the shared current container.
        /// </summary>
        static FilteringServiceLocator()
        {
            // Register all services manually here
            IoC.Register<IFilteringManager, FilteringManager>();
        }

        /// <summary>
        /// Gets current container IoC
        /// </summary>
        public static TinyIoCContainer IoC
        {
            get
            {
                return TinyIoCContainer.Current;
            }
        }

        /// <summary>
        /// Gets filtering manager service.
        /// </summary>
        public static IFilteringManager FilteringManager
        {
            get
            {
                return m_FilteringManager ?? (m_FilteringManager = IoC.Resolve<IFilteringManager>());
            }
        }

        /// <summary>
        /// Publishes request filtered message.
        /// </summary>
        /// <param name="requestFilteredMessage">Request filtered message.</param>
        public static void PublishRequestFilteredMessage(RequestFilteredMessage requestFilteredMessage)
        {
            // Publishing is asynchronous, so subscribers run after this call returns and cannot
            // affect the filtered request.
            IoC.Resolve<ITinyMessengerHub>().PublishAsync(requestFilteredMessage);
        }

        /// <summary>
        /// Publishes connection procesed message.
        /// </summary>
        /// <param name="connectionProcessedMessage">Connection processed message.</param>
        public static void PublishConnectionProcessedMessage(ConnectionProcessedMessage connectionProcessedMessage)
        {
            IoC.Resolve<ITinyMessengerHub>().PublishAsync(connectionProcessedMessage);
        }
    }
}
