namespace Sollenix.Ipc.Events
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Сообщение об успешном обновлении (на всех клиентах)
    /// </summary>
    [DataContract]
    public class ServiceUpdateSuccessMessage : ServiceToUIMessage
    {
        public ServiceUpdateSuccessMessage(string releaseNotesUrl, bool isWhatsNewWindowNeeded, bool isWfpDriverEnabled, string previousVersion, bool isRebootRequiredByInstaller)
        {
            this.ReleaseNotesUrl = releaseNotesUrl;
            this.IsWhatsNewWindowNeeded = isWhatsNewWindowNeeded;
            this.IsWfpDriverEnabled = isWfpDriverEnabled;
            this.IsRebootRequiredByInstaller = isRebootRequiredByInstaller;
            this.PreviousVersion = previousVersion;
        }

        /// <summary>
        /// Url страницы с Release Notes на которую нужно перейти после запуска обновленного приложения
        /// </summary>
        [DataMember]
        public string ReleaseNotesUrl { get; private set; }

        /// <summary>
        /// Нужно ли показывать окно "Что нового" после обновления
        /// </summary>
        [DataMember]
        public bool IsWhatsNewWindowNeeded { get; private set; }

        /// <summary>
        /// Была ли ранее включена WFP фильтрация (понадобится, чтобы иметь возможность включить ее при перезагрузке приложения после обновления)
        /// </summary>
        [DataMember]
        public bool IsWfpDriverEnabled { get; private set; }

        /// <summary>
        /// Была ли версия перезагружена во время обновления
        /// </summary>
        [DataMember]
        public bool IsRebootRequiredByInstaller { get; private set; }

		/// <summary>
		/// Версия приложения, до обновления
		/// </summary>
		[DataMember]
		public string PreviousVersion { get; private set; }
    }
}
