using System;
using System.Collections.Generic;
using System.Xml;
using Sollenix.Commons.Lang;
using Sollenix.TrafInsp.Plugin;
using Sollenix.TrafInsp.Plugin.Properties;
using JetBrains.Annotations;
using TIPlugin;

namespace Licensing
{
    /// <summary>
    /// This class contains information about activation
    /// </summary>
    internal class ActivationManager
    {
        private static readonly DateTime TrialStart = new DateTime(2000, 1, 1);

        /// <summary>
        /// Создает контроллер активации.
        /// </summary>
        /// <param name="plugin">Ссылка на объект плагина.</param>
        internal ActivationManager(ProxyFilterPlugin plugin)
        {
            // The set must exist before ResetState, which clears it.
            m_clientsSet = new HashSet<Guid>();
            m_plugin = plugin;
            // Starts in NotActivated with days left -1 until Activate is called.
            ResetState();
        }

        /// <summary>
        /// Индикатор переполнения лицензии.
        /// </summary>
        public bool UsersCountOverflow { get; private set; }

        /// <summary>
        /// Объект синхронизации.
        /// </summary>
        internal object SyncRoot
        {
            get { return m_flagsLock; }
        }

        /// <summary>
        /// Проверяет возможность работы плагина для данного клиента.
        /// </summary>
        /// <param name="clientId">Клиент для теста.</param>
        /// <returns>True, если клиент "проходит через лицензию".</returns>
        internal bool RegisterUser(Guid clientId)
        {
            bool result = true;
            // A user limit of zero means no limit, so every client passes without taking the lock
            // or being recorded.
            if (m_usersLicense != 0)
                lock (m_flagsLock)
                {
                    // A client already in the set always passes, even after the limit was hit for
                    // others.
                    if (!m_clientsSet.Contains(clientId))
                    {
                        // The set never grows past the limit. The overflow flag stays set until
                        // ResetState clears it.
                        if (m_clientsSet.Count < m_usersLicense)
                            m_clientsSet.Add(clientId);
                        else
                        {
                            UsersCountOverflow = true;
                            result = false;
                        }
                    }
                }
            return result;
        }

        #region Synchronization
        private readonly object m_flagsLock = new object();     // Объект синхронизации для операций с флагами.

        private int m_usersLicense;

        /// <summary>
        /// Инициализирует данные об активации.
        /// </summary>
        /// <param name="actData">Объект, реализующий интерфейс IActivate с данными об активации.</param>
        internal void Activate([NotNull] IActivate actData)
        {
            lock (m_flagsLock)
            {
                try
                {
                    // The state is reset first, so the early return below leaves every field at
                    // its default except the state.
                    ResetState();
                    m_contract = actData.GetContract();
                    // A non-positive contract outside trial mode gives Expired, with users 0, days
                    // left -1 and no expiry date.
                    if (m_contract <= 0 && !actData.IsTrialMode())
                    {
                        m_state = ActivationState.Expired;
                        return;
                    }
                    // A missing or unparsable attribute gives 0, which RegisterUser treats as no
                    // user limit.
                    m_usersLicense = NumberUtils.ToInt(actData.GetActAttribute(LicXmlAttrKey.Users), 0);

                    var daysTokenStr = actData.GetActAttribute(LicXmlAttrKey.Days);
                    var daysToken = NumberUtils.ToInt(daysTokenStr, 0);
                    // The days attribute counts from the fixed base date. For example, 366 gives
                    // an expiry of 1 January 2001, because 2000 is a leap year.
                    m_expireDate = TrialStart.AddDays(daysToken);

                    // TimeSpan.Days drops the fractional day and 1 is added for the current day.
                    // For example, an expiry 30 hours ahead gives 1 + 1 = 2.
                    m_daysLeft = m_expireDate.Subtract(DateTime.Now).Days + 1;
                    // Past dates are clamped to 0 so that IsExpired sees them through its
                    // days-left check.
                    m_daysLeft = m_daysLeft < 0 ? 0 : m_daysLeft;

                    // An empty or missing Trial attribute means Trial, and any non-empty value
                    // means Activated.
                    m_state = string.IsNullOrEmpty(actData.GetActAttribute(LicXmlAttrKey.Trial))
                                  ? ActivationState.Trial
                                  : ActivationState.Activated;
                }
                catch (Exception e)
                {
                    m_plugin.LogMessage(
                        string.Format(Resources.MsgActInitError, StringUtils.FormatException(e)), TIPlugin.TIServicePlugin.EventType.Error);
                    // On failure the half-read data is discarded before rethrowing, so callers
                    // never see a partial activation.
                    ResetState();
                    throw;
                }
                finally
                {
                    // Subscribers are notified on every path: success, the early Expired return
                    // and the rethrown failure. The lock is still held, so handlers that call back
                    // into this class on the same thread re-enter it.
                    OnStateChanged();
                }
            }
        }

        /// <summary>
        /// Сбрасывает все данные об активации в состояние по умолчанию.
        /// </summary>
        internal void ResetState()
        {
            lock (m_flagsLock)
            {
                m_state = ActivationState.NotActivated;
                m_daysLeft = -1;
                m_expireDate = DateTime.MinValue;
                m_contract = 0;
                m_usersLicense = 0;
                UsersCountOverflow = false;
                m_clientsSet.Clear();
            }
        }

        #endregion

        #region Activation Events
        /* Обработка события изменения статуса лицензии */
        private event EventHandler<EventArgs> LicenseStateChanged;

        /// <summary>
        /// Подписывает обработчик на изменение лицензии.
        /// </summary>
        internal void AddStateChanged(EventHandler<EventArgs> handler)
        {
            LicenseStateChanged += handler;
        }

        /// <summary>
        /// Отписывает обработчик от изменения лицензии.
        /// </summary>
        internal void RemoveStateChanged(EventHandler<EventArgs> handler)
        {
            LicenseStateChanged -= handler;
        }

        /// <summary>
        /// Отправляет событие об изменении лицензии.
        /// </summary>
        protected void OnStateChanged()
        {
            // The delegate is copied first, so a handler removed between the null check and the
            // call cannot cause a null invocation.
            EventHandler<EventArgs> handler = this.LicenseStateChanged;
            if (handler != null)
                handler(this, new EventArgs());
        }
        #endregion

        /// <summary>
        /// Записывает в заданный XML-элемент информацию об активации пользователя.
        /// </summary>
        /// <param name="targetElement">XML-элемент, куда записывать данные об активации.</param>
        internal void WriteXml([NotNull] XmlElement targetElement)
        {
            lock (m_flagsLock)
            {
                targetElement.SetAttribute(GetResourceString(0), GetStateDescription());
                targetElement.SetAttribute(GetResourceString(18), ((int)m_state).ToString());
                if (IsExpired())
                    targetElement.SetAttribute(GetResourceString(36), GetResourceString(74));
                targetElement.SetAttribute(GetResourceString(80), m_daysLeft.ToString());
                // MinValue marks that no expiry was computed, and then the attribute is omitted.
                if (m_expireDate > DateTime.MinValue)
                    targetElement.SetAttribute(GetResourceString(104), XMLUtils.DateTimeToXSD(m_expireDate));
                // The users attribute is written only for a positive limit, because 0 means
                // unlimited.
                if (m_usersLicense > 0)
                    targetElement.SetAttribute(GetResourceString(130), m_usersLicense.ToString());
            }
        }

        /// <summary>
        /// Представляет состояние активации в форме <c>String</c>.
        /// </summary>
        /// <returns>Возвращает сгенерированное описание состояния или null, если лицензия недействительна.</returns>
        public override string ToString()
        {
            // Not activated, rejected and zero-days-left states all give null instead of a text.
            if (IsExpired())
                return null;
            string stateStr;
            if (m_daysLeft > 0)
            {
                stateStr = string.Format(Resources.MsgActStateTmpl, GetStateDescription(),
                                         m_expireDate.ToString(@"dd\.MM\.yy"));
            }
            else
            {
                stateStr = string.Format(Resources.MsgActStateTmplInactive, GetStateDescription());
            }
            return stateStr;
        }

        /// <summary>
        /// Синхронный метод для проверки состояний.
        /// </summary>
        /// <returns>True, в случае если плагин активирован.</returns>
        internal bool IsActivated()
        {
            lock (m_flagsLock)
                return m_state == ActivationState.Activated;

        }

        /// <summary>
        /// Синхронный метод для проверки состояний.
        /// </summary>
        /// <returns>True, если плагин не активирован, лицензия отклонена или срок ее действия истек.</returns>
        internal bool IsExpired()
        {
            // Days left of -1 (the reset value) does not count as expired here. Only the state or
            // exactly 0 does.
            lock (m_flagsLock)
                return m_state == ActivationState.NotActivated
                       || m_state == ActivationState.Expired
                       || m_daysLeft == 0;
        }

        /// <summary>
        /// Синхронный метод для проверки состояний.
        /// </summary>
        /// <returns>True, в случае если лицензия отклонена.</returns>
        internal bool IsRejected()
        {
            // Rejection is represented by the Expired state that Activate sets for an invalid
            // contract.
            lock (m_flagsLock)
                return m_state == ActivationState.Expired;
        }

        /// <summary>
        /// Возвращает количество пользователей по лицензии.
        /// </summary>
        /// <returns></returns>
        internal int GetUsersCount()
        {
            lock (m_flagsLock)
                return m_usersLicense;
        }

        /// <summary>
        /// Возвращает номер контракта.
        /// </summary>
        internal int GetContractType()
        {
            // Read without the lock. The value is a single int written under the lock in Activate
            // and ResetState.
            return m_contract;
        }

        /// <summary>
        /// Синхронный метод для получения количества дней до окончания лицензии.
        /// </summary>
        /// <returns>Количество дней до окончания лицензии.</returns>
        internal int GetDaysLeft()
        {
            lock (m_flagsLock)
                return m_daysLeft;
        }

        /// <summary>
        /// Возвращает строку статуса лицензии.
        /// </summary>
        internal string GetStatusText()
        {
            string usersText = m_usersLicense > 0 ? GetResourceString(168) + m_usersLicense : "";
            switch (m_state)
            {
                case ActivationState.Activated:
                    return string.Format(GetResourceString(174), usersText);
                case ActivationState.Expired:
                    return string.Format(GetResourceString(194), usersText);
                case ActivationState.Trial:
                    return string.Format(GetResourceString(212), usersText);
                default:
                    // NotActivated has no status text and yields an empty string.
                    return "";
            }
        }

        /// <summary>
        /// Возвращает описание состояния лицензии.
        /// </summary>
        internal string GetStateDescription()
        {
            switch (m_state)
            {
                case ActivationState.Activated:
                    if (m_usersLicense > 0)
                    {
                        return string.Format(Resources.UsersCountFormat, m_usersLicense);
                    }
                    // An activated licence without a user limit uses the NotActivated resource
                    // text.
                    return Resources.NotActivatedText;
                case ActivationState.Trial:
                    if (m_usersLicense > 0)
                    {
                        // In trial the user limit is formatted through the days template.
                        return string.Format(Resources.DaysFormat, m_usersLicense);
                    }
                    return Resources.EmptyStateText;
                default:
                    return string.Empty;
            }
        }

        private static string GetResourceString(int id)
        {
            return (string)StringTables.ResourceStrings.ThClyatOSJ(id);
        }

        #region PrivateVariables
        private int m_daysLeft;
        private DateTime m_expireDate;
        private int m_contract;
        [NotNull] private readonly HashSet<Guid> m_clientsSet;
        private ActivationState m_state;

        [NotNull] private readonly ProxyFilterPlugin m_plugin;
        #endregion
    }
}
