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
    public class LicenseExpiredTileView : UserControl, IComponentConnector {
        internal TextBlock DiscountTextBlock;
        internal TextBlock PriceTextBlock;
        internal Button BuyButton;
        private bool _contentLoaded;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LicenseExpiredTileView() {
            InitializeComponent();
        }

        [System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitializeComponent() {
            if (this._contentLoaded)
                return;
            this._contentLoaded = true;
            Uri resourceLocator = new Uri("/Sollenix;component/view/mainwindow/licenseexpiredtileview.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }

        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [MethodImpl(MethodImplOptions.NoInlining)]
        void IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId) {
                case 1:
                    this.DiscountTextBlock = (TextBlock)target;
                    return;
                case 2:
                    this.PriceTextBlock = (TextBlock)target;
                    return;
                case 3:
                    this.BuyButton = (Button)target;
                    return;
            }
            this._contentLoaded = true;
        }
    }
}
