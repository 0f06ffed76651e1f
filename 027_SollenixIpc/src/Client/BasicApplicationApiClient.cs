using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Windows.Threading;
using Sollenix.Ipc.Contract;
using Sollenix.Ipc.Events.SciterMappingReferredEvents;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Ipc;
using SolleNix.Utils.Ipc.Events;
using SolleNix.Utils.UI.Wpf;
using TinyMessenger;
using WindowsMutex = System.Threading.Mutex;

namespace Sollenix.Ipc.Client
{
    /// <summary>
    /// Basic application api client
    /// </summary>
    public abstract class BasicApplicationApiClient<TIApplicationApi> where TIApplicationApi: ICommunicationApi
    {
        #region Consts

        /// <summary>
        /// Timeout for closing the channel factory
        /// </summary>
        private const int ThreadTimeoutMs = 3;

        /// <summary>
        /// How match retry connect to service
        /// </summary>
        private const int RetryConnectCount = 1;

        #endregion

        #region Private fields

        /// <summary>
        /// Storage of mappings delegates for receiving service messages
        /// </summary>
        private readonly Dictionary<Type, MethodInfo> _delegates = new Dictionary<Type, MethodInfo>();

        /// <summary>
        /// Service api end point
        /// </summary>
        private readonly String _serviceEndPoint;

        /// <summary>
        /// Tinymessenger hub, for publish messages from service up in application
        /// </summary>
        private readonly ITinyMessengerHub _hub;

        /// <summary>
        /// Channel factory for client connect channel
        /// </summary>
        private ChannelFactory<TIApplicationApi> _channelFactory;

        /// <summary>
        /// Mutex for indicate that applciation wait messages for exit
        /// </summary>
        private WindowsMutex _clientMutex;

        /// <summary>
        /// Handle for notify singleton windows service about sends its messages
        /// </summary>
        private EventWaitHandle _serviceNotificationWaitHandle;

        /// <summary>
        /// Thread for waiting service messages
        /// </summary>
        private Thread _waitingMessagesThread;

        /// <summary>
        /// Whether client is connected
        /// </summary>
        private bool _isConnected;

        /// <summary>
        /// Lock object for connect or disconnect methods
        /// </summary>
        private readonly object _connectDisconnectLock = new object();

        #endregion

        #region Consts

        /// <summary>
        /// Key header name
        /// </summary>
        private const string KeyHeader = "Key";

        #endregion

        #region Private fields

        /// <summary>
        /// Service client id
        /// </summary>
        private string _clientId;

        /// <summary>
        /// Key, which service checks to authorize a client
        /// </summary>
        private readonly string _key;

        #endregion

        /// <summary>
        /// Constructor.
        /// Connect to service api
        /// </summary>
        /// <param name="serviceEndPoint">The service end point.</param>
        /// <param name="hub">The hub.</param>
        /// <param name="key">Key, which service checks to authorize a client.</param>
        protected BasicApplicationApiClient(string serviceEndPoint, ITinyMessengerHub hub, string key)
        {
            // Runs before the fields are assigned, so ClientId is already set when the creation
            // log line below reads it.
            Initialize();

            this._serviceEndPoint = serviceEndPoint;
            this._hub = hub;
            _key = key;

            Logger.Verbose("Basic application client was created: service endpoint = {0}, client id = {1}", serviceEndPoint, ClientId);

        }

        #region Properties

        /// <summary>
        /// Gets current service client unique id.
        /// </summary>
        /// <value>
        /// The current service client identifier.
        /// </value>
        public string ClientId
        {
            get { return _clientId; }
            private set { _clientId = value; }
        }

        /// <summary>
        /// Returns whether client is connected to service
        /// </summary>
        public bool IsConnected {
            get
            {
                lock (_connectDisconnectLock)
                {
                    return _isConnected;
                }
            }
            private set
            {
                lock (_connectDisconnectLock)
                {
                    _isConnected = value;
                }
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Connects to service
        /// </summary>
        public void Connect()
        {
            lock (_connectDisconnectLock)
            {
                try
                {
                    Logger.Info("Connecting to service...");
                    if (IsConnected)
                    {
                        Logger.Info("Already connected. Exit.");
                        return;
                    }

                    // Opens the channel factory and sends Connect; if this throws, the catch below
                    // keeps IsConnected false and rethrows to the caller.
                    InitializeServiceConnection();

                    // Must be set before the thread starts, because the waiting loop exits at once
                    // while IsConnected is false.
                    IsConnected = true;

                    StartWaitingMessagesThread();

                    Logger.Info("Successfully connected to service.");
                }
                catch
                {
                    IsConnected = false;
                    throw;
                }
            }
        }

        /// <summary>
        /// Disconnects from service
        /// </summary>
        /// <param name="isWantStopFiltering">Whether we want to stop filtering]</param>
        /// <param name="leaveServiceRunning">Whether to leave service running"/></param>
        public void Disconnect(bool isWantStopFiltering = false, bool leaveServiceRunning = true)
        {
            lock (_connectDisconnectLock)
            {
                try
                {
                    Logger.Info("Disconnecting from service...");
                    if (!IsConnected)
                    {
                        Logger.Info("Already disconnected. Exit.");
                        return;
                    }

                    // setting singleton mutex
                    if (isWantStopFiltering)
                    {
                        // Releasing and setting these objects tells the service this client is
                        // leaving; after this they are disposed, so a second stop request ends in
                        // the ObjectDisposedException catch below.
                        WpfUtils.RunOnUiThread(() =>
                        {
                            // Release must run on the thread that created the mutex, which is the
                            // UI thread.
                            _clientMutex.ReleaseMutex();
                            _clientMutex.Dispose();
                        });

                        _serviceNotificationWaitHandle.Set();
                        _serviceNotificationWaitHandle.Dispose();
                    }

                    // Cleared before the thread is stopped so the waiting loop sees false on its
                    // next check and leaves.
                    IsConnected = false;

                    // When Disconnect runs on the waiting thread itself, it is not joined, which
                    // avoids a thread waiting on itself.
                    StopWaitingMessagesThread();
                    DisposeClientConnectionToServiceProxy(isWantStopFiltering, leaveServiceRunning);

                    //publish disconnected method
                    _hub.PublishAsync(new DisconnectedMessage(this));

                    Logger.Info("Successfully disconnected from service.");
                }
                catch (ObjectDisposedException)
                {
                    Logger.Info("Mutex already was disposed.");
                }
                catch (Exception ex)
                {
                    Logger.QuietWarn(ex, "Stop error, when disconnecting from service.");
                }
            }
        }


        /// <summary>
        /// Call service method
        /// </summary>
        /// <param name="codeBlock">Code block for update client settings</param>
        protected void CallServiceMethod(UseServiceDelegate codeBlock)
        {
            // Calls made while disconnected are logged and dropped without an error.
            if (!IsConnected)
            {
                Logger.Verbose("Client is not connected and cannot call service method {0}", codeBlock.Method.Name);
                return;
            }

            try
            {
                UseClientConnectionToServiceProxy(codeBlock);
            }
            catch (EndpointNotFoundException)
            {
                // A missing endpoint is handled like a fault: the client disconnects before the
                // exception reaches the caller.
                OnClientOrChannelFactoryFaulted(this, null);
                throw;
            }
            catch (Exception ex)
            {
                Logger.QuietWarn(ex, "Problem with service calling method {0}.", codeBlock.Method.Name);
                throw;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Uses client connected to service proxy
        /// </summary>
        /// <param name="doWork">Working code</param>
        private void UseClientConnectionToServiceProxy(UseServiceDelegate doWork)
        {
            // Each call gets a new channel from the shared factory; it is closed on success and
            // aborted on any exception, so a faulted channel is never reused.
            var proxy = (IClientChannel)_channelFactory.CreateChannel();
            var success = false;
            try
            {
                // The scope makes OperationContext.Current refer to this proxy, so the id and key
                // headers are attached to the call made through it.
                using (new OperationContextScope(proxy))
                {
                    IpcUtils.SetClientIdHeader(ClientId);
                    AddKeyHeaderForNextMessage();

                    doWork((TIApplicationApi)proxy);

                    proxy.Close();
                }
                success = true;
            }
            finally
            {
                if (!success) { proxy.Abort(); }
            }
        }

        /// <summary>
        /// Uses client connection to service proxy with reconnect if timeout exception
        /// </summary>
        /// <param name="doWork">Working code</param>
        private void UseClientConnectionToServiceProxyWithReconnect(UseServiceDelegate doWork)
        {
            // With RetryConnectCount = 1 the loop runs at most twice (i = 0, 1); only
            // TimeoutException is retried, and other exceptions pass straight to the caller.
            for (var i = 0; i <= RetryConnectCount; i++)
            {
                try
                {
                    UseClientConnectionToServiceProxy(doWork);
                    break;
                }
                catch (TimeoutException)
                {
                    if (i >= RetryConnectCount)
                    {
                        // The format arguments are given in the reverse order of the placeholders.
                        Logger.Error("Couldn't receive messages after {0} attempts. Method = {1}", doWork.Method.Name, RetryConnectCount);

                        // all retries of connection timeout => throw exception
                        throw;
                    }

                    // else retry
                    Logger.Info("Retrying: method = {0}", doWork.Method.Name);
                }
            }
        }


        /// <summary>
        /// Initializes the service connection.
        /// </summary>
        private void InitializeServiceConnection()
        {
            var binding = IpcUtils.CreateBinding();
            var endpointAddress = new EndpointAddress(IpcUtils.GetEndpointAddress(_serviceEndPoint));
            _channelFactory = new ChannelFactory<TIApplicationApi>(binding, endpointAddress);
            var clientTypeName = GetType().FullName;
            var clientIdentity = ClientIdentity.Create(clientTypeName);
            UseClientConnectionToServiceProxyWithReconnect(proxy => proxy.Connect(clientIdentity));

            // Subscribed only after Connect succeeds, so a failure during connecting is reported
            // through the exception instead.
            _channelFactory.Faulted += OnClientOrChannelFactoryFaulted;
        }

        /// <summary>
        /// Disposes the client connection to service proxy.
        /// </summary>
        /// <param name="isWantStopFiltering">Whether we want to stop filtering]</param>
        /// <param name="leaveServiceRunning">Whether to leave service running"/></param>
        private void DisposeClientConnectionToServiceProxy(bool isWantStopFiltering, bool leaveServiceRunning)
        {
            var factory = _channelFactory;
            // Skips the Disconnect call when the factory has already faulted, been aborted or been
            // closed, for example after OnClientOrChannelFactoryFaulted.
            if (factory == null || factory.State != CommunicationState.Opened) { return; }

            // Disconnects a client from service
            try
            {
                Logger.Info("Disconnecting from service...");
                Logger.Flush();

                UseClientConnectionToServiceProxyWithReconnect(proxy => proxy.Disconnect(isWantStopFiltering, leaveServiceRunning));

                Logger.Info("Connection to service has been disconnected successfully.");
                Logger.Flush();
            }
            catch (EndpointNotFoundException)
            {
                Logger.Info("Service is dead.");
            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Couldn't disconnect from service.");
            }
            finally
            {
                try
                {
                    // Unsubscribed before Close so that closing the factory cannot raise Faulted
                    // and call Disconnect again.
                    factory.Faulted -= OnClientOrChannelFactoryFaulted;
                    // TimeSpan(long) counts ticks of 100 ns, so 3 gives a timeout of 0.3
                    // microseconds, not 3 ms.
                    var closingTimeout = new TimeSpan(ThreadTimeoutMs);
                    factory.Close(closingTimeout);
                }
                catch (Exception ex)
                {
                    Logger.Warn("Exception, when closing channel factory: {0}", ex);
                }
            }
        }

        /// <summary>
        /// Starts the waiting messages thread.
        /// </summary>
        private void StartWaitingMessagesThread()
        {
            // The thread is aborted only if an older waiting thread is still alive, so at most one
            // thread polls at a time.
            if (_waitingMessagesThread != null && _waitingMessagesThread.IsAlive)
            {
                _waitingMessagesThread.Abort();
            }

            _waitingMessagesThread = new Thread(WaitServiceMessagesWork) { IsBackground = true };
            _waitingMessagesThread.Start();
        }

        /// <summary>
        /// Stops the waiting messages thread.
        /// </summary>
        private void StopWaitingMessagesThread()
        {
            Logger.Info("Stopping waiting thread...");
            if (_waitingMessagesThread == null)
            {
                Logger.Info("Couldn't abort waiting thread. It's null.");
                return;
            }

            if (Thread.CurrentThread != _waitingMessagesThread)
            {
                // Waits at most 100 ms; the thread is a background thread, so one that is still
                // running does not keep the process alive.
                if (_waitingMessagesThread.Join(TimeSpan.FromMilliseconds(100)))
                {
                    Logger.Info("Successfully stopped waiting thread.");
                }
                else
                {
                    Logger.Info("Couldn't stop waiting thread within the specified timeout.");
                }
            }

            _waitingMessagesThread = null;
        }

        #endregion

        /// <summary>
        /// Works, while client and service are loaded
        /// </summary>
        private void WaitServiceMessagesWork()
        {
            try
            {
                Logger.Info("Entered to service messages waiting work...");
                while (IsConnected)
                {
                    // Leaves the loop when the service's singleton mutex is gone; the exception is
                    // handled by the general catch, which disconnects.
                    if (!IpcUtils.IsSingletonMutexExists(IpcServiceConstants.MutexName))
                    {
                        throw new AbandonedMutexException("Mutex is abandoned.");
                    }

                    if (!IsConnected)
                    {
                        Logger.Info("_isConnected = false . Aborting thread...");
                        return;
                    }

                    var messages = new List<ServiceMessage>();
                    // Replaces the list with the service result; a timeout is retried once before
                    // the loop exits.
                    UseClientConnectionToServiceProxyWithReconnect(proxy => messages = proxy.GetApplicationMessages());
                    foreach (var message in messages)
                    {
                        // Skips messages this client sent itself.
                        if (message.SenderId != ClientId)
                        {
                            InvokePublishForServiceMessage(message);
                        }

                        // The inner message of an aggregate is always published, even when the
                        // outer message came from this client.
                        var mappingMessage = message as IAggregateMappingReferredMessage;
                        if (mappingMessage != null)
                        {
                            InvokePublishForServiceMessage((ServiceMessage)mappingMessage.InnerMessage);
                        }
                    }

                    // Wakes when the service signals the handle, or after 10 seconds at most, then
                    // polls again.
                    _serviceNotificationWaitHandle.WaitOne(TimeSpan.FromSeconds(10));
                }
            }
            catch (EndpointNotFoundException)
            {
                Logger.Warn("Service has died. Rebooting client connection...");
                // Each failure ends with Disconnect, which publishes DisconnectedMessage so the
                // application can reconnect.
                Disconnect(false);
            }
            catch (ObjectDisposedException)
            {
                Logger.Info("Mutex has disposed. Rebooting client connection...");
                Disconnect(false);
            }
            catch (Exception exc)
            {
                Logger.QuietWarn(exc, "Abort waiting failed. Rebooting client connection...");
                Disconnect(false);
            }
            finally
            {
                Logger.Info("Exiting from service messages waiting work...");
            }
        }

        /// <summary>
        /// Invokes the publish for service message.
        /// </summary>
        /// <param name="message">The message.</param>
        private void InvokePublishForServiceMessage(ServiceMessage message)
        {
            var messageType = message.GetType();

            if (!_delegates.ContainsKey(messageType))
            {
                // The generic PublishAsync overload that takes one parameter is resolved by
                // reflection, because the message type is only known at run time.
                var publishMethodInfo = _hub.GetType().GetMethods().Single(m => m.Name == nameof(ITinyMessengerHub.PublishAsync) && m.IsGenericMethod && m.GetParameters().Length == 1);

                var genericPublishMethodInfo = publishMethodInfo.MakeGenericMethod(new[] { messageType });

                // The closed generic method is cached per message type; _delegates is only used
                // from the waiting thread.
                _delegates[messageType] = genericPublishMethodInfo;
            }

            // Publishing uses the runtime type, so subscribers to the concrete message type
            // receive it.
            _delegates[messageType].Invoke(_hub, new object[] { message });
        }

        /// <summary>
        /// Create channel for publish message from interprocess communication between service and client
        /// </summary>
        private void Initialize()
        {
            ClientId = Guid.NewGuid().ToString();
            Logger.Info("Create new client id = {0}", ClientId);

            // The client mutex is created on the UI thread; Disconnect releases it on the UI
            // thread as well, because a mutex can only be released by the thread that owns it.
            WpfUtils.RunOnUiThread(() => _clientMutex = IpcUtils.CreateClientMutex(ClientId, IpcServiceConstants.ClientMutexNameTemplate));
            // This handle is named after the client id, so it only wakes this client; the waiting
            // loop blocks on it between polls.
            _serviceNotificationWaitHandle = IpcUtils.CreateServiceMessageExchangeWaitHandle(ClientId, IpcServiceConstants.ClientMessageExchangeWaitHandleNameTemplate);
        }

        /// <summary>
        /// Occurs, when client faulted
        /// </summary>
        /// <param name="sender">Sender, that fried event</param>
        /// <param name="args">Event args</param>
        private void OnClientOrChannelFactoryFaulted(object sender, EventArgs args)
        {
            Logger.Warn("Client is faulted. Disconnecting...");

            // Aborting changes the factory state away from Opened, so the disconnect below skips
            // the service call and only closes the factory.
            _channelFactory.Abort();

            Disconnect(false);
        }

        /// <summary>
        /// Adds Key header to a following sended message
        /// </summary>
        private void AddKeyHeaderForNextMessage()
        {
            var messageHeader = new MessageHeader<string>(_key);
            // The header uses an empty namespace; the service reads the key under the name "Key".
            var untyped = messageHeader.GetUntypedHeader(KeyHeader, "");
            OperationContext.Current.OutgoingMessageHeaders.Add(untyped);
        }

        #region Delegates

        /// <summary>
        /// Delegate for using service proxy
        /// </summary>
        /// <param name="proxy">Proxy, which should call method service method</param>
        protected delegate void UseServiceDelegate(TIApplicationApi proxy);
        #endregion
    }
}
