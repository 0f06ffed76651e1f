using Sollenix.Global.Model.Dns;
using Sollenix.UI.Model;

using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Sollenix.UI.Service
{
    /// <summary>
    /// Интерфейс клиентского сервиса DNS
    /// </summary>
    public interface IClientDnsService : IReloadable, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Сохранить кастомный DNS-провайдер
        /// </summary>
        /// <param name="provider">Модель DNS-провайдера</param>
        /// <param name="dnsServer">Объект DNS-сервера</param>
        void SaveCustomDnsProvider(DnsProviderUI provider, DnsServer dnsServer);

        /// <summary>
        /// Создать DNS-сервер
        /// </summary>
        /// <param name="upstreams">Upstream</param>
        /// <returns>Объект DNS-сервера</returns>
        DnsServer CreateDnsServer(string upstreams);

        /// <summary>
        /// Удалить кастомный DNS-провайдер
        /// </summary>
        /// <param name="providerId">Идентификатор удаляемого DNS-провайдера</param>
        void RemoveCustomDnsProvider(int providerId);

        /// <summary>
        /// Список моделей кастомных и системных DNS списков провайдеров
        /// </summary>
        List<DnsProviderUI> DnsProvidersUI { get; }
    }
}
