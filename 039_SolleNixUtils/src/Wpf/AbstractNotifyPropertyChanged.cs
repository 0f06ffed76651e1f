/*
 * Raises PropertyChanged for derived classes; CallerMemberName supplies the calling property's
 * name, and copying the handler to a local guards against unsubscription between check and call.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace SolleNix.Utils.Wpf
{
    public class AbstractNotifyPropertyChanged : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
