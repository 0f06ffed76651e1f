using System;
using System.Windows;
using System.Windows.Data;

namespace Sollenix.Helpers
{
    /// <summary>
    /// используется для обеспечения привязки к полю типа ListCollectionView.
    /// </summary>
    public class ListCollectionViewDependencyProperty : DependencyObject
    {
        #region WrappedData

        /// <summary>
        /// There is no change callback; the wrapper only holds the view so it can take part in a
        /// binding.
        /// </summary>
        public static readonly DependencyProperty WrappedDataProperty =
            DependencyProperty.Register("WrappedData", typeof(ListCollectionView),
                typeof(ListCollectionViewDependencyProperty), new FrameworkPropertyMetadata(null));

        public ListCollectionView WrappedData
        {
            get => (ListCollectionView)GetValue(WrappedDataProperty);
            set => SetValue(WrappedDataProperty, value);
        }

        #endregion
    }

    /// <summary>
    /// A class to convert a non-trivial property path into a source of change notification.
    /// The property that it exposes echos the value of the property at the end of the given property path. 
    /// </summary>
    /// <example>
    /// PropertyChangeNotifier notifier = new PropertyChangeNotifier(textBox1, "Text.Length");
    /// notifier.ValueChanged += delegate { Console.WriteLine("TextBox1's text length changed to: " + notifier.Value);}
    /// </example>
    public sealed class PropertyChangeNotifier : DependencyObject, IDisposable
    {
        /// <summary>
        /// This field alone does not keep the source alive. The binding set in the constructor
        /// still refers to it until Dispose clears the binding.
        /// </summary>
        private readonly WeakReference m_PropertySource;

        public PropertyChangeNotifier(DependencyObject propertySource, string path)
            : this(propertySource, new PropertyPath(path))
        {
            // Nothing more to do here.
        }

        public PropertyChangeNotifier(DependencyObject propertySource, DependencyProperty property)
            : this(propertySource, new PropertyPath(property))
        {
            // Nothing more to do here.
        }

        /// <summary>
        /// Both arguments are required and throw ArgumentNullException when null.
        /// </summary>
        public PropertyChangeNotifier(DependencyObject propertySource, PropertyPath property)
        {
            if (propertySource == null)
            {
                throw new ArgumentNullException(nameof(propertySource));
            }
            if (property == null)
            {
                throw new ArgumentNullException(nameof(property));
            }

            m_PropertySource = new WeakReference(propertySource);

            // The binding is OneWay, so source changes flow into Value. Calling SetValue on Value
            // replaces the binding rather than writing back to the path.
            var binding = new Binding
            {
                Path = property,
                Mode = BindingMode.OneWay,
                Source = propertySource
            };

            // The first value may arrive here, inside the constructor, before any handler can be
            // attached, so subscribers do not see that initial change.
            BindingOperations.SetBinding(this, ValueProperty, binding);
        }

        public DependencyObject PropertySource
        {
            get
            {
                try
                {
                    // Target can be collected between the IsAlive check and the read; the cast
                    // then yields null.
                    return m_PropertySource.IsAlive
                        ? m_PropertySource.Target as DependencyObject
                        : null;
                }
                catch
                {
                    // There's a chance that this combination of target/property may not exist anymore
                    // In particular, the Target is likely to have been GC'd.
                    return null;
                }
            }
        }

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(object), typeof(PropertyChangeNotifier),
                new FrameworkPropertyMetadata((object)null, OnPropertyChanged));

        /// <summary>
        /// This runs only when the new value differs from the old one.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var notifier = (PropertyChangeNotifier)d;

            notifier.ValueChanged?.Invoke(notifier, EventArgs.Empty);
        }

        [System.ComponentModel.Description("Returns/sets the value of the property")]
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.Bindable(true)]
        public object Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }


        public event EventHandler ValueChanged;

        /// <summary>
        /// Clearing the binding resets Value to its null default. If it held a value, ValueChanged
        /// fires once more.
        /// </summary>
        public void Dispose()
        {
            BindingOperations.ClearBinding(this, ValueProperty);
        }

    }
}
