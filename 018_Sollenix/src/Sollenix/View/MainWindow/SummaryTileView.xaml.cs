using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Runtime.CompilerServices;

namespace Sollenix.View.MainWindow {
    public class SummaryTileView : Sollenix.UI.Controls.SummaryTile, IComponentConnector {
        private bool _contentLoaded;
        internal SummaryTileView Root;
        internal Grid TileSummaryConnectionRecoveringFailed;
        internal Grid TileSummaryConnectionRecovering;
        internal Grid TileSummaryConnectionError;
        internal Grid TileSummaryLicenseExpired;
        internal Grid TileSummary;
        internal Grid TileSummaryInfo;
        [System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitializeComponent() {
            if (this._contentLoaded)
                return;
            this._contentLoaded = true;
            Uri resourceLocator = new Uri("/Sollenix;component/view/mainwindow/summarytileview.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }
        [System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Delegate CreateHandlerDelegate(System.Type delegateType, string handler) {
            return Delegate.CreateDelegate(delegateType, this, handler);
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        [System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        void IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId) {
                case 1:
                    this.Root = (SummaryTileView)target;
                    return;
                case 2:
                    TileSummaryConnectionRecoveringFailed = (Grid)target;
                    return;
                case 3:
                    TileSummaryConnectionRecovering = (Grid)target;
                    return;
                case 4:
                    TileSummaryConnectionError = (Grid)target;
                    return;
                case 5:
                    TileSummaryLicenseExpired = (Grid)target;
                    return;
                case 6:
                    TileSummary = (Grid)target;
                    return;
                case 7:
                    TileSummaryInfo = (Grid)target;
                    return;
            }
            this._contentLoaded = true;
        }
    }
}
