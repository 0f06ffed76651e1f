using System;

namespace Sollenix.UI.Controllers.Interfaces
{
    /// <summary>
    /// Runs delegates on the interface thread (WpfThreadDispatcher).
    /// </summary>
    public interface IUiThreadDispatcher
    {
        void BeginInvoke(Delegate method, params object[] parameters);

        void Invoke(Delegate method, params object[] parameters);

        bool CheckAccess();
    }
}
