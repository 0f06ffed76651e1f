using System;
using System.Collections.Generic;
using System.Linq;

using SolleNix.Utils.Base.Logging;
using SolleNix.Utils.Common;

using Sollenix.Commons.Resources;

namespace Sollenix.Commons.Mapping
{
    /// <summary>
    /// Helps to map properties among different objects
    /// </summary>
    /// <typeparam name="TSource">Source type</typeparam>
    /// <typeparam name="TTarget">Target type</typeparam>
    public abstract class MapperBase<TSource, TTarget> : IMapper<TSource, TTarget> where TSource : new() where TTarget : new()
    {
        /// <summary>
        /// Conversions from source to target
        /// </summary>
        protected readonly List<Action<TSource, TTarget>> StraightConversions;

        /// <summary>
        /// Conversions from target to source
        /// </summary>
        protected readonly List<Action<TTarget, TSource>> ReversedConversions;

        /// <summary>
        /// Creates an object and set straight and reversed conversion mapping methods in lists
        /// </summary>
        protected MapperBase()
        {
            // Nulls in the source are replaced before MapInternal runs, so overrides see empty
            // strings and collections instead of null; this changes the source object itself.
            StraightConversions = new List<Action<TSource, TTarget>>
                                  {
                                      (source, target) => { ReplaceNullWithDefaults(source); }, //initializes null properties of DataContracts with default values as in Protobuf-net
                                      MapInternal
                                  };

            // The reverse direction has no null replacement step, so nulls in the target type pass
            // through as they are.
            ReversedConversions = new List<Action<TTarget, TSource>> { MapInternal };
        }

        /// <summary>
        /// Maps from source to target
        /// </summary>
        /// <param name="source">Source object</param>
        /// <returns>Target object</returns>
        public TTarget Map(TSource source)
        {
            // For reference types default is null, so a null input gives a null result rather than
            // an empty object.
            if (source == null) return default; //if source is null – return null

            var target = new TTarget();
            Map(source, target);
            return target;
        }

        /// <summary>
        /// Maps from target to source
        /// </summary>
        /// <param name="source">Target object</param>
        /// <returns>Source object</returns>
        public TSource Map(TTarget source)
        {
            if (source == null) return default; //if source is null – return null

            var target = new TSource();
            Map(source, target);
            return target;
        }

        /// <summary>
        /// Maps collection of type TTarget to collection of type TSource by using the mapping methods
        /// </summary>
        /// <param name="source">Collection of type TTarget</param>
        /// <returns>Collection of type TSource</returns>
        public ICollection<TSource> Map(ICollection<TTarget> source)
        {
            // A null collection gives an empty list, unlike the single-object overloads, which
            // return null.
            if (source == null) return new List<TSource>();

            return source.Select(Map).ToList();
        }

        /// <summary>
        /// Maps collection of type TSource to collection of type TTarget by using the mapping methods
        /// </summary>
        /// <param name="source">Collection of type TSource</param>
        /// <returns>Collection of type TTarget</returns>
        public ICollection<TTarget> Map(ICollection<TSource> source)
        {
            if (source == null) return new List<TTarget>();

            return source.Select(Map).ToList();
        }

        /// <summary>
        /// Maps object from source to target
        /// </summary>
        /// <param name="source">Source object</param>
        /// <param name="target">Target object</param>
        public void Map(TSource source, TTarget target)
        {
            foreach (var conversion in StraightConversions) conversion(source, target);
        }

        /// <summary>
        /// Maps object from target to source
        /// </summary>
        /// <param name="source">Target object</param>
        /// <param name="target">Source object</param>
        public void Map(TTarget source, TSource target)
        {
            foreach (var conversion in ReversedConversions) conversion(source, target);
        }

        /// <summary>
        /// Can be used to set custom mapping conditions
        /// </summary>
        protected virtual void MapInternal(TSource source, TTarget target)
        {
        }

        /// <summary>
        /// Can be used to set custom mapping conditions
        /// </summary>
        protected virtual void MapInternal(TTarget source, TSource target)
        {
        }

        /// <summary>
        /// Initializes values of all the properties that contain null values with default values. Pure Protobuf-net does not support proper deserialization of reference types in case if their values are null, that's why such initialization is crucial for DataContracts.
        /// </summary>
        /// <param name="source">object that represents a DataContract</param>
        protected static void ReplaceNullWithDefaults(TSource source) => NullablePropertiesInitializeHelper<TSource>.InitializeProperties(source);
    }
}
