/*
 * A WPF toggle button that registers seven dependency properties (four image sources, a corner
 * radius and two margins), each marked AffectsRender so a change triggers a re-render. The control
 * uses the default style keyed by its own type. Its click handling keeps a checked button checked.
 * A click on a checked button is passed to a NavigationButtonExpander templated parent, if there
 * is one, instead of toggling the button.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Sollenix.Controls
{
    public class NavigationButton : ToggleButton
	{
		static NavigationButton()
		{
            // Registration happens once per AppDomain. The image properties default to null, and
            // CornerRadius and the margins default to zero, so reading an unset property never
            // fails its cast.
            ImageHoverSourceProperty = DependencyProperty.Register("ImageHoverSource", typeof(ImageSource), typeof(NavigationButton), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
            ImageCheckedSourceProperty = DependencyProperty.Register("ImageCheckedSource", typeof(ImageSource), typeof(NavigationButton), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
            CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(NavigationButton), new FrameworkPropertyMetadata(new CornerRadius(0), FrameworkPropertyMetadataOptions.AffectsRender));
            ImageMarginProperty = DependencyProperty.Register("ImageMargin", typeof(Thickness), typeof(NavigationButton), new FrameworkPropertyMetadata(new Thickness(0), FrameworkPropertyMetadataOptions.AffectsRender));
            ContentMarginProperty = DependencyProperty.Register("ContentMargin", typeof(Thickness), typeof(NavigationButton), new FrameworkPropertyMetadata(new Thickness(0), FrameworkPropertyMetadataOptions.AffectsRender));
            ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(ImageSource), typeof(NavigationButton), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
            // Without this override the control would keep ToggleButton's default style key and
            // would not pick up a style written for NavigationButton.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NavigationButton), new FrameworkPropertyMetadata(typeof(NavigationButton)));
            ImagePressedSourceProperty = DependencyProperty.Register("ImagePressedSource", typeof(ImageSource), typeof(NavigationButton), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender));
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public NavigationButton()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void OnClick()
		{
			// IsChecked is nullable. Only an explicit true takes the early branch, so a null or
			// false value falls through to the normal toggle.
			bool? isChecked = IsChecked;
			if (isChecked.HasValue && isChecked.Value)
			{
				// This only has an effect when the button was created by a
				// NavigationButtonExpander's template. Otherwise the cast yields null and the
				// click does nothing.
				NavigationButtonExpander expander = base.TemplatedParent as NavigationButtonExpander;
				// An expander that is already checked is left alone, so no redundant change is
				// raised.
				if (expander != null && !expander.IsChecked)
				{
					expander.IsChecked = true;
				}
				// Returning before base.OnClick skips ToggleButton's toggle and the Click event. A
				// second click therefore cannot uncheck the button.
				return;
			}
			// For a button that is not checked, ToggleButton toggles it (false becomes true) and
			// then raises Click.
			base.OnClick();
		}

		/// <summary>
		/// Every wrapper below only forwards to GetValue or SetValue. Styles, bindings and
		/// animations act on the registered property, not on these accessors.
		/// </summary>
		public CornerRadius CornerRadius
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (CornerRadius)GetValue(CornerRadiusProperty);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SetValue(CornerRadiusProperty, value);
			}
		}

		public ImageSource ImageSource
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (ImageSource)GetValue(ImageSourceProperty);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SetValue(ImageSourceProperty, value);
			}
		}

		public ImageSource ImageHoverSource
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (ImageSource)GetValue(ImageHoverSourceProperty);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SetValue(ImageHoverSourceProperty, value);
			}
		}

		public ImageSource ImagePressedSource
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (ImageSource)GetValue(ImagePressedSourceProperty);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SetValue(ImagePressedSourceProperty, value);
			}
		}

		public ImageSource ImageCheckedSource
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (ImageSource)GetValue(ImageCheckedSourceProperty);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SetValue(ImageCheckedSourceProperty, value);
			}
		}

		public Thickness ImageMargin
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (Thickness)GetValue(ImageMarginProperty);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SetValue(ImageMarginProperty, value);
			}
		}

		public Thickness ContentMargin
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (Thickness)GetValue(ContentMarginProperty);
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SetValue(ContentMarginProperty, value);
			}
		}

		/// <summary>
		/// These fields are assigned only in the static constructor, which runs before any instance
		/// or accessor uses them.
		/// </summary>
		public static readonly DependencyProperty CornerRadiusProperty;

		public static readonly DependencyProperty ImageSourceProperty;

		public static readonly DependencyProperty ImageHoverSourceProperty;

		public static readonly DependencyProperty ImagePressedSourceProperty;

		public static readonly DependencyProperty ImageCheckedSourceProperty;

		public static readonly DependencyProperty ImageMarginProperty;

		public static readonly DependencyProperty ContentMarginProperty;
	}
}
