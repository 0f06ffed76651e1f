/*
 * Adjusts the data-contract serializer on the service's dispatch side only. As a service behavior,
 * it raises the object-graph limit and drops extension data for each operation of the host's first
 * endpoint. As an operation behavior, it drops extension data for that one operation. The client
 * and contract hooks are empty, so proxies keep their defaults. IpcUtils.PublishService adds this
 * attribute to each host it publishes.
 */
using System;
using System.Collections.ObjectModel;
using System.ServiceModel.Description;

namespace SolleNix.Utils.Ipc
{
    /// <summary>
    /// This attribute is designed for services with NetNamedPipeBinding binding.
    /// This kind of services require NetDataContractFormat behavior to be setuped explicitly 
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class | AttributeTargets.Method)]
    public class NetDataContractFormatAttribute : Attribute, IOperationBehavior, IServiceBehavior, IContractBehavior
    {
        #region IOperationBehavior implementation

        void IOperationBehavior.AddBindingParameters(OperationDescription description, System.ServiceModel.Channels.BindingParameterCollection parameters)
        {
        }

        /// <summary>
        /// Empty, so the attribute changes nothing on a client-side operation.
        /// </summary>
        void IOperationBehavior.ApplyClientBehavior(OperationDescription description, System.ServiceModel.Dispatcher.ClientOperation proxy)
        {
        }

        void IOperationBehavior.ApplyDispatchBehavior(OperationDescription description, System.ServiceModel.Dispatcher.DispatchOperation dispatch)
        {
            // An operation that uses another formatter has no such behavior and is left unchanged.
            var dcsOperationBehavior = description.Behaviors.Find<DataContractSerializerOperationBehavior>() as DataContractSerializerOperationBehavior;

            if (dcsOperationBehavior != null)
            {
                // Unknown members in incoming data are discarded rather than kept in extension
                // data.
                dcsOperationBehavior.IgnoreExtensionDataObject = true;
            }
        }

        void IOperationBehavior.Validate(OperationDescription description)
        {
        }

        #endregion

        #region IContractBehavior implementation

        /// <summary>
        /// All contract hooks are empty, so placing the attribute on a contract interface has no
        /// effect here.
        /// </summary>
        void IContractBehavior.AddBindingParameters(ContractDescription contractDescription, System.ServiceModel.Description.ServiceEndpoint endpoint, System.ServiceModel.Channels.BindingParameterCollection bindingParameters)
        {
        }

        void IContractBehavior.ApplyClientBehavior(ContractDescription contractDescription, System.ServiceModel.Description.ServiceEndpoint endpoint, System.ServiceModel.Dispatcher.ClientRuntime clientRuntime)
        {
        }

        void IContractBehavior.ApplyDispatchBehavior(ContractDescription contractDescription, System.ServiceModel.Description.ServiceEndpoint endpoint, System.ServiceModel.Dispatcher.DispatchRuntime dispatchRuntime)
        {
        }

        void IContractBehavior.Validate(ContractDescription contractDescription, System.ServiceModel.Description.ServiceEndpoint endpoint)
        {
        }

        #endregion

        #region IServiceBehavior implementation

        void IServiceBehavior.AddBindingParameters(ServiceDescription serviceDescription, System.ServiceModel.ServiceHostBase serviceHostBase, Collection<System.ServiceModel.Description.ServiceEndpoint> endpoints, System.ServiceModel.Channels.BindingParameterCollection bindingParameters)
        {
        }

        void IServiceBehavior.ApplyDispatchBehavior(ServiceDescription serviceDescription, System.ServiceModel.ServiceHostBase serviceHostBase)
        {
            // Only the first endpoint's contract is read. PublishService adds one endpoint before
            // Open, so index 0 exists there, but a host with no endpoints would throw.
            var contract = serviceHostBase.Description.Endpoints[0].Contract;

            foreach (var operation in contract.Operations)
            {
                var dcs = operation.Behaviors.Find<DataContractSerializerOperationBehavior>();

                if (dcs == null)
                    continue;

                // This matches the MaxItemsInObjectGraph that PublishService sets on the
                // ServiceBehaviorAttribute.
                dcs.MaxItemsInObjectGraph = Int32.MaxValue;

                dcs.IgnoreExtensionDataObject = true;
            }
        }

        void IServiceBehavior.Validate(ServiceDescription serviceDescription, System.ServiceModel.ServiceHostBase serviceHostBase)
        {
        }
        #endregion
    }
}
