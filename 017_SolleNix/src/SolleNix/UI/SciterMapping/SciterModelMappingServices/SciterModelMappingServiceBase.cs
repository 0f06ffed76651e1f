using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Threading;
using Sollenix.UI.Events;
using Sollenix.UI.Service;
using Sollenix.UI.Sciter;
using Sollenix.UI.SciterMapping.Consumers;
using Sollenix.UI.SciterMapping.SourceModelStorage;
using Google.Protobuf;
using TinyMessenger;

namespace Sollenix.UI.SciterMapping.SciterModelMappingServices
{
    /// <summary>
    /// Holds one screen model, built from one or more reloadable storages, and pushes saved values
    /// to the consumer. All reads and writes of the value go through m_SyncRoot, and every change
    /// replaces the value with a fresh clone instead of editing it in place.
    /// </summary>
    public abstract class SciterModelMappingServiceBase<TValue> : IMappingService<TValue>
        where TValue : class, IMessage<TValue>, new()
    {
        #region Dependencies
        private readonly IConsumer<TValue> m_Consumer;
        #endregion

        private const int GET_VALUE_TIMEOUT_MS = 1000;

        private TValue m_Value;

        /// <summary>
        /// Lock-root for shared resources
        /// </summary>
        private readonly object m_SyncRoot = new object();

        /// <summary>
        /// List with actions that will be executed on <see cref="Dispose"/>
        /// </summary>
        private readonly List<Action> m_ActionsOnDisposed = new List<Action>();

        /// <summary>
        /// Just calls underlying reload actions after they were set
        /// </summary>
        private Action m_ReloadAction;

        /// <summary>
        /// Will be set on first reload operation
        /// </summary>
        private readonly ManualResetEvent m_InitialReloadedEvent = new ManualResetEvent(false);

        /// <summary>
        /// Statuses of saving operations
        /// </summary>
        private readonly Dictionary<object, bool> m_SavingOperationsStatuses = new Dictionary<object, bool>();

        #region MessengerTokens
        private readonly ITinyMessengerHub m_Hub;
        #endregion

        protected SciterModelMappingServiceBase(
            IConsumer<TValue> consumer,
            ITinyMessengerHub hub,
            bool waitForService = true)
        {
            m_Value = new TValue();

            m_Consumer = consumer;

            m_Hub = hub;

            // Without waiting, GetValue returns the default-constructed value at once instead of
            // blocking for the first reload.
            if (!waitForService)
            {
                m_InitialReloadedEvent.Set();
            }
        }
        
        /// <summary>
        /// Sets up initial value and setups for reload <paramref name="storage"/> changing
        /// </summary>
        // ReSharper disable once MemberCanBeProtected.Global
        // ReSharper disable once MemberCanBePrivate.Global
        protected void UseReloadableStorage<TDest>(IReloadableStorage<TDest> storage)
            where TDest : class, new()
        {

            storage.Reloaded += OnStorageReloaded;
            m_ActionsOnDisposed.Add(() => storage.Reloaded -= OnStorageReloaded);

            Action reloadAction = () => OnStorageReloaded(storage, storage.GetValue());
            m_ReloadAction += reloadAction;
            m_ActionsOnDisposed.Add(() => m_ReloadAction -= reloadAction);


            // Each storage can appear only once; registering the same storage twice throws on Add.
            m_SavingOperationsStatuses.Add(storage, false);

            // Maps the current storage value right away so the model is filled before the first
            // Reload.
            OnStorageReloaded(storage, storage.GetValue());
        }

        /// <summary>
        /// Executing just before <see cref="SaveValue"/> will be executed
        /// </summary>
        protected virtual void DoBeforeSaveValue()
        {
            // The keys are copied first because setting a dictionary entry while enumerating its
            // keys throws.
            var weakSaveOperations = m_SavingOperationsStatuses.Keys.ToList();
            foreach (var storage in weakSaveOperations)
            {
                // Marks every storage so the next reload from each one is skipped once, instead of
                // overwriting the value just saved with the older stored one.
                m_SavingOperationsStatuses[storage] = true;
            }
        }

        /// <summary>
        /// Executing just after <see cref="SaveValue"/> complete successfully
        /// </summary>
        protected virtual void DoAfterSaveValue()
        {
        }

        /// <inheritdoc />
        public virtual void SaveValue(TValue currentConsumedValue)
        {
            lock (m_SyncRoot)
            {
                if (currentConsumedValue == null)
                {
                    Logger.Verbose("[SciterModelMappingServiceBase.SaveValue]: Consumed value is null");
                    return;
                }

                DoBeforeSaveValue();
                m_Value = currentConsumedValue;
                DoAfterSaveValue();

                // The consumer and the saved message run on the pool, not under the lock; the
                // consumer reads m_Value when the task runs, so a later save may already be
                // visible.
                FastThreadPool.SubmitTask(OnValueChanged);
            }
        }

        /// <inheritdoc />
        public virtual TValue GetValue()
        {
            // Blocks for up to 1000 ms for the first reload, then forces a reload if the client
            // service is connected.
            if (!m_InitialReloadedEvent.WaitOne(GET_VALUE_TIMEOUT_MS))
            {
                //Initial reload not performed. If client service performed now cause GetValue called too often
                if (!ClientServiceLocator.IsConnected)
                {
                    throw new InvalidOperationException($"Cannot get value of {typeof(TValue).Name} due to the client service is not connected!");
                }

                Logger.Warn("[SciterModelMappingServiceBase.GetValue]: Model '{0}' not initialized before call. Will be reloaded forcibly", typeof(TValue).Name);
                Reload();
            }
            return Value;
        }

        /// <summary>
        /// Current value
        /// </summary>
        protected TValue Value
        {
            get
            {
                lock (m_SyncRoot)
                {
                    return m_Value;
                }
            }
        }

        /// <summary>
        /// Mutates current value with provided action
        /// </summary>
        /// <param name="mutate">Action that used for mutation of current value on 
        /// a copy of value that will be replaced with current value.
        /// DO NOT store reference to target type of <see cref="mutate"/></param>
        protected TValue ReplaceValue(Action<TValue> mutate)
        {
            if (mutate == null)
            {
                Logger.Warn("[SciterModelMappingServiceBase] Mutation of the {0} wasn't provided for mutation.", typeof(TValue).Name);
                return Value;
            }

            lock (m_SyncRoot)
            {
                // Cloning means readers holding the previous instance never see a half-applied
                // mutation.
                var nextValue = m_Value.Clone();
                mutate(nextValue);
                //Do replace
                m_Value = nextValue;
                return nextValue;
            }
        }

        #region Events

        /// <inheritdoc />
        public event EventHandler<TValue> Reloaded;

        #endregion

        /// <summary>
        /// Will be called on value changing
        /// </summary>
        private void OnValueChanged()
        {
            m_Consumer.Consume(m_Value);
            //Notify that setting was successfully saved
            m_Hub.Publish(new ClientSciterModelSavedMessage<TValue>());
        }

        /// <summary>
        /// Creates value of the <typeparamref name="TValue"/> type from an instance
        /// of the <paramref name="source"/> object of the <typeparamref name="TDest"/> type using <see cref="MapToSciter{TFrom,TTo}(TFrom,TTo)"/>.
        /// Sets created instance as current value.
        /// Raises <see cref="Reloaded"/>.
        /// </summary>
        /// <typeparam name = "TDest" > Type of the source value.</typeparam>
        /// <param name = "source" > Source value.</param>
        private void OnStorageReloaded<TDest>(object storage, TDest source)
            where TDest : class, new()
        {
            lock (m_SyncRoot)
            {
                //Don't need to reload nothing
                if (source == null)
                {
                    return;
                }

                //If has pending savings
                if (TryPollSavingOperation(storage))
                {
                    return;
                }


                try
                {
                    ReplaceValue(nextValue => source.MapToSciter(nextValue));
                }
                catch (Exception e)
                {
                    // A failed mapping leaves the previous value in place and raises no Reloaded.
                    Logger.Error("[SciterModelMappingServiceBase.OnStorageReloaded]: Exception on mapping or setting new value: sourceType - {0}, destType - {1}, exception - {2}", typeof(TDest).Name, typeof(TValue).Name, e);
                    return;
                }

                OnReloaded();
            }
        }

        /// <summary>
        /// Return whether <paramref name="storage"/> pending save operation
        /// </summary>
        private bool TryPollSavingOperation(object storage)
        {
            if (!m_SavingOperationsStatuses.TryGetValue(storage, out var savingOperationPending) || !savingOperationPending)
            {
                return false;
            }

            m_SavingOperationsStatuses[storage] = false;
            return true;
        }

        #region IStorage<T> implementation

        /// <inheritdoc />
        public void ApplyChanges(Action<TValue> changeAction)
        {
            if (changeAction == null)
            {
                Logger.Warn("[SciterModelMappingServiceBase] Mutation of the '{0}' wasn't provided for mutation.",
                    typeof(TValue).Name);
                return;
            }

            lock (m_SyncRoot)
            {
                // Holding the same lock across ReplaceValue and SaveValue keeps the
                // mutate-and-save pair atomic; the Monitor lock is re-entrant.
                if (Value == null)
                {
                    Logger.Verbose("[SciterModelMappingServiceBase]: Value of the '{0}' is null. Skipping changing", typeof(TValue).Name);
                    return;
                }

                try
                {
                    //Perform mutation
                    var nextValue = ReplaceValue(changeAction);
                    //Consuming new value. OnSavedEvents will be raised in this method
                    SaveValue(nextValue);
                }
                catch (Exception e)
                {
                    Logger.Info("[SciterModelMappingServiceBase]: Error on the '{0}' changing. Exception: {1}",
                        typeof(TValue).Name, e);
                    throw;
                }
            }
        }

        public void Reload()
        {
            lock (m_SyncRoot)
            {
                try
                {
                    ReloadInner();
                    //Notify that initial reload was completed
                    m_InitialReloadedEvent.Set();
                }
                catch (Exception e)
                {
                    Logger.Info("[{0}.Reload]: Cannot reload value. Excepton details: {1}", GetType(), e);
                    throw;
                }
            }
        }

        protected virtual void ReloadInner()
        {
            m_ReloadAction?.Invoke();
            OnReloaded();
        }

        protected void OnReloaded()
        {
            // Reloaded runs on the pool and receives the value current at that moment, not
            // necessarily the one from this reload.
            FastThreadPool.SubmitTask(() => Reloaded?.Invoke(this, Value));
        }

        #endregion

        /// <summary>
        /// Calls all actions from <see cref="m_ActionsOnDisposed"/>
        /// </summary>
        public virtual void Dispose()
        {
            foreach (var action in m_ActionsOnDisposed)
            {
                action?.Invoke();
            }

            // Cleared so a second Dispose runs the unsubscribe actions at most once.
            m_ActionsOnDisposed.Clear();
        }
    }
}
