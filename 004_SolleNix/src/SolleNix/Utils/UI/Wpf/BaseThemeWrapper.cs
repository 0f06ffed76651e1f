namespace SolleNix.Utils.UI.Wpf
{
    using System;

    /// <summary>
    /// Base of a service that owns themed windows: SetTheme applies a theme and announces it.
    /// </summary>
    public abstract class BaseThemeWrapper
    {
        public event Action<Theme> ThemeChanged;

        public virtual void SetTheme(Theme theme)
        {
            this.RaiseThemeChanged(theme);
        }

        protected void RaiseThemeChanged(Theme theme)
        {
            this.ThemeChanged?.Invoke(theme);
        }
    }

    /// <summary>
    /// The theme the application's windows are drawn in.
    /// </summary>
    public static class FluentTheme
    {
        public static Theme Current { get; private set; }

        public static void ApplyTheme(Theme theme)
        {
            Current = theme;
        }
    }
}
