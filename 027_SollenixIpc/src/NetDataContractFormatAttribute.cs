/*
 * Switches WCF operations from DataContractSerializer to NetDataContractSerializer, which writes
 * .NET type information into each message, so both ends need the same types. The attribute can be
 * placed on a service class, a contract interface or a single method. Whichever WCF behavior hook
 * runs, it walks down from service to endpoints, contracts and operations, swapping each
 * operation's data-contract serializer behavior for the nested subclass.
 */
namespace Sollenix.Ipc
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Description;
    using System.ServiceModel.Dispatcher;
    using System.Runtime.Serialization;
    using System.Xml;

    /// <summary>
    /// AllowMultiple is false, so a target carries at most one instance. The same instance acts as
    /// an operation, contract or service behavior, depending on where it is placed.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Class | AttributeTargets.Interface, AllowMultiple = false)]
    public class NetDataContractFormatAttribute : Attribute, IOperationBehavior, IContractBehavior, IServiceBehavior
    {
        #region IContractBehavior Members

        /// <summary>
        /// The swap happens in the apply hooks, so there is nothing to add to the binding here.
        /// </summary>
        void IContractBehavior.AddBindingParameters(ContractDescription b, ServiceEndpoint c, BindingParameterCollection d)
        {

        }

        /// <summary>
        /// Contract-level hook on the client side, which rewrites every operation of the contract.
        /// </summary>
        void IContractBehavior.ApplyClientBehavior(ContractDescription b, ServiceEndpoint c, ClientRuntime d)
        {
            ApplyNetDataContractSerialization(b);
        }

        void IContractBehavior.ApplyDispatchBehavior(ContractDescription b, ServiceEndpoint c, DispatchRuntime d)
        {
            ApplyNetDataContractSerialization(b);
        }

        void IContractBehavior.Validate(ContractDescription b, ServiceEndpoint c)
        {

        }

        #endregion

        #region IOperationBehavior Members

        void IOperationBehavior.AddBindingParameters(OperationDescription b, BindingParameterCollection c)
        {

        }

        /// <summary>
        /// Operation-level hook that rewrites only the decorated operation, on both the client and
        /// the dispatch side.
        /// </summary>
        void IOperationBehavior.ApplyClientBehavior(OperationDescription b, ClientOperation c)
        {
            ApplyNetDataContractSerialization(b);
        }

        void IOperationBehavior.ApplyDispatchBehavior(OperationDescription b, DispatchOperation c)
        {
            ApplyNetDataContractSerialization(b);
        }

        void IOperationBehavior.Validate(OperationDescription b)
        {

        }

        #endregion

        #region IServiceBehavior Members

        /// <summary>
        /// On a service class, the swap runs over all endpoints here and again in
        /// ApplyDispatchBehavior.
        /// </summary>
        void IServiceBehavior.AddBindingParameters(ServiceDescription b, ServiceHostBase c, Collection<ServiceEndpoint> d, BindingParameterCollection e)
        {
            ApplyNetDataContractSerialization(b);
        }

        void IServiceBehavior.ApplyDispatchBehavior(ServiceDescription b, ServiceHostBase c)
        {
            ApplyNetDataContractSerialization(b);
        }

        void IServiceBehavior.Validate(ServiceDescription b, ServiceHostBase c)
        {

        }

        #endregion

        /// <summary>
        /// Fans out from the service description to each of its endpoints.
        /// </summary>
        static void ApplyNetDataContractSerialization(ServiceDescription b)
        {
            foreach (ServiceEndpoint d in b.Endpoints)
            {
                ApplyNetDataContractSerialization(d);
            }
        }

        static void ApplyNetDataContractSerialization(ContractDescription b)
        {
            foreach (OperationDescription d in b.Operations)
            {
                ApplyNetDataContractSerialization(d);
            }
        }

        static void ApplyNetDataContractSerialization(ServiceEndpoint b)
        {
            // Metadata exchange endpoints are skipped, so their contract keeps its standard
            // serializer.
            if (b.Contract.ContractType == typeof(IMetadataExchange))
            {
                return;
            }
            ApplyNetDataContractSerialization(b.Contract);
        }

        /// <summary>
        /// Only operations that currently carry a DataContractSerializerOperationBehavior are
        /// changed. An operation without one keeps its behaviors untouched.
        /// </summary>
        static void ApplyNetDataContractSerialization(OperationDescription b)
        {
            var c = b.Behaviors.Find<DataContractSerializerOperationBehavior>();

            if (c != null)
            {
                b.Behaviors.Remove(c);
                // The replacement is built from the same operation description, so it takes the
                // removed behavior's place for this operation.
                b.Behaviors.Add(new NetDataContractSerializerOperationBehavior(b));
            }
        }

        /// <summary>
        /// Subclass of the standard serializer behavior whose serializer factories always produce a
        /// NetDataContractSerializer.
        /// </summary>
        public class NetDataContractSerializerOperationBehavior : DataContractSerializerOperationBehavior
        {
            public NetDataContractSerializerOperationBehavior(OperationDescription description)
                : base(description)
            {
            }

            /// <summary>
            /// Every argument is ignored. The serializer is created with no root type, name,
            /// namespace or known types, because it records each object's CLR type in the payload
            /// itself.
            /// </summary>
            public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
            {
                return new NetDataContractSerializer();
            }

            public override XmlObjectSerializer CreateSerializer(Type type, XmlDictionaryString name, XmlDictionaryString ns,
                IList<Type> knownTypes)
            {
                return new NetDataContractSerializer();
            }
        }
    }
}
