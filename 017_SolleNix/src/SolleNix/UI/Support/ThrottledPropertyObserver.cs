/*
 * Watches one named property on an INotifyPropertyChanged source and forwards its change events to
 * a handler through ThrottleEvent, using a fixed key and a 200 ms timeout. Subscribe replaces any
 * earlier source, Unsubscribe detaches it, and ManualInvoke pushes a synthetic change for the
 * watched property through the same throttle. GetSilentContext detaches the source while the
 * returned object lives and attaches that same source again when it is disposed, so changes made
 * in between are not forwarded.
 */
using System;
using System.ComponentModel;
using SolleNix.Utils.Annotations;
using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Threading;
using SolleNix.Utils.UI;
using Sollenix.UI;

namespace Sollenix.UI.Support
{
    internal class ThrottledPropertyObserver
    {
        /// <summary>
        /// Timeout passed to ThrottleEvent for every forwarded change, whether it came from the
        /// source or from ManualInvoke.
        /// </summary>
        internal static readonly TimeSpan ThrottleEventTimeout = TimeSpan.FromMilliseconds(200);
        private readonly PropertyChangedEventArgs m_ManualInvokePropertyChangedEventArgs;
        private readonly PropertyChangedEventHandler m_PropertyChangedEventHandler;
        private readonly object m_SyncRoot = new object();
        private readonly string m_ThrottleKey;
        private readonly string m_PropertyName;
        private INotifyPropertyChanged m_Source;

        internal ThrottledPropertyObserver(string throttleKey, string property, PropertyChangedEventHandler propertyChangedEventHandler)
        {
            m_ThrottleKey = throttleKey;
            m_PropertyName = property;
            m_PropertyChangedEventHandler = propertyChangedEventHandler;
            // Built once, so each ManualInvoke reuses the same event args naming the watched
            // property.
            m_ManualInvokePropertyChangedEventArgs = new PropertyChangedEventArgs(m_PropertyName);
        }

        private void ThrottleHandler(object sender, PropertyChangedEventArgs e)
        {
            // Forwarding from real events and from ManualInvoke both go through this throttle
            // under m_ThrottleKey.
            ThrottleEvent.Throttle(m_ThrottleKey, () =>
            {
                m_PropertyChangedEventHandler?.Invoke(sender, e);
            }, ThrottleEventTimeout);
        }

        internal void ManualInvoke()
        {
            lock (m_SyncRoot)
            {
                // With no source attached there is no sender to report, so nothing is forwarded.
                if (m_Source == null)
                {
                    Logger.Verbose("[SolleNix.UI]EventHelper.ManualInvoke. SyncRoot is null.");
                    return;
                }
            }

            ThrottleHandler(m_Source, m_ManualInvokePropertyChangedEventArgs);
        }

        private void Invoke(object sender, PropertyChangedEventArgs e)
        {
            // Events for other properties are dropped, and so is a null or empty property name,
            // which by convention means all properties changed.
            if (e.PropertyName != m_PropertyName)
            {
                return;
            }

            ThrottleHandler(sender, e);
        }

        internal void Subscribe([NotNull] INotifyPropertyChanged notifyPropertyChanged)
        {
            lock (m_SyncRoot)
            {
                // Detaching first keeps at most one source hooked, so calling Subscribe again does
                // not attach the handler twice.
                if (m_Source != null)
                {
                    Unsubscribe();
                }

                m_Source = notifyPropertyChanged;
                m_Source.PropertyChanged += Invoke;
            }
        }

        internal void Unsubscribe()
        {
            lock (m_SyncRoot)
            {
                if (m_Source == null)
                {
                    Logger.Verbose("[SolleNix.UI]EventHelper.Unsubscribe. Already unsubscribed.");
                    return;
                }

                m_Source.PropertyChanged -= Invoke;
                m_Source = null;
            }
        }

        public IDisposable GetSilentContext()
        {
            // The source is captured now, before SilentContext detaches it; if nothing is
            // attached, disposing the context attaches nothing.
            return new SilentContext(this, m_Source);
        }

        private class SilentContext : IDisposable
        {
            private readonly INotifyPropertyChanged m_Source;
            private readonly ThrottledPropertyObserver m_EventHelper;

            internal SilentContext(ThrottledPropertyObserver eventHelper, INotifyPropertyChanged source)
            {
                m_EventHelper = eventHelper;
                m_Source = source;
                // Detaching in the constructor makes the silence start as soon as GetSilentContext
                // returns and last until Dispose.
                m_EventHelper.Unsubscribe();
            }

            public void Dispose()
            {
                if (m_Source == null)
                {
                    return;
                }

                // Attaching again goes through Subscribe, which first detaches any source attached
                // in the meantime.
                m_EventHelper.Subscribe(m_Source);
            }
        }
    }
}
