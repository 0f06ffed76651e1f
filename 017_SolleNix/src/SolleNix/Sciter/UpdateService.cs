/*
 * Handles the UI's update requests: checking for and starting an application update, and updating
 * filters, extensions or the browsing security database. Entity updates are chosen through a map
 * from entity type to a static update function, and each function runs inside ExecuteEntityUpdate,
 * which turns exceptions into a ServiceError result. All collaborators are static fields that
 * ResolveServices fills from the IoC container on every construction. Every instance therefore
 * shares them, and a later construction replaces them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Sollenix.Commons.Mapping;
using Sollenix.Global.Model.Userscripts;
using Sollenix.Service.Models.Model.Update;
using Sollenix.UI;
using Sollenix.UI.Model;
using Sollenix.UI.SciterMapping;
using Sollenix.UI.SciterMapping.SciterModelMappingServices;
using Sollenix.UI.Service;
using SolleNix.Sciter.Types;
using SolleNix.Updater;
using SolleNix.Utils.Base.Logging;
using Exception = System.Exception;

namespace SolleNix.Sciter
{
	public class UpdateService : IUpdateService
	{
		public UpdateService()
		{
			ResolveServices();
		}

		public ApplicationUpdateResult CheckForApplicationUpdates(EmptyValue obj)
		{
			ApplicationUpdateResult result;
			try
			{
				// PolicyError and ServiceError are checked before ResultItem, so a status error
				// wins even when an item is present. Any other status with a null item is logged
				// and reported as ServiceError, and only a non-null item reaches the mapper.
				UpdateResult<UpdateInfo> updateResult = m_ClientUpdateServiceLocal.GetUpdateWithStatus();
				Sollenix.Service.Models.EntityUpdateStatus updateStatus = updateResult.EntityUpdateStatus;
				if (updateStatus == Sollenix.Service.Models.EntityUpdateStatus.PolicyError)
				{
					result = CreateFailedApplicationUpdateResult(ApplicationUpdateStatus.PolicyError);
				}
				else
				{
					if (updateStatus == Sollenix.Service.Models.EntityUpdateStatus.ServiceError)
					{
						result = CreateFailedApplicationUpdateResult(ApplicationUpdateStatus.ServiceError);
					}
					else
					{
						if (updateResult.ResultItem == null)
						{
							Logger.Warn(Strings.UpdateService_CheckForApplicationUpdates_IAppUpdateServiceDotGetUpdateReturnedNUL);
							result = CreateFailedApplicationUpdateResult(ApplicationUpdateStatus.ServiceError);
						}
						else
						{
							result = m_UpdateInfoToApplicationUpdateResultMapper.Map(updateResult.ResultItem);
						}
					}
				}
			}
			catch (Exception exception)
			{
				// Exceptions from the update service or the mapper are logged quietly and reported
				// as ServiceError, so this call returns a failed result instead of throwing.
				Logger.QuietWarn(exception, Strings.UpdateService_CheckForApplicationUpdates_FailedToDoCloneUpdatePlease);
				result = CreateFailedApplicationUpdateResult(ApplicationUpdateStatus.ServiceError);
			}
			return result;
		}

		public EntitiesUpdateResult CheckForEntityUpdates(EntityUpdateRequest obj)
		{
			EntityType entityType = obj.Type;
			Func<EntitiesUpdateResult> updateFunction;
			// Types without an entry, such as EntityType.Unknown, fall back to UpdateDummy. It
			// reports NotSupported with type Unknown whatever type was requested.
			if (!m_EntityUpdateFunctionMap.TryGetValue(entityType, out updateFunction))
			{
				Logger.Warn(Strings.UpdateService_CheckForEntityUpdates_UnknownEntityType, entityType);
				updateFunction = UpdateDummy;
			}
			return updateFunction();
		}

		public EmptyValue UpdateApplication(ApplicationUpdateResult obj)
		{
			// obj is not read; the update started is whatever AvailableUpdate the local update
			// service holds at this moment. A failure to start is only logged, and the UI receives
			// EmptyValue either way.
			try
			{
				((IClientUpdateService)m_ClientUpdateServiceLocal).StartUpdate(m_ClientUpdateServiceLocal.AvailableUpdate);
			}
			catch (Exception exception)
			{
				Logger.QuietWarn(exception, Strings.UpdateService_UpdateApplication_FailedToStartUpdate);
			}
			return EmptyValue.Instance;
		}

		/// <summary>
		/// Failed results carry an empty AvailableVersion together with the given status.
		/// </summary>
		private static ApplicationUpdateResult CreateFailedApplicationUpdateResult(ApplicationUpdateStatus updateStatus)
		{
			return new ApplicationUpdateResult
			{
				AvailableVersion = string.Empty,
				UpdateStatus = updateStatus
			};
		}

		/// <summary>
		/// This is an instance field built from static method groups, and its initializer runs
		/// before the constructor body. That order is harmless because the delegates read the
		/// static services only when invoked, by which time ResolveServices has run.
		/// </summary>
		private readonly Dictionary<EntityType, Func<EntitiesUpdateResult>> m_EntityUpdateFunctionMap = new Dictionary<EntityType, Func<EntitiesUpdateResult>>
		{
			{
				EntityType.Filter,
				UpdateFilters
			},
			{
				EntityType.Extension,
				UpdateExtensions
			},
			{
				EntityType.BrowsingSecurityDatabase,
				UpdateBrowsingSecurityDatabase
			}
		};

		/// <summary>
		/// It is static, but every constructor calls it, so all static collaborators are
		/// re-resolved and overwritten each time an UpdateService is created.
		/// </summary>
		private static void ResolveServices()
		{
			m_ClientUpdateServiceLocal = ClientServiceLocator.IoC.Resolve<IClientUpdateServiceLocal>();
			m_ClientFilterSubscriptionService = ClientServiceLocator.IoC.Resolve<IClientFilterSubscriptionService>();
			m_ClientExtensionsService = ClientServiceLocator.IoC.Resolve<IClientExtensionService>();
			m_ClientSettingsService = ClientServiceLocator.IoC.Resolve<IClientSettingsService>();
			m_UpdateInfoToApplicationUpdateResultMapper = ClientServiceLocator.IoC.Resolve<IMapper<UpdateInfo, ApplicationUpdateResult>>();
			m_FiltersUpdateResultsToEntitiesUpdateResultMapper = ClientServiceLocator.IoC.Resolve<IMapper<List<UpdateResult<FilterSubscriptionUI>>, EntitiesUpdateResult>>();
			m_ExtensionsUpdateResultsToEntitiesUpdateResultMapper = ClientServiceLocator.IoC.Resolve<IMapper<List<UpdateResult<UserscriptInfo>>, EntitiesUpdateResult>>();
			m_ExtensionsSettingsStorage = ClientServiceLocator.IoC.Resolve<IMappingService<ExtensionsSettings>>();
		}

		/// <summary>
		/// Reports NotSupported with type Unknown, so the UI cannot tell which requested type was
		/// rejected.
		/// </summary>
		private static EntitiesUpdateResult UpdateDummy()
		{
			return new EntitiesUpdateResult
			{
				Type = EntityType.Unknown,
				UpdateStatus = EntityUpdateStatus.NotSupported
			};
		}

		/// <summary>
		/// Runs one entity update. An exception from updateAction is logged quietly with the entity
		/// type and replaced by a ServiceError result for that type.
		/// </summary>
		private static EntitiesUpdateResult ExecuteEntityUpdate(EntityType entityType, Func<EntitiesUpdateResult> updateAction)
		{
			EntitiesUpdateResult result;
			try
			{
				result = updateAction();
			}
			catch (Exception exception)
			{
				Logger.QuietWarn(exception, Strings.UpdateService_UpdateFilter_FailedToUpdateEntitiesInEntitiType, entityType);
				result = CreateFailedEntitiesUpdateResult(entityType);
			}
			return result;
		}

		private static EntitiesUpdateResult UpdateFilters()
		{
			return ExecuteEntityUpdate(EntityType.Filter, delegate
			{
				// CheckForUpdates runs on a thread-pool task so the wait can be bounded. If it is
				// not done within FILTER_UPDATE_TIMEOUT_MS, a ServiceError result is returned and
				// the task keeps running in the background. If the task faulted, Wait throws an
				// AggregateException, which ExecuteEntityUpdate turns into a ServiceError.
				Task<List<UpdateResult<FilterSubscriptionUI>>> updateTask = Task.Run(() => m_ClientFilterSubscriptionService.CheckForUpdates());
				if (!updateTask.Wait(FILTER_UPDATE_TIMEOUT_MS))
				{
					Logger.Warn(Strings.UpdateService_UpdateFilters_FiltersUpdateTimedOut, FILTER_UPDATE_TIMEOUT_MS);
					return CreateFailedEntitiesUpdateResult(EntityType.Filter);
				}
				List<UpdateResult<FilterSubscriptionUI>> filtersUpdateResults = updateTask.Result;
				return m_FiltersUpdateResultsToEntitiesUpdateResultMapper.Map(filtersUpdateResults);
			});
		}

		private static EntitiesUpdateResult CreateFailedEntitiesUpdateResult(EntityType entityType)
		{
			return new EntitiesUpdateResult
			{
				Type = entityType,
				UpdateStatus = EntityUpdateStatus.ServiceError
			};
		}

		private static EntitiesUpdateResult UpdateExtensions()
		{
			// Reading the settings happens outside ExecuteEntityUpdate, so an exception here
			// reaches the caller of CheckForEntityUpdates. When extensions are disabled, no update
			// is attempted and Disabled is returned.
			ExtensionsSettings extensionsSettings = m_ExtensionsSettingsStorage.GetValue();
			if (!extensionsSettings.Enabled)
			{
				Logger.Verbose(Strings.UpdateService_UpdateExtensions_ExtensionsAreDisabled);
				return new EntitiesUpdateResult
				{
					Type = EntityType.Extension,
					UpdateStatus = EntityUpdateStatus.Disabled
				};
			}
			EntitiesUpdateResult extensionsUpdateResult = ExecuteEntityUpdate(EntityType.Extension, delegate
			{
				List<UpdateResult<UserscriptInfo>> updateResults = m_ClientExtensionsService.UpdateExtensions();
				// A null list gets a ServiceError result, and every configured extension is listed
				// in it with that status.
				if (updateResults == null)
				{
					Logger.Warn(Strings.UpdateService_UpdateExtensions_UpdateExtensionsReturnedNull);
					EntitiesUpdateResult failedResult = CreateFailedEntitiesUpdateResult(EntityType.Extension);
					SetFailedExtensionsUpdateResult(failedResult, extensionsSettings);
					return failedResult;
				}
				return m_ExtensionsUpdateResultsToEntitiesUpdateResultMapper.Map(updateResults);
			});
			// Only a mapped result with status Error gets the per-extension list. A ServiceError
			// produced by an exception inside ExecuteEntityUpdate is returned without it.
			if (extensionsUpdateResult.UpdateStatus == EntityUpdateStatus.Error)
			{
				SetFailedExtensionsUpdateResult(extensionsUpdateResult, extensionsSettings);
			}
			return extensionsUpdateResult;
		}

		/// <summary>
		/// Appends one entry per configured extension, using its stored name and version with the
		/// overall status, and keeps any entries already in Result. For example, two configured
		/// extensions under status Error add two entries marked Error.
		/// </summary>
		private static void SetFailedExtensionsUpdateResult(EntitiesUpdateResult extensionsUpdateResult, ExtensionsSettings extensionsSettings)
		{
			foreach (ExtensionMeta extensionMeta in extensionsSettings.Extensions.Extensions_)
			{
				EntityUpdateResult item = new EntityUpdateResult
				{
					Name = extensionMeta.Name,
					Version = extensionMeta.Version,
					UpdateStatus = extensionsUpdateResult.UpdateStatus
				};
				extensionsUpdateResult.Result.Add(item);
			}
		}

		private static EntitiesUpdateResult UpdateBrowsingSecurityDatabase()
		{
			// The crlite update runs first and the safebrowsing update second, and each status is
			// logged. Only the safebrowsing status is converted into the returned result, so a
			// crlite failure appears only in the log. If crlite throws, safebrowsing is not
			// attempted.
			return ExecuteEntityUpdate(EntityType.BrowsingSecurityDatabase, delegate
			{
				Sollenix.Global.Model.Protobuf.EntityUpdateStatus crliteUpdateStatus = m_ClientSettingsService.PerformCrliteUpdate();
				Logger.Verbose(Strings.UpdateService_UpdateBrowsingSecurityDatabase_CrliteUpdateStatus, crliteUpdateStatus);
				Sollenix.Global.Model.Protobuf.EntityUpdateStatus safebrowsingUpdateStatus = m_ClientSettingsService.PerformSafebrowsingUpdate();
				Logger.Verbose(Strings.UpdateService_UpdateBrowsingSecurityDatabase_SafebrowsingUpdateStatus, safebrowsingUpdateStatus);
				return new EntitiesUpdateResult
				{
					Type = EntityType.BrowsingSecurityDatabase,
					UpdateStatus = Sollenix.UI.Sciter.SciterConversionHelper.ConvertEnum<Sollenix.Global.Model.Protobuf.EntityUpdateStatus, EntityUpdateStatus>(safebrowsingUpdateStatus)
				};
			});
		}

		private static IClientUpdateServiceLocal m_ClientUpdateServiceLocal;

		private static IClientFilterSubscriptionService m_ClientFilterSubscriptionService;

		private static IClientExtensionService m_ClientExtensionsService;

		private static IClientSettingsService m_ClientSettingsService;

		private static IMapper<UpdateInfo, ApplicationUpdateResult> m_UpdateInfoToApplicationUpdateResultMapper;

		private static IMapper<List<UpdateResult<FilterSubscriptionUI>>, EntitiesUpdateResult> m_FiltersUpdateResultsToEntitiesUpdateResultMapper;

		private static IMapper<List<UpdateResult<UserscriptInfo>>, EntitiesUpdateResult> m_ExtensionsUpdateResultsToEntitiesUpdateResultMapper;

		private static IMappingService<ExtensionsSettings> m_ExtensionsSettingsStorage;

		/// <summary>
		/// 180000 ms is three minutes, the longest UpdateFilters waits for the filter check.
		/// </summary>
		private const int FILTER_UPDATE_TIMEOUT_MS = 180000;
	}
}
