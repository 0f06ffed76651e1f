// Stand-in for System.Windows.Interactivity.Behavior<T> (Blend SDK, not served): only the members
// the UI's behaviors use.
namespace System.Windows.Interactivity
{
    /// <summary>
    /// A piece of behaviour attached to one element of type T.
    /// </summary>
    public abstract class Behavior<T> : DependencyObject where T : DependencyObject
    {
        protected T AssociatedObject { get; private set; }

        public void Attach(DependencyObject associatedObject)
        {
            AssociatedObject = (T)associatedObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            AssociatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }
    }
}
