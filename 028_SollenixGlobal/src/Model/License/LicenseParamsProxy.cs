/*
 * Abstract base for license parameters. Each setter stores the new value and then calls
 * OnPropertyUpdate, so a subclass can react to every change. InstallationDate is read-only and
 * falls back to the .NET Framework installation date when unset.
 */
using System;

namespace Sollenix.Global.Model.License
{
	public abstract class LicenseParamsProxy
	{
		private int expirationNotifyStage;

		private bool trialSeen;

		private DateTime? installationDate;

		protected abstract void OnPropertyUpdate();

		public bool TrialSeen
		{
			get
			{
				return trialSeen;
			}
			set
			{
				trialSeen = value;
				OnPropertyUpdate();
			}
		}

		public int ExpirationNotifyStage
		{
			get
			{
				return expirationNotifyStage;
			}
			set
			{
				expirationNotifyStage = value;
				OnPropertyUpdate();
			}
		}

		public DateTime InstallationDate
		{
			get
			{
                return installationDate == null
                    ? Sollenix.Utils.Environment.SystemInfo.GetNetFrameworkInstallationDate()
                    : installationDate.GetValueOrDefault();
			}
		}

		protected LicenseParamsProxy()
		{
		}
	}
}
