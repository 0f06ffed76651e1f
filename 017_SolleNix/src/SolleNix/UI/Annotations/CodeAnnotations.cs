namespace Sollenix.UI.Annotations
{
    #region

    using System;

    #endregion

    // The attributes of this namespace that Annotations.cs and the UI's models use and that it does not hold.

    /// <summary>
    ///   Indicates that the value of the marked element can never be null
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public sealed class NotNullAttribute : Attribute
    {
    }

    /// <summary>
    ///   Indicates that the value of the marked element could be null sometimes
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Delegate | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    public sealed class CanBeNullAttribute : Attribute
    {
    }

    /// <summary>
    ///   Indicates that the marked symbol is used implicitly (reflection, XAML, IoC), so it is not unused
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = true)]
    public sealed class UsedImplicitlyAttribute : Attribute
    {
    }

    /// <summary>
    ///   Indicates that the method raises INotifyPropertyChanged.PropertyChanged for the property named by its argument
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class NotifyPropertyChangedInvocatorAttribute : Attribute
    {
        public NotifyPropertyChangedInvocatorAttribute()
        {
        }

        public NotifyPropertyChangedInvocatorAttribute(string parameterName)
        {
            ParameterName = parameterName;
        }

        /// <summary>
        /// Gets the name of the parameter that holds the property name
        /// </summary>
        public string ParameterName { get; private set; }
    }

    /// <summary>
    ///   Indicates that the marked value is a path to a file or folder (base of the ASP.NET MVC path attributes)
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public class PathReferenceAttribute : Attribute
    {
        public PathReferenceAttribute()
        {
        }

        public PathReferenceAttribute(string basePath)
        {
            BasePath = basePath;
        }

        /// <summary>
        /// Gets the folder the path is relative to
        /// </summary>
        public string BasePath { get; private set; }
    }
}
