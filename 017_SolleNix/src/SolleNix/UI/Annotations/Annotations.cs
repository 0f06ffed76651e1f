namespace Sollenix.UI.Annotations
{
    #region

    using System;
	
    #endregion

	/// <summary>
	///   When applied to a target attribute, specifies a requirement for any type marked
	///   with the target attribute to implement or inherit specific type or types.
	/// </summary>
	/// <example><code>
	/// [BaseTypeRequired(typeof(IComponent)] // Specify requirement
	/// public class ComponentAttribute : Attribute { }
	/// 
	/// [Component] // ComponentAttribute requires implementing IComponent interface
	/// public class MyComponent : IComponent { }
	/// </code></example>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	[BaseTypeRequired(typeof(Attribute))]
	public sealed class BaseTypeRequiredAttribute : Attribute
	{
		/// <summary>
		/// Initializes new instance of BaseTypeAttribute
		/// </summary>
		/// <param name="baseType">Type of base</param>
		public BaseTypeRequiredAttribute([NotNull] Type baseType)
		{
			// Stored as given; the constructor does not check for null despite the NotNull mark.
			BaseType = baseType;
		}

		/// <summary>
		///   Gets base type required
		/// </summary>
		[NotNull]
		public Type BaseType { get; private set; }
	}

	/// <summary>
	/// Marks a parameter whose delegate or enumerable is used only during the call and not kept
	/// afterwards.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter, Inherited = true)]
	public sealed class InstantHandleAttribute : Attribute
	{
		/// <summary>
		/// Initiallizes a new instance of InstantHandleAttribute
		/// </summary>
		public InstantHandleAttribute()
		{
		}
	}

	/// <summary>
	///   Indicates that marked method builds string by some parameter/array
	/// </summary>
	[AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
	public sealed class StringFormatMethodAttribute : Attribute {
		/// <summary>
		/// Initializes new instance of StringFormatMethodAttribute
		/// </summary>
		/// <param name="formatParameterName">Parameter name of format</param>
		public StringFormatMethodAttribute(string formatParameterName) {
			// Names the parameter that holds the format string, so callers' arguments can be
			// checked against its placeholders.
			FormatParameterName = formatParameterName;
		}

		/// <summary>
		/// Gets format parameter name
		/// </summary>
		public string FormatParameterName { get; private set; }
	}

	/// <summary>
	///   Indicates that the function does not contain any side effects.
	/// </summary>
	/// 
	/// <example><code>
	/// [Pure] int Multiply(int x, int y) { return x*y; }
	/// 
	/// void M() {
	///   Multiply(123, 42); // Waring: Return value of pure method is not used
	/// }
	/// </code></example>
	[AttributeUsage(AttributeTargets.Method, Inherited = true)]
	public sealed class PureAttribute : Attribute
	{
		/// <summary>
		/// Initialize a new instance of PureAttribute
		/// </summary>
		public PureAttribute()
		{
		}
	}

	/// <summary>
	///   Indicates assembly contains localizable resources used in markup and code.
	/// </summary>
	[AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
	public sealed class LocalizationRequiredAttribute : Attribute
	{
		/// <summary>
		/// Initializes a new instance of LocalizationRequiredAttribute
		/// </summary>
		public LocalizationRequiredAttribute() : this(true)
		{
		}

		/// <summary>
		/// Initializes a new instance of LocalizationRequiredAttribute
		/// </summary>
		/// <param name="required">Indicates whether localization is required</param>
		public LocalizationRequiredAttribute(bool required)
		{
			// The parameterless constructor passes true, so a bare attribute means localization is
			// required.
			Required = required;
		}

		/// <summary>
		/// Gets a value indicating whether localization is required
		/// </summary>
		public bool Required { get; private set; }
	}

	/// <summary>
	///   Specifies which parameter of an annotated method should be treated as 
	///   method invocator - a delegate or other callable entity that is called 
	///   from the annotated method.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
	public sealed class InvokerParameterNameAttribute : Attribute
	{
	}

	//ASP.NET MVC attributes
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class AspMvcAreaMasterLocationFormatAttribute : Attribute
	{
		/// <summary>
		/// The format argument is accepted for analysis tools reading the attribute and is not
		/// stored.
		/// </summary>
		public AspMvcAreaMasterLocationFormatAttribute(string format)
		{
		}
	}

	/// <summary>
	/// Like the other location format attributes, the argument exists only in the declaration and
	/// is not stored.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class AspMvcAreaPartialViewLocationFormatAttribute : Attribute
	{
		public AspMvcAreaPartialViewLocationFormatAttribute(string format)
		{
		}
	}

	/// <summary>
	/// Assembly-level and repeatable, so several view location formats can be declared side by
	/// side.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class AspMvcAreaViewLocationFormatAttribute : Attribute
	{
		public AspMvcAreaViewLocationFormatAttribute(string format)
		{
		}
	}

	/// <summary>
	/// The format is read by analysis tools from the attribute declaration only.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class AspMvcMasterLocationFormatAttribute : Attribute
	{
		public AspMvcMasterLocationFormatAttribute(string format)
		{
		}
	}

	/// <summary>
	/// Assembly-level and repeatable; the argument is not stored.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class AspMvcPartialViewLocationFormatAttribute : Attribute
	{
		public AspMvcPartialViewLocationFormatAttribute(string format)
		{
		}
	}

	/// <summary>
	/// Assembly-level and repeatable; the argument is not stored.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public sealed class AspMvcViewLocationFormatAttribute : Attribute
	{
		public AspMvcViewLocationFormatAttribute(string format)
		{
		}
	}

	/// <summary>
	/// Marks a parameter that names a master page.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class AspMvcMasterAttribute : Attribute { }

	/// <summary>
	/// Marks a parameter that names a model type.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class AspMvcModelTypeAttribute : Attribute { }

	/// <summary>
	/// Derives from PathReferenceAttribute, so the marked value is treated as a path reference.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
	public sealed class AspMvcPartialViewAttribute : PathReferenceAttribute { }

	/// <summary>
	/// Applies to classes or methods to silence view resolution warnings inside them.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
	public sealed class AspMvcSupressViewErrorAttribute : Attribute { }

	/// <summary>
	/// Marks a parameter that names a display template.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class AspMvcDisplayTemplateAttribute : Attribute { }

	/// <summary>
	/// Marks a parameter that names an editor template.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class AspMvcEditorTemplateAttribute : Attribute { }

	/// <summary>
	/// Marks a parameter that names either a display or editor template.
	/// </summary>
	[AttributeUsage(AttributeTargets.Parameter)]
	public sealed class AspMvcTemplateAttribute : Attribute { }

	/// <summary>
	/// Derives from PathReferenceAttribute, so the marked value is treated as a path reference.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter)]
	public sealed class AspMvcViewAttribute : PathReferenceAttribute { }

	/// <summary>
	/// Marks a property or parameter whose value selects an action.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property | AttributeTargets.Parameter)]
	public sealed class AspMvcActionSelectorAttribute : Attribute { }

	/// <summary>
	/// Marks a method or parameter that names a section.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter, Inherited = true)]
	public sealed class RazorSectionAttribute : Attribute { }
}
