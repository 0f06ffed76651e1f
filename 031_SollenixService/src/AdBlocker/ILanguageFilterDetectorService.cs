using System;
using System.Collections.Generic;
using Sollenix.Commons.Model.GeneralInterfaces;

namespace Sollenix.Service.AdBlocker
{
    /// <summary>
    ///     Performs periodic language of the OS check
    /// </summary>
    public interface ILanguageFilterDetectorService : IDisposable, IStateful
    {
        /// <summary>
        ///     Install filter subscriptions depend on current os language and locale
        /// </summary>
        void EnableLanguageSpecificFilterSubscriptions();

        /// <summary>
        ///     Install filter subscriptions depend on provided codes
        /// </summary>
        /// <param name="languageCodes">
        ///     The list of codes of languages from Ui module
        /// </param>
        void InstallFiltersByLanguagesCodes(List<string> languageCodes);
    }
}
