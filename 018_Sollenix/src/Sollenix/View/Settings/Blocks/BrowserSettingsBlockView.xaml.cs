namespace Sollenix.View.Settings.Blocks {
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.Contracts;
    using System.Runtime.CompilerServices;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System;
    using System.Windows;
	
    /// <summary>
    /// Browser settings.
    /// </summary>
    public class BrowserSettingsBlockView : UserControl, IComponentConnector {
        internal BrowserSettingsBlockView BrowserControl;
        internal System.Windows.Controls.ListView BrowsersListView;
        private bool _contentLoaded;

        /// <summary>
        /// Creating instance of browser settings view.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public BrowserSettingsBlockView() {
            this.InitializeComponent();
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] data = (string[]) e.Data.GetData(DataFormats.FileDrop);
                if (data.Length > 0)
                {
                    this.BrowsersListView.Tag = data;
                }
            }
        }



        /// <summary>
        /// InitializeComponent - Loads  From XAML
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent() {
            if (this._contentLoaded) {
                return;
            }
            this._contentLoaded = true;
            Uri resourceLocator = new Uri("/Sollenix;component/view/settings/blocks/browsersettingsblockview.xaml", UriKind.Relative);
            System.Windows.Application.LoadComponent(
                this,                 resourceLocator);
        }

        /// <summary>
        /// Connect - implementation of IComponentConnector
        /// </summary>
        /// <param name="connectionId">Connection Identificator</param>
        /// <param name="target">Target control</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [DebuggerNonUserCode]
        [EditorBrowsable(EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId) {
            case 1:
                this.BrowserControl = (Sollenix.View.Settings.Blocks.
                    BrowserSettingsBlockView)(target);
                return;
            case 2:
                this.BrowsersListView = ((System.Windows.Controls.ListView)(target
                    ));
                this.BrowsersListView.PreviewDrop += new System.Windows.DragEventHandler(
                    this.OnDrop);
                return;
            }
            this._contentLoaded = true;
        }
    }
}
