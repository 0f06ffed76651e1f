/*
 * Wraps a WCF ChannelFactory for contract T over an unsecured named pipe and runs each call on its
 * own short-lived channel. Connect must come first: it builds the factory and hooks its Faulted
 * and Closed events. A fault aborts the factory, the abort closes it, and the close handler
 * reconnects to the same address. Reconnects that follow each other within a minute are counted,
 * and when the count reaches three the client stops reconnecting and raises ChannelFault with
 * typeof(T).
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using System.Xml;
using Sollenix.Commons.Lang;

namespace Sollenix.Commons
{
    public class ServiceClient<T> : IServiceClient
    {
        #region Public methods

        /// <param name="address">Address.</param>
        public void Connect(string address)
        {
            m_Address = address;
            var binding = new NetNamedPipeBinding
            {
                MaxReceivedMessageSize = Int32.MaxValue,
                Security = new NetNamedPipeSecurity
                {
                    Mode = NetNamedPipeSecurityMode.None,
                    Transport = new NamedPipeTransportSecurity
                    {
                        ProtectionLevel = System.Net.Security.ProtectionLevel.None
                    }
                },
                TransactionFlow = false,
                ReaderQuotas = XmlDictionaryReaderQuotas.Max,
                MaxBufferSize = Int32.MaxValue,
            };

            // The stopwatch is never reset, so the logged ticks add up over every Connect,
            // reconnects included.
            m_ProcessWatcher.Start();
            m_ChannelFactory = new ChannelFactory<T>(binding, new EndpointAddress(m_Address));
            m_ProcessWatcher.Stop();
            Logger.Verbose("Create channelFactory for {0}, ticks: {1}", typeof(T), m_ProcessWatcher.ElapsedTicks);

            m_ChannelFactory.Faulted += FaultedHandler;
            m_ChannelFactory.Closed += ClosedHandler;

            ChangeMaxObjectValue(m_ChannelFactory);
        }

        public void Close()
        {
            m_IsClosed = true;
            // m_IsClosed is set before closing because closing raises the Closed event, and
            // ClosedHandler must see the flag so it does not reconnect.
            m_ChannelFactory.Close(m_ClsoeTimeout);
        }

        /// <summary>
        /// Each call opens a new channel from the factory and closes it on success. If the delegate
        /// or the close throws, the finally block aborts the channel instead. An unreachable
        /// endpoint also raises ChannelFault before the exception goes on to the caller.
        /// </summary>
        public void Call(UseServiceDelegate codeBlock)
        {
            var proxy = (IClientChannel)m_ChannelFactory.CreateChannel();

            var closed = false;
            try
            {
                codeBlock((T)proxy);
                proxy.Close();
                closed = true;
            }
            catch (EndpointNotFoundException)
            {
                InvokeChannelFault();
                throw;
            }
            catch (Exception ex)
            {
                Logger.Warn("Error while calling service method: {0}.", ex);
                throw; //Just pass it upper, after aborted call
            }
            finally
            {
                if (!closed)
                {
                    proxy.Abort();
                }
            }
        }

        public event Action<Type> ChannelFault;

        #endregion

        #region Private methods

        private void InvokeChannelFault()
        {
            if (ChannelFault != null)
            {
                ChannelFault(typeof(T));
            }
        }

        private void FaultedHandler(object sender, EventArgs ea)
        {
            Logger.Warn("Channel is in fault state, abort it");
            m_ChannelFactory.Abort();
        }

        private void ClosedHandler(object sender, EventArgs ea)
        {
            // The handlers come off the old factory here, before Connect replaces it and hooks the
            // new one.
            m_ChannelFactory.Faulted -= FaultedHandler;
            m_ChannelFactory.Closed -= ClosedHandler;

            if (m_IsClosed)
            {
                return;
            }

            // The first close finds MinValue and sets the count to 0. Closes two, three and four,
            // each within a minute of the previous reconnect, give counts of 1, 2 and 3, and at 3
            // no reconnect happens. A gap longer than a minute sets the count back to 0.
            if (m_LastChannelCloseTime != DateTime.MinValue && DateTime.Now.Subtract(m_LastChannelCloseTime).TotalMinutes <= CHANNEL_RESURRECTION_PERIOD_MINUTES)
            {
                m_CurrentResurrectionsCount++;
            }
            else
            {
                m_CurrentResurrectionsCount = 0;
            }

            if (m_CurrentResurrectionsCount >= CHANNEL_RESURECTION_MAX_COUNT)
            {
                Logger.Error("No more attempts to ressurect channel. Set it to fault state.");
                InvokeChannelFault();
                return;
            }

            m_LastChannelCloseTime = DateTime.Now;

            Logger.Error("Channel is closed, resurrect it in {0} time.", m_CurrentResurrectionsCount);

            Connect(m_Address);
        }

        /// <summary>
        /// Raises the object-graph item limit to Int32.MaxValue on every operation that carries a
        /// DataContractSerializerOperationBehavior, matching the unlimited message sizes set on the
        /// binding.
        /// </summary>
        private static void ChangeMaxObjectValue(ChannelFactory factory)
        {
            foreach (var behavior in factory.Endpoint.Contract.Operations
                .Select(operation => operation.Behaviors.Find<System.ServiceModel.Description.DataContractSerializerOperationBehavior>())
                .Where(behavior => behavior != null))
            {
                behavior.MaxItemsInObjectGraph = Int32.MaxValue;
            }
        }
        #endregion

        #region Public nested types

        public delegate void UseServiceDelegate(T proxy);

        #endregion

        #region Private fields

        private const int CHANNEL_RESURRECTION_PERIOD_MINUTES = 1;
        private const int CHANNEL_CLOSE_TIMEOUT_SECCONDS = 10;
        private const int CHANNEL_RESURECTION_MAX_COUNT = 3;

        private ChannelFactory<T> m_ChannelFactory;
        private string m_Address;

        private readonly Stopwatch m_ProcessWatcher = new Stopwatch();

        private readonly TimeSpan m_ClsoeTimeout = new TimeSpan(0, 0, 0, CHANNEL_CLOSE_TIMEOUT_SECCONDS);

        private bool m_IsClosed;
        private int m_CurrentResurrectionsCount;

        private DateTime m_LastChannelCloseTime = DateTime.MinValue;

        #endregion
    }
}
