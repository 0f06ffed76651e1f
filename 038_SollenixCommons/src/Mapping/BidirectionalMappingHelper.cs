using System;
using System.Collections.Generic;
using System.Linq;

namespace Sollenix.Commons.Mapping
{
    /// <summary>
    /// Helps to cast value with enumerations among different pairs of types safely. E.g.: to cast an enum of type A to type B or to cast and enum of type B to type A
    /// </summary>
    public static class BidirectionalMappingHelper
    {
        /// <summary>
        /// Keeps converters
        /// </summary>
        private static readonly Dictionary<KeyValuePair<Type, Type>, object> Converters = new Dictionary<KeyValuePair<Type, Type>, object>();

        /// <summary>
        /// Registers a converter
        /// </summary>
        /// <typeparam name="TSource">Source enum type</typeparam>
        /// <typeparam name="TTarget">Target enum type</typeparam>
        /// <param name="conversionMap">Conversion map</param>
        public static void Register<TSource, TTarget>(IDictionary<TSource, TTarget> conversionMap) where TSource : Enum where TTarget : Enum => Converters[new KeyValuePair<Type, Type>(typeof(TSource), typeof(TTarget))] = new MappingContainer<TSource, TTarget>(conversionMap);

        /// <summary>
        /// Registers a bidirectional mapping between two values of the specified types
        /// </summary>
        /// <typeparam name="TSource">Source enum type</typeparam>
        /// <typeparam name="TTarget">Target enum type</typeparam>
        /// <param name="source">Source value</param>
        /// <param name="target">Target value</param>
        public static void Register<TSource, TTarget>(TSource source, TTarget target) where TSource : Enum where TTarget : Enum
        {
            // When no pair is registered, a new map is started with this single value.
            if (!IsRegistered<TSource, TTarget>())
            {
                Register(new SortedList<TSource, TTarget> { [source] = target });
                return;
            }

            // The stored key may be in either order, so the container can be typed either way
            // round.
            var converter = Converters[new KeyValuePair<Type, Type>(typeof(TSource), typeof(TTarget))];

            if (converter is MappingContainer<TSource, TTarget> straightConversion)
            {
                straightConversion[source] = target;
                return;
            }

            // A reversed container stores the pair in its own order, so target and source swap
            // roles here.
            if (converter is MappingContainer<TTarget, TSource> reversedConversion)
                reversedConversion[target] = source;
        }

        /// <summary>
        /// Converts a value from one value to another. Types should be registered using Register or the InvalidOperationException will be thrown.
        /// </summary>
        /// <param name="source">Should be of type TSource</param>
        /// <typeparam name="TSource">Source type. Should be an enumeration</typeparam>
        /// <typeparam name="TTarget">Target type. Should be an enumeration</typeparam>
        /// <returns>Converted value or throws an exception</returns>
        /// <exception cref="InvalidOperationException">Thrown when cast is unavailable for specified types. To create such conversion use the Register method.</exception>
        public static TTarget Convert<TSource, TTarget>(TSource source)
        {
            // Lookups try both key orders and, under each, both container shapes, so one
            // registration serves conversion in both directions.
            Type targetType = typeof(TTarget), sourceType = typeof(TSource);

            if (Converters.TryGetValue(new KeyValuePair<Type, Type>(targetType, sourceType), out var converterObject))
            {
                // When TSource and TTarget are the same type, both casts match; the first lookup
                // wins.
                if (converterObject is MappingContainer<TTarget, TSource> reversedConverter && reversedConverter.TryGetStraightValue(source, out var result)) return result;

                if (converterObject is MappingContainer<TSource, TTarget> straightConverter && straightConverter.TryGetStraightValue(source, out result)) return result;
            }

            if (Converters.TryGetValue(new KeyValuePair<Type, Type>(sourceType, targetType), out converterObject))
            {
                if (converterObject is MappingContainer<TSource, TTarget> straightConverter && straightConverter.TryGetStraightValue(source, out var result)) return result;

                if (converterObject is MappingContainer<TTarget, TSource> reversedConverter && reversedConverter.TryGetStraightValue(source, out result)) return result;
            }

            // Also thrown when the types are registered but this particular value has no entry.
            throw new InvalidOperationException($"{sourceType} cannot be converted to {targetType} automatically.");
        }

        /// <summary>
        /// Clears all mappings
        /// </summary>
        public static void ClearAllMappings() => Converters.Clear();

        /// <summary>
        /// Gets all registered conversions
        /// </summary>
        /// <returns>All registered conversions</returns>
        public static Dictionary<Type, Type> GetRegistered() => Converters.Keys.ToDictionary(pair => pair.Key, pair => pair.Value);

        /// <summary>
        /// Checks whether a mapping for the current types is registered
        /// </summary>
        /// <typeparam name="TSource">Source type</typeparam>
        /// <typeparam name="TTarget">Target type</typeparam>
        /// <returns>true, if mapping is registered, otherwise - false</returns>
        public static bool IsRegistered<TSource, TTarget>() => IsRegistered(typeof(TSource), typeof(TTarget));

        /// <summary>
        /// Built from a dictionary keyed by the first type, so if a type appears first in several
        /// registrations, ToDictionary throws on the duplicate key.
        /// </summary>
        public static bool IsRegistered(Type source, Type target)
        {
            var allPairs = GetRegistered();

            //source : target
            if (allPairs.TryGetValue(source, out var targetFromSource) && targetFromSource == target) return true;

            //target : source
            return allPairs.TryGetValue(target, out var sourceFromTarget) && sourceFromTarget == source;
        }

        /// <summary>
        /// Helps to cast enumerations
        /// </summary>
        /// <typeparam name="TSource">Source type</typeparam>
        /// <typeparam name="TTarget">Target type</typeparam>
        private class MappingContainer<TSource, TTarget>
        {
            /// <summary>
            /// Source : target map
            /// </summary>
            private readonly SortedList<TSource, TTarget> m_straightConverstion;

            /// <summary>
            /// Target : source map
            /// </summary>
            private readonly SortedList<TTarget, TSource> m_reversedConversion;

            /// <summary>
            /// Creates a container
            /// </summary>
            /// <param name="straightConversionMap">Source – target map</param>
            public MappingContainer(IDictionary<TSource, TTarget> straightConversionMap)
            {
                // Both maps are filled from the same input; duplicate target values make
                // ToDictionary throw, so the map must be one-to-one.
                m_straightConverstion = new SortedList<TSource, TTarget>(straightConversionMap);
                m_reversedConversion = new SortedList<TTarget, TSource>(straightConversionMap.ToDictionary(pair => pair.Value, pair => pair.Key));
            }

            /// <summary>
            /// Maps a source value to a target value
            /// </summary>
            public TTarget this[TSource sourceValue]
            {
                set
                {
                    // The reverse entry is written first; replacing a pair leaves the old opposite
                    // entry in the other map.
                    m_reversedConversion[value] = sourceValue;
                    m_straightConverstion[sourceValue] = value;
                }
            }

            /// <summary>
            /// Tries to obtain a target value by a source value
            /// </summary>
            /// <param name="sourceValue">Source value</param>
            /// <param name="result">Target value</param>
            /// <returns>true, if the value is found, otherwise - false</returns>
            public bool TryGetStraightValue(TSource sourceValue, out TTarget result) => m_straightConverstion.TryGetValue(sourceValue, out result);

            /// <summary>
            /// Tries to obtain a source value by a target value
            /// </summary>
            /// <param name="targetValue">Target value</param>
            /// <param name="result">Source value</param>
            /// <returns>true, if the value is found, otherwise - false</returns>
            public bool TryGetStraightValue(TTarget targetValue, out TSource result) => m_reversedConversion.TryGetValue(targetValue, out result);
        }
    }
}
