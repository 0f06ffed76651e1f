namespace Sollenix.Commons.Resources
{
    /// <summary>
    /// Texts of the Commons library that its files read from a Strings resource the first commit does not
    /// hold; only the members its callers use, in plain form.
    /// </summary>
    public static class Strings
    {
        /// <summary>
        /// {0}: the model type, {1}: the exception.
        /// </summary>
        public const string NULLABLE_PROPERTIES_INITIALIZER_HELPER_OBJECT_INTERNAL_ERRROR = "Cannot prepare the nullable properties of {0}: {1}";

        public const string NULLABLE_PROPERTIES_INITIALIZER_HELPER_UNEXPECTED_ARRAY_TYPE = "The array property has no element type";
    }
}
