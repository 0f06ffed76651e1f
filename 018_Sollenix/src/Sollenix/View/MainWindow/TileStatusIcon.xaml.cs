namespace Sollenix.View.MainWindow
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Diagnostics.Contracts;
    using System.Runtime.CompilerServices;
    using System.Windows.Controls;
    using System.Windows.Markup;
    using System;
    using System.Windows;
	using System.Windows.Shapes;


	/// <summary>
	/// Interaction logic for TileStatusIcon.xaml
	/// </summary>
	public class TileStatusIcon : UserControl, IComponentConnector {
		internal TileStatusIcon Root;
		internal Polygon ButtonBackgroundPolygon;
		private bool _contentLoaded;

		/// <summary>
		/// TileStatusIcon constructor
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public TileStatusIcon() {
			this.InitializeComponent();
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
			Uri resourceLocator = new Uri("/Sollenix;component/view/mainwindow/tilestatusicon.xaml", UriKind.Relative);
			Application.LoadComponent(this, resourceLocator);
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
		void IComponentConnector.Connect(Int32 connectionId, Object target) {
			switch (connectionId) {
				case 1:
				this.Root = (TileStatusIcon)target;
				return;
				case 2:
				this.ButtonBackgroundPolygon = (Polygon)target;
				return;
			}
			this._contentLoaded = true;
		}
	}
}
