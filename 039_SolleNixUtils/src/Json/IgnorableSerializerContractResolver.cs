/*
 * Keeps a set of property names per type and drops matching properties while Newtonsoft.Json
 * builds a type's contract. Ignore fills the sets and returns the resolver so calls can chain.
 * CreateProperty asks IsIgnored about each property, and IsIgnored compares the property's
 * declaring type with every registered type.
 */
namespace SolleNix.Utils.Json
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Serialization;

    /// <summary>
    /// A contract resolver that leaves out the named properties of a type (and of its subtypes)
    /// when serializing.
    /// </summary>
    public class IgnorableSerializerContractResolver : DefaultContractResolver
    {
        private readonly Dictionary<Type, HashSet<string>> ignores = new Dictionary<Type, HashSet<string>>();

        public IgnorableSerializerContractResolver Ignore(Type type, params string[] propertyNames)
        {
            if (!ignores.TryGetValue(type, out var names))
            {
                ignores[type] = names = new HashSet<string>();
            }

            // Names merge into the existing set, so a second Ignore call for the same type adds
            // names instead of replacing them.
            names.UnionWith(propertyNames);
            return this;
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var property = base.CreateProperty(member, memberSerialization);
            // UnderlyingName is the CLR member name, so a name given through JsonProperty is not
            // what gets matched.
            if (IsIgnored(property.DeclaringType, property.UnderlyingName))
            {
                property.ShouldSerialize = _ => false;
                property.Ignored = true;
            }

            return property;
        }

        private bool IsIgnored(Type type, string propertyName)
        {
            foreach (var pair in ignores)
            {
                // Matches in either direction: ignoring Derived's "Id" when Id is declared on Base
                // hides Id for Base and for every other subclass too.
                if (pair.Key.IsAssignableFrom(type) || type.IsAssignableFrom(pair.Key))
                {
                    if (pair.Value.Contains(propertyName))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
