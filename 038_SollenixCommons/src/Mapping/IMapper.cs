using System.Collections.Generic;

namespace Sollenix.Commons.Mapping
{
    /// <summary>
    /// Mapping interface.
    /// </summary>
    public interface IMapper<TSource, TTarget>
        where TSource : new()
        where TTarget : new()
    {
        /// <summary>
        /// Maps the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns></returns>
        TTarget Map(TSource source);

        /// <summary>
        /// Maps the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns></returns>
        TSource Map(TTarget source);

        /// <summary>
        /// Maps the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns></returns>
        ICollection<TSource> Map(ICollection<TTarget> source);

        /// <summary>
        /// Maps the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns></returns>
        ICollection<TTarget> Map(ICollection<TSource> source);

        /// <summary>
        /// Maps the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        void Map(TSource source, TTarget target);

        /// <summary>
        /// Maps the specified source.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        void Map(TTarget source, TSource target);
    }
}
