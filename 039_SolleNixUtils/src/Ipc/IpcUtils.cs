using System;
using System.Security.AccessControl;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;

namespace SolleNix.Utils.Ipc
{
    /// <summary>
    /// Provides methods for IPC based on WCF and system mutex objects
    /// </summary>
    public abstract class IpcUtils
    {
        /// <summary>
        /// Creates mutex to use in singleton applications
        /// </summary>
        /// <param name="singletonMutexId">Well-known ID of the mutex</param>
        /// <returns>Mutex object</returns>
        public static Mutex CreateSingletonMutex(string singletonMutexId)
        {
            if (!WindowsAccountsAvailable)
            {
                return new Mutex(false, singletonMutexId);
            }

            var securityAttrs = new MutexSecurity();
            securityAttrs.AddAccessRule(new MutexAccessRule("Users", MutexRights.FullControl, AccessControlType.Allow));
            securityAttrs.AddAccessRule(new MutexAccessRule("CREATOR OWNER", MutexRights.FullControl, AccessControlType.Allow));
            securityAttrs.AddAccessRule(new MutexAccessRule("SYSTEM", MutexRights.FullControl, AccessControlType.Allow));

            bool createdNew;
            var mutex = new Mutex(false, singletonMutexId, out createdNew, securityAttrs);

            return mutex;
        }

        /// <summary>
        /// Checks whether singleton mutex exists by its well-known ID
        /// </summary>
        /// <param name="singletonMutexId">Well-known ID of the mutex to check existance for</param>
        /// <returns>True if exists, false otherwise</returns>
        public static bool IsSingletonMutexExists(string singletonMutexId)
        {
            try
            {
                using (var mutex = Mutex.OpenExisting(singletonMutexId))
                {
                    return true;
                }
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                return false;
            }
            catch (UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>
        /// Wait handle for the singleton mutex existance
        /// </summary>
        /// <param name="waitTimeout">Wait timeout</param>
        /// <param name="singletonMutexId">Well-known ID of the mutex</param>
        /// <returns>True if mutex exists, false otherwise</returns>
        public static bool WaitForSingletonMutex(TimeSpan waitTimeout, string singletonMutexId)
        {
            return SpinWait.SpinUntil(() => IsSingletonMutexExists(singletonMutexId), waitTimeout);
        }

        /// <summary>
        /// Creates mutex to use in client applications
        /// </summary>
        /// <param name="clientId">ID of the client application</param>
        /// <param name="clientMutexIdTemplate">String template to build unique mutex ID from using client application Id</param>
        /// <returns>Mutex object</returns>
        public static Mutex CreateClientMutex(string clientId, string clientMutexIdTemplate)
        {
            if (string.IsNullOrEmpty(clientId))
                throw new ArgumentException(@"Client app ID must be non-empty string");
            if (clientMutexIdTemplate == null)
                throw new ArgumentException(@"Client mutex ID template must be non-empty string");

            var mutexId = string.Format(clientMutexIdTemplate, clientId);
            if (!WindowsAccountsAvailable)
            {
                return new Mutex(false, mutexId);
            }

            var securityAttrs = new MutexSecurity();
            securityAttrs.AddAccessRule(new MutexAccessRule("Users", MutexRights.FullControl, AccessControlType.Allow));
            securityAttrs.AddAccessRule(new MutexAccessRule("CREATOR OWNER", MutexRights.FullControl, AccessControlType.Allow));
            securityAttrs.AddAccessRule(new MutexAccessRule("SYSTEM", MutexRights.FullControl, AccessControlType.Allow));

            bool createdNew;
            var mutex = new Mutex(false, mutexId, out createdNew, securityAttrs);

            return mutex;
        }

        /// <summary>
        /// Opens existing client mutex
        /// </summary>
        /// <param name="clientId">ID of the client application</param>
        /// <param name="clientMutexIdTemplate">String template to build unique mutex ID from using client application Id</param>
        /// <returns>Mutex object or null</returns>
        public static Mutex OpenExistingClientMutex(string clientId, string clientMutexIdTemplate)
        {
            if (string.IsNullOrEmpty(clientId))
                throw new ArgumentException(@"Client app ID must be non-empty string");
            if (clientMutexIdTemplate == null)
                throw new ArgumentException(@"Client mutex ID template must be non-empty string");

            var mutexId = string.Format(clientMutexIdTemplate, clientId);

            try
            {
                var mutex = Mutex.OpenExisting(mutexId);
                return mutex;
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                return null;
            }
        }

        /// <summary>
        /// Creates service message exchange wait handle (EventWaitHandle)
        /// </summary>
        /// <param name="clientId">ID of the client application</param>
        /// <param name="serviceMessageExchangeMutexIdTemplate">String template to build unique message exchange wait handle ID from using client application Id</param>
        /// <returns>Wait handle (EventWaitHandle) object</returns>
        public static EventWaitHandle CreateServiceMessageExchangeWaitHandle(string clientId, string serviceMessageExchangeMutexIdTemplate)
        {
            if (string.IsNullOrEmpty(clientId))
                throw new ArgumentException(@"Client app ID must be non-empty string");
            if (serviceMessageExchangeMutexIdTemplate == null)
                throw new ArgumentException(@"Service message exchange mutex ID template must be non-empty string");

            var mutexId = string.Format(serviceMessageExchangeMutexIdTemplate, clientId);
            if (!WindowsAccountsAvailable)
            {
                return new EventWaitHandle(false, EventResetMode.AutoReset, mutexId);
            }

            var securityAttrs = new EventWaitHandleSecurity();
            securityAttrs.AddAccessRule(new EventWaitHandleAccessRule("Users", EventWaitHandleRights.FullControl, AccessControlType.Allow));
            securityAttrs.AddAccessRule(new EventWaitHandleAccessRule("CREATOR OWNER", EventWaitHandleRights.FullControl, AccessControlType.Allow));
            securityAttrs.AddAccessRule(new EventWaitHandleAccessRule("SYSTEM", EventWaitHandleRights.FullControl, AccessControlType.Allow));

            bool createdNew;
            var mutex = new EventWaitHandle(false, EventResetMode.AutoReset, mutexId, out createdNew, securityAttrs);

            return mutex;
        }

        /// <summary>
        /// Opens existing service message exchange wait handle (EventWaitHandle)
        /// </summary>
        /// <param name="clientId">ID of the client application</param>
        /// <param name="serviceMessageExchangeMutexIdTemplate">String template to build unique message exchange wait handle ID from using client application Id</param>
        /// <returns>Wait handle (EventWaitHandle) object or null</returns>
        public static EventWaitHandle OpenExistingServiceMessageExchangeWaitHandle(string clientId, string serviceMessageExchangeMutexIdTemplate)
        {
            if (string.IsNullOrEmpty(clientId))
                throw new ArgumentException(@"Client app ID must be non-empty string");
            if (serviceMessageExchangeMutexIdTemplate == null)
                throw new ArgumentException(@"Service message exchange mutex ID template must be non-empty string");

            var mutexId = string.Format(serviceMessageExchangeMutexIdTemplate, clientId);

            try
            {
#if DEBUG
                // Need this for UWP apps whoch have a separate .NET process
                var mutex = EventWaitHandle.OpenExisting(mutexId, EventWaitHandleRights.Synchronize | EventWaitHandleRights.Modify);
#else
                var mutex = EventWaitHandle.OpenExisting(mutexId);
#endif
                return mutex;
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                return null;
            }
        }

        /// <summary>
        /// Creates binding for IPC
        /// </summary>
        public static System.ServiceModel.Channels.Binding CreateBinding()
        {
            if (!NamedPipesAvailable)
            {
                return new NetTcpBinding(SecurityMode.None) { OpenTimeout = TimeSpan.FromSeconds(5), CloseTimeout = TimeSpan.FromSeconds(5), SendTimeout = TimeSpan.FromSeconds(10) };
            }

            var binding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.Transport);
            binding.TransactionFlow = false;
            binding.Security.Transport.ProtectionLevel = System.Net.Security.ProtectionLevel.EncryptAndSign;

            binding.OpenTimeout = TimeSpan.FromSeconds(5);
            binding.CloseTimeout = TimeSpan.FromSeconds(5);
            binding.SendTimeout = TimeSpan.FromSeconds(10);

            return binding;
        }

        /// <summary>
        /// Named pipes carry the calls on Windows; where they are not available (Mono's named-pipe client
        /// channel fails off Windows) the same endpoint is served over TCP on the loopback, at this port.
        /// </summary>
        private static readonly bool NamedPipesAvailable = Environment.OSVersion.Platform == PlatformID.Win32NT;

        private const int LoopbackPort = 47390;

        /// <summary>
        /// The access rules name Windows accounts ("Users", "CREATOR OWNER", "SYSTEM"), which other platforms
        /// cannot map: there the kernel objects are created with the default access.
        /// </summary>
        private static readonly bool WindowsAccountsAvailable = Environment.OSVersion.Platform == PlatformID.Win32NT;

        /// <summary>
        /// Address of the endpoint for the transport <see cref="CreateBinding"/> uses
        /// </summary>
        public static string GetEndpointAddress(string endPoint)
        {
            return NamedPipesAvailable ? endPoint : new UriBuilder(endPoint) { Scheme = "net.tcp", Port = LoopbackPort }.Uri.ToString();
        }

        /// <summary>
        /// Publishes service to he specified endpoint
        /// </summary>
        public static ServiceHost PublishService(string endPoint, Type contract, object serviceInstance)
        {
            var serviceHost = new ServiceHost(serviceInstance);

            var serviceBehavior = serviceHost.Description.Behaviors.Find<ServiceBehaviorAttribute>();

            serviceBehavior.MaxItemsInObjectGraph = Int32.MaxValue;

            serviceHost.Description.Behaviors.Add(new NetDataContractFormatAttribute());

            var binding = CreateBinding();

            serviceHost.AddServiceEndpoint(contract, binding, GetEndpointAddress(endPoint));

            if (NamedPipesAvailable)
            {
                serviceHost.Open();
            }
            else
            {
                // Mono's Open leaves a completed TransactionScope as the opening thread's ambient transaction,
                // which fails every later SQLite connection there: the host is opened on a thread of its own.
                Exception openError = null;
                var opener = new Thread(() =>
                {
                    try { serviceHost.Open(); }
                    catch (Exception ex) { openError = ex; }
                });
                opener.Start();
                opener.Join();
                if (openError != null)
                {
                    System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(openError).Throw();
                }
            }

            return serviceHost;
        }

        /// <summary>
        /// Returns client id message header value for WCF calls
        /// </summary>
        public static string GetClientIdHeader()
        {
            object obj = new object();

            lock (obj)
            {
                if (OperationContext.Current == null)
                    return null;

                var headerIndex = OperationContext.Current.IncomingMessageHeaders.FindHeader("ClientId", "");

                if (headerIndex < 0)
                    return null;

                var clientId = OperationContext.Current.IncomingMessageHeaders.GetHeader<string>(headerIndex);

                return clientId;
            }
        }

        /// <summary>
        /// Sets client id message header for WCF calls
        /// </summary>
        public static void SetClientIdHeader(string clientId)
        {
            OperationContext.Current.OutgoingMessageHeaders.Add(MessageHeader.CreateHeader("ClientId", "", clientId));
        }
    }
}
