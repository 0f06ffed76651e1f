/*
 * Base class for UI-side caches of one value provided by the service. Construction subscribes to a
 * type-specific change message and to client connection success, and both re-fetch the value
 * through GetValueInner. Saving replaces the cache and calls SaveValueInner. One lock guards the
 * cache, reloads and saves, and each accepted change raises Reloaded on a thread-pool task;
 * Dispose releases both subscriptions.
 */
using System;
using Sollenix.UI.Events;
using Sollenix.UI.Service;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Base.Threading;
using SolleNix.Utils.Ipc.Events;
using TinyMessenger;

namespace Sollenix.UI.SciterMapping.SourceModelStorage
{
	public abstract class ReloadableStorageBase<TStored, TReloadMessage> : IReloadableStorage<TStored> where TReloadMessage : ServiceMessage
	{
		private readonly TinyMessageSubscriptionToken m_ReloadMessageToken;
		private readonly TinyMessageSubscriptionToken m_ClientConnectedMessageToken;

		protected ReloadableStorageBase(ITinyMessengerHub hub)
		{
			m_ReloadMessageToken = hub.Subscribe<TReloadMessage>(m => Reload());
			m_ClientConnectedMessageToken = hub.Subscribe<ClientConnectionSuccessMessage>(m => Reload());
		}

		private TStored m_Value;
		private readonly object m_ReloadSyncRoot = new object();

		public event EventHandler<TStored> Reloaded;

		public TStored GetValue()
		{
			return Value;
		}

		public void SaveValue(TStored value)
		{
			Value = value;
		}

		public void Reload()
		{
			lock (m_ReloadSyncRoot)
			{
				try
				{
					var value = GetValueInner();
					if (value == null)
					{
						Logger.Verbose("[{0}.Reload] Value is null. Can't reload value of type {1}", GetType(), typeof(TStored).FullName);
						return;
					}

					// A fetched value that StoredEquals finds equal to the cache is dropped
					// without raising Reloaded; by default the comparison uses the type's own
					// Equals.
					if (m_Value != null && StoredEquals(m_Value, value))
						return;

					m_Value = value;
					OnValueChangedAsync();
				}
				catch (Exception ex)
				{
					// A failure leaves the cached value unchanged; OnReloadError is an empty hook
					// that subclasses can override.
					Logger.Error("[{0}.Reload] Error while reloading value: {1}", GetType(), ex);
					OnReloadError();
				}
			}
		}

		protected virtual void OnReloadError()
		{
		}

		protected TStored Value
		{
			get
			{
				lock (m_ReloadSyncRoot)
				{
					return m_Value;
				}
			}
			set
			{
				lock (m_ReloadSyncRoot)
				{
					if (value == null)
					{
						Logger.Verbose("[{0}.Value:set] Value is null. Can't reload value of type {1}", GetType(), typeof(TStored).FullName);
						return;
					}

					m_Value = value;
					// The cache is replaced before SaveValueInner runs, so if that call throws,
					// the new value stays cached and no Reloaded event is queued.
					SaveValueInner(m_Value);
					OnValueChangedAsync();
				}
			}
		}

		/// <summary>
		/// Gets new value from service or GUI proces
		/// </summary>
		/// <returns>Current value. Can return <code>null</code> if value doesn't exists</returns>
		protected abstract TStored GetValueInner();

		private void OnValueChangedAsync()
		{
			// The lambda reads m_Value when the task runs, outside the lock, so a handler receives
			// whatever value is current at that moment.
			FastThreadPool.SubmitTask(() => Reloaded?.Invoke(this, m_Value));
		}

		protected virtual void SaveValueInner(TStored value)
		{
		}

		public void Dispose()
		{
			m_ReloadMessageToken?.Dispose();
			m_ClientConnectedMessageToken?.Dispose();
		}

		/// <summary>
		/// Custom equality function to be overriden in heritor types
		/// </summary>
		/// <param name="first">First object to compare</param>
		/// <param name="second">Second object to compare</param>
		/// <returns><code>true</code> if objects are equal</returns>
		protected virtual bool StoredEquals(TStored first, TStored second)
		{
			if (first == null || second == null)
				return false;

			return first.Equals(second);
		}
	}
}
