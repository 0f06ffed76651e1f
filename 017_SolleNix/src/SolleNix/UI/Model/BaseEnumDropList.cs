/*
 * Abstract base with change notification that requires subclasses to supply a selected index and
 * an enum Type.
 */
namespace Sollenix.UI.Model
{
    using System;
    using SolleNix.Utils.Wpf;

    public abstract class BaseEnumDropList : AbstractNotifyPropertyChanged
    {
        public abstract int SelectedIndex { get; }

        public abstract Type EnumType { get; }
    }
}
