using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Principal;
using TinyMessenger;

namespace SolleNix.Utils.Ipc.Events
{
    /// <summary>
    /// The message published by background service to its clients
    /// </summary>
    [DataContract]
    [KnownType("GetKnownTypes")]
    public abstract class ServiceMessage : ITinyMessage
    {
        /// <summary>
        /// The concrete data-contract messages of the loaded assemblies: the contracts carry them
        /// as ServiceMessage, so the serializer must know each of them.
        /// </summary>
        private static IEnumerable<Type> GetKnownTypes()
        {
            Assembly own = typeof(ServiceMessage).Assembly;
            string ownName = own.GetName().Name;
            return AppDomain.CurrentDomain.GetAssemblies()
                .Where(assembly => !assembly.IsDynamic
                                   && (assembly == own || assembly.GetReferencedAssemblies().Any(name => name.Name == ownName)))
                .SelectMany(GetLoadableTypes)
                .Where(IsConcreteMessage)
                .ToList();
        }

        private static IEnumerable<Type> GetLoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(type => type != null);
            }
        }

        /// <summary>
        /// A type whose base classes can't be loaded here (e.g. views of a UI library) is no message.
        /// </summary>
        private static bool IsConcreteMessage(Type type)
        {
            try
            {
                return typeof(ServiceMessage).IsAssignableFrom(type)
                       && !type.IsAbstract
                       && !type.ContainsGenericParameters
                       && type.IsDefined(typeof(DataContractAttribute), false);
            }
            catch (TypeLoadException)
            {
                return false;
            }
        }

        /// <summary>
        /// Protected so only concrete message types such as ServiceStoppedMessage are created.
        /// </summary>
        protected ServiceMessage()
        {
        }

        /// <summary>
        /// For messages that pass the publishing method's name (CallerMemberName), such as 031's
        /// ManagedUsersChangedMessage.
        /// </summary>
        protected ServiceMessage(string callerMethodName)
        {
            CallerMethodName = callerMethodName;
        }

        /// <summary>
        /// The publishing method's name; not serialized.
        /// </summary>
        [IgnoreDataMember]
        public string CallerMethodName { get; }

        /// <summary>
        /// Carries no DataMember attribute, so it is not serialized and arrives empty on the
        /// receiving side.
        /// </summary>
        public string TargetClientTypeName { get; set; }

        [DataMember]
        public string SenderId { get; set; }

        /// <summary>
        /// Exposes SenderId as the sender object TinyMessenger expects; excluded from serialization
        /// because it only mirrors SenderId.
        /// </summary>
        [IgnoreDataMember]
        public object Sender { get { return SenderId; } }
    }
}
