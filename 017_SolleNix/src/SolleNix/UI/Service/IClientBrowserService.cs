/*
 * Reloadable, disposable browser source that returns the default Browser and the remaining
 * browsers separately.
 */
using System;
using System.ComponentModel;
using Sollenix.Global.Model.Protobuf;
using Google.Protobuf.Collections;

namespace Sollenix.UI.Service
{
    public interface IClientBrowserService : IReloadable, INotifyPropertyChanged, IDisposable
    {
        Browser GetDefaultBrowser();

        RepeatedField<Browser> GetOtherBrowsers();
    }
}
