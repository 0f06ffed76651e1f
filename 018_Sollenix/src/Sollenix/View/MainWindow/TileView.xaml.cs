namespace Sollenix.View.MainWindow
{
    using Sollenix.UI.Controls;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.Contracts;
    using System.Runtime.CompilerServices;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Markup;
    using System;
    using System.Windows;
	
    /// <summary>
    /// A filtering module tile view.
    /// </summary>
    public class TileView : UserControl, IComponentConnector
    {
        public static readonly DependencyProperty HeaderProperty;
        public static readonly DependencyProperty SubHeaderProperty;
        public static readonly DependencyProperty DescriptionTitleProperty;
        public static readonly DependencyProperty DescriptionProperty;
        public static readonly DependencyProperty IsTileEnabledProperty;
        public static readonly DependencyProperty CheckBoxCommandProperty;

        internal TileView Root;
        internal Grid TileDescriptionContentPanel;
        internal System.Windows.Controls.DockPanel StatusPanel;
        internal CheckBoxTile ModuleCheckBox;
        internal System.Windows.Controls.Border SubHeaderPanel;
        internal System.Windows.Controls.Button OpenSettings;
        internal Grid TileStatusContentPanel;
        internal System.Windows.Controls.StackPanel TileHelpContentPanel;
        internal TileStatusIcon TileStatusIcon;
        internal HelpControl HelpDescription;
        private bool _contentLoaded;

		/// <summary>
		/// Tile Header
		/// </summary>
		public string Header
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return (string)this.GetValue(HeaderProperty); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.SetValue(HeaderProperty, value); }
		}

		/// <summary>
		/// Tile Sub Header
		/// </summary>
		public string SubHeader
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return (string)this.GetValue(SubHeaderProperty); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.SetValue(SubHeaderProperty, value); }
		}

		/// <summary>
		/// Tile Description Title
		/// </summary>
		public string DescriptionTitle
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return (string)this.GetValue(DescriptionTitleProperty); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.SetValue(DescriptionTitleProperty, value); }
		}

		/// <summary>
		/// Tile Description
		/// </summary>
		public string Description
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return (string)this.GetValue(DescriptionProperty); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.SetValue(DescriptionProperty, value); }
		}

		/// <summary>
		/// Is tile enabled
		/// </summary>
		public bool IsTileEnabled
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return (bool)this.GetValue(IsTileEnabledProperty); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.SetValue(IsTileEnabledProperty, value); }
		}

		/// <summary>
		/// Tile Checkbox Command
		/// </summary>
		public ICommand CheckBoxCommand
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get { return (ICommand)this.GetValue(CheckBoxCommandProperty); }
			[MethodImpl(MethodImplOptions.NoInlining)]
			set { this.SetValue(CheckBoxCommandProperty, value); }
		}
        /// <summary>
        /// Creating new tile view instance.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TileView()
        {
            this.InitializeComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static TileView()
        {
            HeaderProperty = DependencyProperty.Register("Header", typeof(string), typeof(TileView));
            SubHeaderProperty = DependencyProperty.Register("SubHeader", typeof(string), typeof(TileView));
            DescriptionTitleProperty = DependencyProperty.Register("DescriptionTitle", typeof(string), typeof(TileView));
            DescriptionProperty = DependencyProperty.Register("Description", typeof(string), typeof(TileView));
            IsTileEnabledProperty = DependencyProperty.Register("IsTileEnabled", typeof(bool), typeof(TileView), new PropertyMetadata(true));
            CheckBoxCommandProperty = DependencyProperty.Register("CheckBoxCommand", typeof(ICommand), typeof(TileView));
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
			Uri resourceLocator = new Uri("/Sollenix;component/view/mainwindow/tileview.xaml", UriKind.Relative);
			Application.LoadComponent(this, resourceLocator);
		}


		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		internal Delegate ResolveDelegate(Type delegateType, string handler) {
			return Delegate.CreateDelegate(delegateType, this, handler);
		}


		/// <summary>
		/// Connect - implementation of IComponentConnector
		/// </summary>
		/// <param name="connectionId">Connection Identificator</param>
		/// <param name="target">Target control</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		[DebuggerNonUserCode]
		[GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		void IComponentConnector.Connect(Int32 connectionId, object target) {
			switch (connectionId) {
				case 1:
				this.Root = (TileView)target;
				return;
				case 2:
				this.TileDescriptionContentPanel = (Grid)target;
				return;
				case 3:
				this.StatusPanel = (System.Windows.Controls.DockPanel)target;
				return;
				case 4:
				this.ModuleCheckBox = (CheckBoxTile)target;
				return;
				case 5:
				this.SubHeaderPanel = (System.Windows.Controls.Border)target;
				return;
				case 6:
				this.OpenSettings = (System.Windows.Controls.Button)target;
				return;
				case 7:
				this.TileStatusContentPanel = (Grid)target;
				return;
				case 8:
				this.TileHelpContentPanel = (System.Windows.Controls.StackPanel)target;
				return;
				case 9:
				this.TileStatusIcon = (TileStatusIcon)target;
				return;
				case 10:
				this.HelpDescription = (HelpControl)target;
				return;
			}
			this._contentLoaded = true;
		}
	}
}
