using System;

namespace Sollenix.Commons.Mapping
{
    /// <summary>
    /// Creates a binding between the specified types
    /// </summary>
    public class CreatesMappingForAttribute : Attribute
    {
        /// <summary>
        /// Gets type that should be bound to the current
        /// </summary>
        public Type[] MappedSciterTypes { get; }

        /// <summary>
        /// Creates a binding for the specified types
        /// </summary>
        /// <param name="mappedSciterTypes">Types that should be bound</param>
        public CreatesMappingForAttribute(params Type[] mappedSciterTypes) => MappedSciterTypes = mappedSciterTypes;
    }
}
