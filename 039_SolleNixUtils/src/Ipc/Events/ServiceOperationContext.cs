/*
 * Tracks one operation per thread. Start makes a context whose ClientId is a new GUID string and
 * stores it in a thread-local slot, which Current reads. Dispose empties that slot again. Key is a
 * separate static value shared by all threads.
 */
using System;
using System.Threading;

namespace SolleNix.Utils.Ipc.Events
{
    /// <summary>
    /// Usage:
    ///   using(ServiceOperationContext.Start()){
    ///     // Perform an action ...
    ///   }
    /// </summary>
    public class ServiceOperationContext : IDisposable
    {
        private readonly string _operationId;

        /// <summary>
        /// Each thread sees only its own value, so code on another thread finds Current null.
        /// </summary>
        private static readonly ThreadLocal<ServiceOperationContext> _context = new ThreadLocal<ServiceOperationContext>();

        private ServiceOperationContext(string clientId)
        {
            _operationId = clientId;
        }

        public string ClientId { get { return _operationId; } }

        /// <summary>
        /// The service's context key (ServerServiceLocator sets it once at start).
        /// </summary>
        public static string Key { get; private set; }

        public static void SetKey(string key)
        {
            Key = key;
        }


        public static ServiceOperationContext Current
        {
            get
            {
                return _context.Value;
            }
        }

        public static ServiceOperationContext Start()
        {
            var context = new ServiceOperationContext(Guid.NewGuid().ToString());

            _context.Value = context;

            return context;
        }

        /// <summary>
        /// This clears the slot whatever it holds rather than restoring an earlier context, so
        /// after a nested Start is disposed, Current is null.
        /// </summary>
        public void Dispose()
        {
            _context.Value = null;
        }
    }
}
