/*
 * Tracks the plugin's license state. UpdateLicenseMode resets everything to defaults, asks an
 * IActivate service for a contract id and activation attributes, and derives the mode, expiration
 * date, days left and user limit. It raises LicenseDataChanged whether or not that succeeds. The
 * status methods, StateToXml, ToString and the license names only read this state, while
 * CheckUserLicense admits distinct user GUIDs up to the limit. Every write happens under
 * m_SyncRoot, which SynchronizationObject exposes so callers can share the same lock.
 */
using System;
using System.Xml;
using System.Collections.Generic;

using Sollenix.Commons.Lang;
using Sollenix.TrafInsp.Plugin.Properties;
using TIPlugin;

namespace Sollenix.TrafInsp.Plugin
{
	internal enum ActivateMode { None, Trial, Demo, Full };

	internal class Activate
	{
		#region .Static.
		/// <summary>
		/// Activation attribute keys passed to IActivate.GetActAttribute.
		/// </summary>
		private const string ACT_SOLLENIX_EXPIRES = "2.5.4.1000.14";
		private const string ACT_SOLLENIX_USERS = "2.5.4.1000.15";
		private const string ACT_SOLLENIX_TRIAL = "2.5.4.1000.16";

		private const string XML_ATTRIBUTE_LICENSE_NAME = "LicName";
		private const string XML_ATTRIBUTE_LICENSE_MODE = "LicMode";
		private const string XML_ATTRIBUTE_BLOCK_BY_ACTIVATION = "BlockByActivation";
		private const string XML_ATTRIBUTE_DAY_EXPIRED = "DayExpired";
		private const string XML_ATTRIBUTE_ACTIVATE_DAY = "ActivateDay";
		private const string XML_ATTRIBUTE_USERS = "Users";

		/// <summary>
		/// Base date for the expiration day count returned by the service.
		/// </summary>
		private static readonly DateTime ACTIVATION_START_DATE = new DateTime(2000, 1, 1);
		# endregion

		private readonly ProxyFilterPlugin m_Plugin;
		private readonly Object m_SyncRoot = new Object();
		private ActivateMode m_ActivationMode = ActivateMode.None;
		/// <summary>
		/// -1 means no expiration was computed, and BlockByActivation treats that as not expired,
		/// unlike 0.
		/// </summary>
		private int m_DaysBeforeExpiration = -1;
		private DateTime m_ExpirationDate = DateTime.FromBinary(0);

		#region internals
		internal Activate(ProxyFilterPlugin plugin)
		{
			m_Plugin = plugin;
			InitializeDefault();
		}

		/// <summary>
		/// Also called from inside UpdateLicenseMode while the lock is already held, which works
		/// because Monitor locks are reentrant.
		/// </summary>
		internal void InitializeDefault()
		{
			lock (m_SyncRoot)
			{
				m_ActivationMode = ActivateMode.None;
				m_DaysBeforeExpiration = -1;
				m_ExpirationDate = DateTime.MinValue;
				m_ActivateUsersCount = 0;
				m_UsersCountOverflow = false;
				m_Contract = 0;
				m_UsersGuids.Clear();
			}
		}

		/// <summary>
		/// Возникает когда меняется лицензионные данные, к примеру получили данные от сервера
		/// </summary>
		internal event EventHandler<EventArgs> LicenseDataChanged;
		protected void OnLicenseDataChanged()
		{
			EventHandler<EventArgs> eh = LicenseDataChanged;
			if (eh != null)
				eh(this, new EventArgs());
		}

		internal void StateToXml(XmlElement xmlNode)
		{
			lock (m_SyncRoot)
			{
				xmlNode.SetAttribute(XML_ATTRIBUTE_LICENSE_NAME, LicenseName());
				xmlNode.SetAttribute(XML_ATTRIBUTE_LICENSE_MODE, ((int)m_ActivationMode).ToString());

				if (BlockByActivation())
					xmlNode.SetAttribute(XML_ATTRIBUTE_BLOCK_BY_ACTIVATION, "1");

				xmlNode.SetAttribute(XML_ATTRIBUTE_DAY_EXPIRED, m_DaysBeforeExpiration.ToString());

				// MinValue marks an expiration that was never set, so the date attribute is
				// omitted.
				if (m_ExpirationDate > DateTime.MinValue)
					xmlNode.SetAttribute(XML_ATTRIBUTE_ACTIVATE_DAY, XMLUtils.DateTimeToXSD(m_ExpirationDate));

				if (m_ActivateUsersCount > 0)
					xmlNode.SetAttribute(XML_ATTRIBUTE_USERS, m_ActivateUsersCount.ToString());
			}
		}

		public override string ToString()
		{
			// Returns null when activation blocks the plugin. The date appears only while at least
			// one day remains.
			return BlockByActivation() ? null :
					m_DaysBeforeExpiration > 0 ? String.Format(Resources.LogInfo_LicenseWithExpirationDate, LicenseName(), m_ExpirationDate.ToString("yyyy.MM.dd")) : String.Format(Resources.LogInfo_License, LicenseName());
		}

		public bool UsersCountOverflow { get { return m_UsersCountOverflow; } }

		internal bool CheckUserLicense(Guid userId)
		{
			// A limit of 0 means unlimited users. This check reads the count outside the lock.
			if (m_ActivateUsersCount == 0)
				return true;

			lock (m_SyncRoot)
			{
				// A user who is already counted is always admitted again, even after the limit has
				// been reached.
				if (m_UsersGuids.Contains(userId))
					return true;

				// With a limit of 2 and two known ids, a third new id is rejected and sets the
				// overflow flag, which only InitializeDefault clears.
				if (m_UsersGuids.Count >= m_ActivateUsersCount)
				{
					m_UsersCountOverflow = true;
					return false;
				}

				m_UsersGuids.Add(userId);
				return true;
			}
		}

		private bool m_UsersCountOverflow = false;
		private int m_ActivateUsersCount = 0;
		private int m_Contract = 0;
		private readonly HashSet<Guid> m_UsersGuids = new HashSet<Guid>();

		internal int ContractId { get { return m_Contract; } }
		internal int ActivateUsers { get { lock (m_SyncRoot) return m_ActivateUsersCount; } }

		internal string LicenseNameEng
		{
			get
			{
				// For example, Full mode with 5 users yields "Gold 5", and an unlimited license
				// yields "Gold".
				String license = m_ActivateUsersCount > 0 ? " " + m_ActivateUsersCount : "";
				switch (m_ActivationMode)
				{
					case ActivateMode.Trial: return String.Format("Trial{0}", license);
					case ActivateMode.Demo: return String.Format("Demo{0}", license);
					case ActivateMode.Full: return String.Format("Gold{0}", license);
					default: return "";
				}
			}
		}
		#endregion

		internal void UpdateLicenseMode(IActivate aService)
		{
			lock (m_SyncRoot)
			{
				try
				{
					InitializeDefault();
					m_Contract = aService.GetContract();

					// With no positive contract and no trial, the mode becomes Demo, which blocks
					// activation.
					if (m_Contract <= 0 && !aService.IsTrialMode())
					{
						m_ActivationMode = ActivateMode.Demo;
					}
					else
					{
						// A missing or non-numeric value becomes 0, meaning unlimited users or a
						// day count of 0.
						m_ActivateUsersCount = NumberUtils.ToInt(aService.GetActAttribute(ACT_SOLLENIX_USERS), 0);

						int dayExpired = NumberUtils.ToInt(aService.GetActAttribute(ACT_SOLLENIX_EXPIRES), 0);

						m_ExpirationDate = ACTIVATION_START_DATE.AddDays(dayExpired);
						// TimeSpan.Days truncates toward zero. With 1.5 days left this gives 2,
						// and half a day past expiry gives 1. Only a full day past gives a
						// negative value, which the next line clamps to 0, and 0 blocks.
						m_DaysBeforeExpiration = m_ExpirationDate.Subtract(DateTime.Now).Days + 1;
						m_DaysBeforeExpiration = (m_DaysBeforeExpiration < 0) ? 0 : m_DaysBeforeExpiration;
						// Any non-empty trial attribute marks the license as Trial.
						m_ActivationMode = string.IsNullOrEmpty(aService.GetActAttribute(ACT_SOLLENIX_TRIAL))
											   ? ActivateMode.Full
											   : ActivateMode.Trial;
					}
				}
				catch (Exception ex)
				{
					// Logs the error, falls back to the unlicensed defaults, and rethrows the
					// exception.
					m_Plugin.LogMessage(String.Format(Resources.LogError_UpdateLicenseStatus, StringUtils.FormatException(ex)), TIServicePlugin.EventType.eError);
					InitializeDefault();
					throw;
				}
				finally
				{
					// Runs on success and on failure, while the lock is still held, so handlers
					// run inside it.
					OnLicenseDataChanged();
				}
			}
		}

		#region Status
		internal bool BlockByActivation()
		{
			lock (m_SyncRoot)
			{
				// Blocks when no license is loaded, in Demo mode, or once the days left reach 0.
				return ((m_ActivationMode == ActivateMode.None) || (m_ActivationMode == ActivateMode.Demo)) || (m_DaysBeforeExpiration == 0);
			}
		}

		internal bool IsTrial()
		{
			lock (m_SyncRoot)
				return m_ActivationMode == ActivateMode.Trial;
		}

		internal bool IsDemo()
		{
			lock (m_SyncRoot)
				return m_ActivationMode == ActivateMode.Demo;
		}

		internal int DayExpired()
		{
			lock (m_SyncRoot)
				return m_DaysBeforeExpiration;
		}
		#endregion

		#region LicenseName
		internal string LicenseName()
		{
			// None and Demo both yield an empty name.
			switch (m_ActivationMode)
			{
				case ActivateMode.Trial:
					return m_ActivateUsersCount > 0 ? String.Format(Resources.LicenseName_TrialLimited, m_ActivateUsersCount) : Resources.LicenseName_Trial;
				case ActivateMode.Full:
					return m_ActivateUsersCount > 0 ? String.Format(Resources.LicenseName_ActiveLimited, m_ActivateUsersCount) : Resources.LicenseName_ActiveUnlim;
				default:
					return string.Empty;
			}
		}
		#endregion

		internal object SynchronizationObject
		{
			get { return m_SyncRoot; }
		}
	}
}
