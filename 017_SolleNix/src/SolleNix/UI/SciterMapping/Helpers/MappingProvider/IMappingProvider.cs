/*
 * Disposable provider configured through two write-only delegates, a TSource filter and a
 * TSource-to-TDest converter, that reports TDest collections through Updated.
 */
using SolleNix.Utils.Annotations;
using Sollenix.UI.Service;
using System;
using System.Collections.Generic;

namespace Sollenix.UI.SciterMapping.Helpers.MappingProvider
{
    public interface IMappingProvider<TSource, TDest> : IDisposable
    {
        Predicate<TSource> EventFilter { set; }

        Func<TSource, TDest> MappingConverter { set; }
       
        event EventHandler<ICollection<TDest>> Updated;
    }
}
