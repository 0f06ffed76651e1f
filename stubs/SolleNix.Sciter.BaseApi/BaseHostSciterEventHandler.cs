// Stand-in for the Sciter engine host (the Sciter HTML engine is a renderer and is not rebuilt): the
// event handler base the client's main proxy derives from, for a host in which no engine is loaded.
// It keeps what the program hands it (API services, callback types, serializer, exception wrapper, the
// packed UI or its folder); script calls to the engine are refused as they are when the engine is gone.
namespace SolleNix.Sciter.BaseApi.Host
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using SolleNix.Sciter.BaseApi.Serializer;

    public abstract class BaseHostSciterEventHandler
    {
        protected BaseHostSciterEventHandler(IEnumerable<object> apiServices,
            IEnumerable<Type> apiCallbackTypes,
            ISciterValueSerializer sciterValueSerializer,
            IExceptionWrapper exceptionWrapper,
            byte[] archiveResources,
            bool useUiFolder,
            string uiFolder)
        {
            ApiServices = apiServices.ToList();
            ApiCallbackTypes = apiCallbackTypes.ToList();
            ValueSerializer = sciterValueSerializer;
            ExceptionWrapper = exceptionWrapper;
            ArchiveResources = archiveResources;
            UseUiFolder = useUiFolder;
            UiFolder = uiFolder;
        }

        /// <summary>
        /// The services whose methods the UI scripts call under <see cref="SciterApiMethodsPrefix"/>
        /// </summary>
        public IReadOnlyList<object> ApiServices { get; }

        /// <summary>
        /// The callback services that call the UI scripts
        /// </summary>
        public IReadOnlyList<Type> ApiCallbackTypes { get; }

        protected ISciterValueSerializer ValueSerializer { get; }

        protected IExceptionWrapper ExceptionWrapper { get; }

        /// <summary>
        /// The packed UI, used unless <see cref="UseUiFolder"/>
        /// </summary>
        protected byte[] ArchiveResources { get; }

        protected bool UseUiFolder { get; }

        protected string UiFolder { get; }

        /// <summary>
        /// Substrings cut out of the text handed to the UI
        /// </summary>
        protected List<string> TruncatedSubstringList { get; set; }

        /// <summary>
        /// Substrings replaced in the text handed to the UI
        /// </summary>
        protected Dictionary<string, string> ReplaceSubstringDictionary { get; set; }

        /// <summary>
        /// The prefix under which the API services are exposed to the scripts
        /// </summary>
        protected abstract string SciterApiMethodsPrefix { get; }

        /// <summary>
        /// Gets true while an engine is loaded; this host loads none
        /// </summary>
        public bool IsEngineAlive => false;

        /// <summary>
        /// Calls a script function of the UI: refused, there is no engine
        /// </summary>
        public void CallSciterMethod(string methodName, params object[] args)
        {
            throw new SciterEngineDestroyedException(methodName);
        }

        /// <summary>
        /// A script called a native function
        /// </summary>
        public virtual void OnScriptCalled(string elementName, string methodName, string[] arguments)
        {
        }
    }

    /// <summary>
    /// Turns an exception of an API service method into the value the UI gets
    /// </summary>
    public interface IExceptionWrapper
    {
        object WrapException(Exception ex, BackendApiServiceMethod method);
    }

    /// <summary>
    /// An API service method the UI scripts call
    /// </summary>
    public sealed class BackendApiServiceMethod
    {
        public BackendApiServiceMethod(object service, string methodName)
        {
            Service = service;
            MethodName = methodName;
        }

        public object Service { get; }

        public string MethodName { get; }
    }

    /// <summary>
    /// A script call failed in the engine adapter
    /// </summary>
    public class SciterAdapterException : Exception
    {
        public SciterAdapterException(string methodName, Exception innerException)
            : base("Sciter method failed: " + methodName, innerException)
        {
            MethodName = methodName;
        }

        public string MethodName { get; }
    }

    /// <summary>
    /// A script call came when no engine is loaded
    /// </summary>
    public class SciterEngineDestroyedException : Exception
    {
        public SciterEngineDestroyedException(string methodName)
            : base("Sciter engine is not available: " + methodName)
        {
        }
    }
}

namespace SolleNix.Sciter.BaseApi.Serializer
{
    /// <summary>
    /// Converts values between the UI scripts and the API services' types
    /// </summary>
    public interface ISciterValueSerializer
    {
    }
}
