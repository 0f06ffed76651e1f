/*
 * Holds one maintainer object behind a lock and exposes it through a shared service contract.
 * Subclasses supply the maintainer through CreateMaintainer, plus a name that appears in error
 * messages. InitMaintainer must run before PerformUpdate; until then PerformUpdate throws and
 * IsInitialized reports false.
 */
using Sollenix.Core.Api.Common;
using System;
using TinyMessenger;

namespace Sollenix.Service.Common
{
    /// <summary>
    /// Base class for managers.
    /// </summary>
    /// <typeparam name="TCallback">Callback type</typeparam>
    public abstract class BaseMaintainerService<TCallback> : IBaseMaintainerService<TCallback>
    {
        private readonly object lockObject;
        private IBaseMaintainer maintainer;

        protected BaseMaintainerService()
        {
            lockObject = new object();
        }

        protected abstract string MaintainerName { get; }

        public bool IsInitialized
        {
            get
            {
                lock (lockObject)
                {
                    return maintainer != null;
                }
            }
        }

        /// <summary>
        /// Calling this again replaces the previous maintainer. The factory runs under the lock, so
        /// a concurrent reader sees either the old maintainer or the new one.
        /// </summary>
        public void InitMaintainer(TCallback requestCallback)
        {
            lock (lockObject)
            {
                maintainer = CreateMaintainer(requestCallback);
            }
        }

        /// <summary>
        /// The lock is held through the maintainer call, so updates run one at a time. Before
        /// InitMaintainer, this throws with a message such as "Crlite is not initialized".
        /// </summary>
        public int PerformUpdate(out bool updatedResult)
        {
            bool updated;
            lock (lockObject)
            {
                CheckIsInit();

                var result = maintainer.PerformUpdate(out updated);
                updatedResult = updated;

                return result;
            }
        }

        protected abstract IBaseMaintainer CreateMaintainer(TCallback callback);

        private void CheckIsInit()
        {
            if (maintainer == null)
            {
                throw new InvalidOperationException(MaintainerName + " is not initialized");
            }
        }
    }
}
