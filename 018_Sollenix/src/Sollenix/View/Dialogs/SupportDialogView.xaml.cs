using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Runtime.CompilerServices;

namespace Sollenix.View.Dialogs {
    public class SupportDialogView : BaseInnerDialogView, IComponentConnector {
        private bool _contentLoaded;
        internal TextBlock YourEmailTextBlock;
        internal ComboBox ProblemType;
        internal TextBlock SupportMessageTextBlock;

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TextBoxOnTextChanged(object sender, TextChangedEventArgs e) {
            BindingExpression bindingExpression = ((TextBox)sender).GetBindingExpression(TextBox.TextProperty);
            if (bindingExpression == null) {
                return;
            }
            bindingExpression.UpdateSource();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SupportDialogViewOnLoaded(object sender, RoutedEventArgs e) {
            ProblemType.SelectedIndex = 0;
        }
        
        [System.Diagnostics.DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitializeComponent() {
            if (this._contentLoaded)
                return;
            this._contentLoaded = true;
            Uri resourceLocator = new Uri("/Sollenix;component/view/dialogs/supportdialogview.xaml", UriKind.Relative);
            Application.LoadComponent(this, resourceLocator);
        }
        
        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal Delegate CreateHandlerDelegate(System.Type delegateType, string handler) {
            return Delegate.CreateDelegate(delegateType, this, handler);
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [MethodImpl(MethodImplOptions.NoInlining)]
        [DebuggerNonUserCode]
        void IComponentConnector.Connect(int connectionId, object target) {
            switch (connectionId) {
                case 1:
                    ((Border)target).MouseLeftButtonDown += new MouseButtonEventHandler(HeaderOnMouseLeftButtonDown);
                    return;
                case 2:
                    this.YourEmailTextBlock = (TextBlock)target;
                    return;
                case 3:
                    this.ProblemType = (ComboBox)target;
                    return;
                case 4:
                    this.SupportMessageTextBlock = (TextBlock)target;
                    return;
                case 5:
                    ((TextBox)target).TextChanged += new TextChangedEventHandler(this.TextBoxOnTextChanged);
                    return;
            }
            this._contentLoaded = true;
        }
    }
}
