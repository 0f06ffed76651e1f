using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Sollenix.Commons.Contracts;
using SolleNix.Utils.Common;
using SolleNix.Utils.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TinyIoC;

namespace Sollenix.Commons.Mapping
{
    /// <summary>
    /// Class generates mapping classes for properties with the same names in case of
    /// the have the same types. Also it generates ad-hoc convertors for them.
    /// </summary>
    public class AutoMapper<TSource,TTarget> : MapperBase<TSource, TTarget>
        where TSource : new()
        where TTarget : new()
    {
        /// <summary>
        /// This is resolved lazily, so the shared TinyIoC container is read the first time a
        /// property needs a mapper and not when the field is declared.
        /// </summary>
        private TinyIoCContainer _container;

        /// <summary>
        /// Internal IoC container used to solve Bidirectional dependencies
        /// </summary>
        private TinyIoCContainer Container => _container ?? (_container = TinyIoCContainer.Current);

        /// <summary>
        /// Initializes a new instance of the <see cref="AutoMapper{TS,TT}"/> class.
        /// </summary>
        public AutoMapper( )
        {
            // Build leaf mapping for properties up to this type 
            // (recursively builds mapping for all underlying types)

            var sourceProperties = GetMappedProperties(typeof(TSource)).ToList();
            // Properties are paired by name only, with Join. If a name repeats on one side, for
            // example when a property is hidden in a subclass, it produces one pair for each
            // combination. Collection types other than string are dropped after the join.
            var targetProperties = GetMappedProperties(typeof(TTarget)).ToList();

            // Matches properties in both dto and target object by name.
            // Then filter the result to map by properties types only
            var properties = sourceProperties
                .Join(targetProperties, m => m.Name, v => v.Name, (m, v) => new PropertyPair
                    {
                        SourceSetter = m.SetMethod,
                        SourceGetter = m.GetMethod,
                        SourceType = m.PropertyType,
                        TargetType = v.PropertyType,
                        TargetGetter = v.GetMethod,
                        TargetSetter = v.SetMethod
                    })
                .Where(p => IsLeafType(p.SourceType) && IsLeafType(p.TargetType));

            // Iterate over matched properties to generate leaf converters
            foreach (var property in properties)
            {
                // The match is on the exact type only. A property whose types differ only by
                // nullability or inheritance goes through the converter branch instead.
                if (property.SourceType == property.TargetType)
                {
                    // Identical types are copied by reference. Reference-type values end up shared
                    // between the source and target objects.
                    GenerateTypeLeafConvertor(property);
                }
                else
                {
                    // A registered bidirectional pair gets helper-based converters here. The
                    // container lookup below still runs, so a pair can end up with converters from
                    // both routes. They are then applied in the order they were added.
                    if (BidirectionalMappingHelper.IsRegistered(property.SourceType, property.TargetType))
                    {
                        GenerateDirectionalMapping(property);
                    }

                    // Try to find a mapper that might not have been registered to be used for the property
                    var mapper = TryGetMapper(property);
                    // When neither direction can be resolved, no converter is added from this
                    // route. The property is then left at the value the object was constructed
                    // with.
                    if (mapper != null)
                    {
                        // All of this runs once per mapper instance, in the constructor.
                        // Registering a mapper in the container later does not affect an
                        // AutoMapper that has already been built.
                        GenerateTypeConvertor(mapper, property);
                    }
                }
            }
        }

        /// <summary>
        /// This returns null when no IMapper exists in either direction.
        /// </summary>
        private object TryGetMapper(PropertyPair property)
        {
            // Try to find a mapper that might not have been registered to be used for the property
            var mapperType = typeof(IMapper<,>).MakeGenericType(property.SourceType, property.TargetType);
            object mapperInstance = null;

            // The container is asked for IMapper<Source,Target> first. The reversed
            // IMapper<Target,Source> is tried only when that cannot be resolved. Either one is
            // enough because GenerateTypeConvertor uses both directions from the same instance.
            if (Container.CanResolve(mapperType)) {
                // Only add the mapping functionality if there's a mapping between the two types
                mapperInstance = Container.Resolve(mapperType);
            }
            else {
                // Try the other way around
                mapperType = typeof(IMapper<,>).MakeGenericType(property.TargetType, property.SourceType);

                if (Container.CanResolve(mapperType)) {
                    // Only add the mapping functionality if there's a mapping between the two types
                    mapperInstance = Container.Resolve(mapperType);
                }
            }

            // A null result here is normal and means the pair has no container-based converter.
            return mapperInstance;
        }

        /// <summary>
        /// Calls a mapper Map function via reflection with the specified sourceType and targetType.
        /// A generic functionality is only achieved if the mappers are non-generic functions,
        /// e.g. sourceType = StandardRuleWithSubscriptionInfo (subclass) and targetType = StandardRuleWithSubscriptionInfoSciter
        /// </summary>
        private MethodInfo GetMapCallingFunction(object mapper, Type sourceType, Type targetType)
        {
            // Get the mapping function of the mapper with the corresponding source and target type
            return mapper.GetType().GetMethods()
                .First(m => {
                    // Only one-argument methods qualify. The return type is matched exactly, so a
                    // method whose parameter fits but returns a base type or array variant is
                    // never picked.
                    var parameters = m.GetParameters();
                    // Parameters length 1 because the mapping function has per default only the source type parameter
                    return parameters.Length == 1 && parameters[0].ParameterType == sourceType &&
                           // Return value needs be checked to be of type targetType else we might take the wrong mapping function
                           // e.g. MapTargetType ObjectType[] is virtually the same like MapTypeArray<ObjectType> A[] if called with an object array
                           m.ReturnType == targetType;
                });
        }
        
        /// <summary>
        /// Class that holds a matched pair of properties
        /// </summary>
        private class PropertyPair
        {
            /// <summary>
            /// Source type
            /// </summary>
            public Type SourceType { get; set; }

            /// <summary>
            /// Target type
            /// </summary>
            public Type TargetType { get; set; }

            /// <summary>
            /// Source type getter
            /// </summary>
            public MethodInfo SourceGetter { get; set; }

            /// <summary>
            /// Source type setter
            /// </summary>
            public MethodInfo SourceSetter { get; set; }

            /// <summary>
            /// Target type getter
            /// </summary>
            public MethodInfo TargetGetter { get; set; }

            /// <summary>
            /// Target type setter
            /// </summary>
            public MethodInfo TargetSetter { get; set; }
        }

        /// <summary>
        /// Generates ad-hoc convertor for complex type using
        /// instance method from <see cref="IMapper{TSource,TTarget}"/> class 
        /// </summary>
        private void GenerateTypeConvertor(object mapper, PropertyPair pair)
        {
            // Get the mapping functions of the mapper for both directions
            var sourceToTargetFunction = GetMapCallingFunction(mapper, pair.SourceType, pair.TargetType);
            // Both directions must exist on the mapper, because First throws when no method
            // matches. A mapper resolved only for the reversed pair from TryGetMapper still works,
            // because each direction is looked up by its own parameter and return types.
            var targetToSourceFunction = GetMapCallingFunction(mapper, pair.TargetType, pair.SourceType);

            // Create convertor to map from source to target object
            StraightConversions.Add((s, t) => AssignPropertyValue(
                pair.SourceGetter,
                s,
                pair.TargetSetter,
                t,
                src => sourceToTargetFunction.Invoke(mapper, new[] { src })));

            // Create convertor to map from target to source object
            ReversedConversions.Add((t, s) => AssignPropertyValue(
                pair.TargetGetter,
                t,
                pair.SourceSetter,
                s,
                src => targetToSourceFunction.Invoke(mapper, new[] { src })));
        }


        /// <summary>
        /// Generates ad-hoc convertor for complex type using the generic mapping
        /// method from <see cref="BidirectionalMappingHelper"/> class
        /// </summary>
        private void GenerateDirectionalMapping(PropertyPair pair)
        {
            // Get the mapping method in vice versa order, as the helper always expects the source type first
            StraightConversions.Add((s, t) => AssignPropertyValue(
                pair.SourceGetter,
                s,
                pair.TargetSetter,
                t,
                src => GetMappingMethod(pair.TargetType, pair.SourceType)?.Invoke(null, new [] { src }) // Invoke the mapping method with the current source object
            ));

            // The reverse converter asks the helper for the method with the pair's types in
            // source-then-target order, the opposite of the straight converter. That is because
            // the helper's generic method takes its arguments in the reverse of the direction
            // being mapped. The method is looked up on every conversion, not once here. If the
            // lookup yields null, the property is assigned null.
            ReversedConversions.Add((t, s) => AssignPropertyValue(
                pair.TargetGetter,
                t,
                pair.SourceSetter,
                s,
                src => GetMappingMethod(pair.SourceType, pair.TargetType)?.Invoke(null, new [] { src }) // Invoke the mapping method with the current target object
            ));
        }

        /// <summary>
        /// Returns the mapping method that is generated by the <see cref="RegisterBidirectionalMappingAttribute"/> for the corresponding type.
        /// </summary>
        /// <param name="sourceType">Source type, e.g. FilteringStateDto</param>
        /// <param name="targetType">Target type, e.g. FilteringState</param>
        private static MethodInfo GetMappingMethod(Type sourceType, Type targetType) {
            // Use the BidirectionalMappingHelper class as we always need the source type as first generic argument
            // and therefore would have to call the method always in vice versa.
            // Leadign to the first registered method which has the first generic parameter as target type
            // being never used as the [InnerSource=] parameter is always null in the attribute
            return typeof(BidirectionalMappingHelper).GetMethod(GeneratedMappingsUtils.GetTypedMappingMethodName())?.MakeGenericMethod(sourceType, targetType);
        }


        /// <summary>
        /// Generates ad-hoc leaf convertor (copy property without conversion)
        /// </summary>
        private void GenerateTypeLeafConvertor(PropertyPair pair)
        {
            #region // Build target convertor

            // Create target property setter from source object
            StraightConversions.Add((s, t) => AssignPropertyValue(
                pair.SourceGetter,
                s,
                pair.TargetSetter,
                t));

            #endregion
            #region Build source convertor

            // Create source object setter from target
            ReversedConversions.Add((t, s) => AssignPropertyValue(
                pair.TargetGetter,
                t,
                pair.SourceSetter,
                s));

            #endregion
        }

        /// <summary>
        /// Assigns value for the property with the additional conversion routine
        /// </summary>
        private static void AssignPropertyValue(
            MethodInfo sourceGetter,
            object sourceObject,
            MethodInfo targetSetter,
            object targetObject,
            Func<object, object> convertor)
        {
            // Get typed value and convert it to target format
            var value = sourceGetter.Invoke(sourceObject, new object[0]);
            // The converter receives the raw getter value, which may be null. Whatever it returns
            // is passed straight to the setter. A value of the wrong type makes the reflection
            // call throw.
            var convertedValue = convertor(value);

            // Set typed value to dst object
            targetSetter.Invoke(targetObject, new[] { convertedValue });
        }

        /// <summary>
        /// Assigns value for the property without conversion
        /// </summary>
        private static void AssignPropertyValue(
            MethodInfo sourceGetter,
            object sourceObject,
            MethodInfo targetSetter,
            object targetObject)
        {
            // Get typed value
            var value = sourceGetter.Invoke(sourceObject, new object[0]);

            // Set typed value to dst object
            targetSetter.Invoke(targetObject, new[] { value });
        }

        /// <summary>
        /// Returns true, if specified type is a leaf
        /// </summary>
        private static bool IsLeafType(Type type) => type == typeof(string) || !typeof(IEnumerable).IsAssignableFrom(type);

        /// <summary>
        /// Returns public properties with setters that are not excluded from mapping.
        /// </summary>
        private static IEnumerable<PropertyInfo> GetMappedProperties(Type type)
        {
            // Only properties with a setter are kept on either side, since each pair is written in
            // both directions. Anything marked NotMappedToSciter is dropped, including when the
            // attribute is inherited.
            return type.GetPublicProperties()
                .Where(p => p.SetMethod != null)
                .Where(p => !p.GetCustomAttributes(typeof(NotMappedToSciterAttribute), true).Any());
        }
    }
}
