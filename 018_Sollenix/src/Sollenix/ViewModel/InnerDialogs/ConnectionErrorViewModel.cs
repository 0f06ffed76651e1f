/*
 * Exposes whether a service connect can start: IsConnectIsPossible is false while the controller
 * reports a connect in progress, and the handler re-raises its change notification when
 * BeginConnect or EndConnect fires.
 */
using System.Reflection;
using Sollenix.UI.Controllers;

namespace Sollenix.ViewModel.InnerDialogs
{
    public class ConnectionErrorViewModel : ViewModelBase
    {
        public override string DisplayName
        {
            get
            {
                // The reflected method is this getter, so the name is always this class's name,
                // even in a subclass.
                return MethodInfo.GetCurrentMethod().DeclaringType.Name;
            }
        }
        private void PropertyChangedHandler()
        {
            this.OnPropertyChanged(nameof(this.IsConnectIsPossible));
        }

        public bool IsConnectIsPossible => !ServiceController.Instance.IsConnectInProgress;

        protected override void OnDispose()
        {
            base.OnDispose();

            // Unhooking from the singleton controller's events stops it from keeping this disposed
            // instance alive.
            ServiceController.Instance.BeginConnect -= this.PropertyChangedHandler;
            ServiceController.Instance.EndConnect -= this.PropertyChangedHandler;
        }
    }
}
