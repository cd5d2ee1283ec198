/*
 * Builds and saves inventory assets and applies batch changes to them. BuildAsset creates an asset
 * of a given type and can fill it from localized metadata default values. The audit-count methods
 * tell saved assets from unsaved ones by whether Id is 0. PersistAsset saves the asset and its
 * first audit around department and location write checks. The three batch methods share one flow:
 * lock the requested assets, update only those that were locked, then release those locks in a
 * finally block. The cached asset-type properties read through a cache instance on every access,
 * using the component credentials.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BrariVan.Business.Administration;
using BrariVan.Business.Cache;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.Configuration;
using BrariVan.Core.Credential;
using BrariVan.Core.DAO.Administration;
using BrariVan.Core.DAO.Inventory;
using BrariVan.Core.DataAccess;
using BrariVan.Core.Localization;
using BrariVan.Core.Licensing;
using BrariVan.Core.Security;
using BrariVan.Core.Search;
using BrariVan.Core.FileStorage;
using BrariVan.Core.SystemLog;
using BrariVan.Framework.Component;
using BrariVan.Framework.ErrorHandling;
using BrariVan.Utility.Common;
using BrariVan.Utility.Common.Logging;
using BrariVan.Business.Inventory;

namespace BrariVan.Business.Inventory.InventoryImpl
{
	internal sealed partial class InventoryImpl : Inventory, IServiceImpl, IFrameworkComponent
	{
		private const string DBSessionParamName = "dbSession";
		private const string AssetTypeParamName = "assetType";
		private const string YesString = "Y";
		private const string NoString = "N";

		// Search
		private const string ProductSearchName = "Product";
		private const string ProductTable = "PRODUCT";
		private const string AssetSortProperty = "Identifier";
		private const string AuditSortProperty = "AuditDate";

		// Electronic Signature
		private const int ComputerAssetTypeId = 2;

		// metadata types
		private const int IdentifierMetadataId = 3;
		private const int UserMetadataId = 6;
		private const int LocationMetadataId = 4;
		private const int DepartmentMetadataId = 1;
		private const int DepartmentNumberMetadataId = 2;
		/// <summary>
		/// Text1 through Text6 fill user-defined AssetProperty slots 0 through 5 in BuildAsset, in
		/// that order.
		/// </summary>
		private const int Text1MetadataId = 55;
		private const int Text2MetadataId = 84;
		private const int Text3MetadataId = 85;
		private const int Text4MetadataId = 86;
		private const int Text5MetadataId = 87;
		private const int Text6MetadataId = 88;
		private const int DescriptionMetadataId = 11;
		private const int ModemNumberMetadataId = 4767;
		private const int ModemExtensionMetadataId = 4768;
		private const int NetworkMetadataId = 4769;

		// allowed copy asset range
		private const int AssetCopyRangeMin = 1;
		private const int AssetCopyRangeMax = 1000;

		private NHibernateConfiguration _nhibernateConfiguration;
		internal NHibernateConfiguration NHibernateConfigurationInfo
		{
			get
			{
				// Loaded on first read and reused after that; if the configuration manager returns
				// null, the next read tries again.
				if (_nhibernateConfiguration == null)
					_nhibernateConfiguration = DataAccess.ConfigurationManager.NHibernate;
				return _nhibernateConfiguration;
			}
		}

		private bool _isInitialized;
		private InstanceCreationStrategyType _creationStrategyType;

		private const string InventorySearchName = "Inventory";
		private const string AssetTable = "WORKSTAT";
		private const string UserTable = "TIUSER";
		private const string ItemTable = "ITEM";
		private const string ProductNameField = "_name";
		private const string IPAddressPropertyName = "IPAddress";
		private const string MACAddressPropertyName = "MACAddress";
		private const string EitherAddressPropertyName = "Address";
		private const int UnassignedAssetId = 999999;

		private AbstractInventoryObserver _observer;
		private SecurityCredentials _generatedComponentCredentials;

		private AssetTypeCollection CachedAssetTypes
		{
			get
			{
				// Each read opens and disposes its own cache instance, so nothing is held between
				// calls; the cast throws if the cache returns a different collection type.
				using (BrariVan.Business.Cache.Cache cache = CacheFactory.GetInstance(null))
				{
					return (AssetTypeCollection)cache.GetEntities(CachedEntityType.AssetTypeEntityType, this.GetComponentCredentials());
				}
			}
		}

		private AssetTypeInfoCollection CachedAssetTypeInfos
		{
			get
			{
				using (BrariVan.Business.Cache.Cache cache = CacheFactory.GetInstance(null))
				{
					return (AssetTypeInfoCollection)cache.GetEntities(CachedEntityType.AssetTypeInfoEntityType, this.GetComponentCredentials());
				}
			}
		}

		/// <inheritdoc />
		public override Asset BuildAsset(DBSession session, AssetTypeInfo assetTypeInfo)
		{
			// With useMetadataDefaultValues false, the asset gets only its type and the empty
			// audit.
			return BuildAsset(session, assetTypeInfo, false);
		}

		/// <inheritdoc />
		public override Asset BuildAsset(DBSession session, AssetTypeInfo assetTypeInfo, bool useMetadataDefaultValues)
		{
			ValueUtility.AssertNotNullObject("session", session);
			ValueUtility.AssertNotNullObject("assetTypeInfo", assetTypeInfo);
			// The AddAsset permission is checked before any object is built, so a denied caller
			// never gets an asset.
			UserSecurity.AssertSecurableOperation(this.GetClientCredentialsFromContext(), InventorySecurableOperations.AddAsset);

			Asset asset = new Asset();
			asset.Type = assetTypeInfo;
			// Audits added here are what GetAuditCount counts while the asset's Id is still 0, and
			// PersistAsset later saves Audits[0].
			CreateEmptyAudit(session, asset);

			if (useMetadataDefaultValues)
			{
				ILocalizer localizer = Localization.GetDefaultLocalizer();
				LocalizedMetadata localizedMetadata = null;
				// The same localizedMetadata out variable is reused by every lookup below; it is
				// read only inside the branch whose HasDefaultValue returned true.
				if (localizer.HasDefaultValue(IdentifierMetadataId, out localizedMetadata))
				{
					asset.Identifier = localizedMetadata.Metadata.DefaultValue;
				}

				if (localizer.HasDefaultValue(UserMetadataId, out localizedMetadata))
				{
					try
					{
						// If no user has the default full name, ObjectNotFoundException is
						// swallowed and User stays unassigned; any other exception propagates.
						User user = Core.DAO.Administration.UserDAO.Instance().GetByFullName(session, localizedMetadata.Metadata.DefaultValue);
						asset.User = user;
					}
					catch (Core.DataAccess.ObjectNotFoundException)
					{
						// No standard user with the specified name exists.  No user will be assigned
						// to the asset then.
					}
				}

				if (localizer.HasDefaultValue(LocationMetadataId, out localizedMetadata))
				{
					// If several locations share the default name, the first one returned is used;
					// if none match, Location is left unset.
					LocationCollection locations = LocationDAO.Instance().FindByName(session, localizedMetadata.Metadata.DefaultValue);
					if (locations.Count > 0)
					{
						asset.Location = new LocationInfo(locations[0].Name);
					}
				}

				if (localizer.HasDefaultValue(DepartmentMetadataId, out localizedMetadata))
				{
					// Find Departments that match the name
					DepartmentCollection departments = DepartmentDAO.Instance().GetDepartmentsByName(session, localizedMetadata.Metadata.DefaultValue);
					if (departments.Count > 0)
					{
						// There should only be one result out of this lookup
						// since the Name is supposed to be unique
						Department department = departments[0];

						// Set the Department to the AE
						asset.Department = new DepartmentInfo(department.Name);

						// Check if the department has a number as well
						if (department.Number != null)
						{
							// The department number here comes only from the matched department,
							// and it is set only when that department has one.
							asset.DepartmentNumber = new DepartmentNumberInfo(department.Number);
						}
					}
				}

				// The department default must run first. If it already set a number, the
				// department-number default is skipped. For example, a default department "Sales"
				// with number "100" wins over any default number. Only when no number came from a
				// department does this branch apply its own default.
				if (asset.DepartmentNumber == null && localizer.HasDefaultValue(DepartmentNumberMetadataId, out localizedMetadata))
				{
					DepartmentNumberCollection numbers = DepartmentNumberDAO.Instance().FindByNumber(session, localizedMetadata.Metadata.DefaultValue);
					if (numbers.Count > 0)
					{
						DepartmentNumber number = numbers[0];

						// The first number record found is used, even if FindByNumber returned
						// several.
						asset.DepartmentNumber = new DepartmentNumberInfo(number.Number);

						// A department is looked up from the number only if the department default
						// left it empty; the first department carrying that number is assigned.
						if (asset.Department == null)
						{
							// Find all departments that correspond to this number, using
							// the first one that comes up in the list as the department
							// to assign to the asset.
							DepartmentCollection departments = DepartmentDAO.Instance().GetDepartmentsByNumber(session, asset.DepartmentNumber.Number);
							if (departments.Count > 0)
							{
								Department department = departments[0];

								asset.Department = new DepartmentInfo(department.Name);
							}
						}
					}
				}

				if (localizer.HasDefaultValue(Text1MetadataId, out localizedMetadata))
				{
					// This indexing needs at least six AssetProperty entries on a new Asset; with
					// fewer entries, any Text default beyond the last one fails.
					asset.UserDefinedFields[UserDefinedFieldType.AssetProperty][0].Value = localizedMetadata.Metadata.DefaultValue;
				}

				if (localizer.HasDefaultValue(Text2MetadataId, out localizedMetadata))
				{
					asset.UserDefinedFields[UserDefinedFieldType.AssetProperty][1].Value = localizedMetadata.Metadata.DefaultValue;
				}

				if (localizer.HasDefaultValue(Text3MetadataId, out localizedMetadata))
				{
					asset.UserDefinedFields[UserDefinedFieldType.AssetProperty][2].Value = localizedMetadata.Metadata.DefaultValue;
				}

				if (localizer.HasDefaultValue(Text4MetadataId, out localizedMetadata))
				{
					asset.UserDefinedFields[UserDefinedFieldType.AssetProperty][3].Value = localizedMetadata.Metadata.DefaultValue;
				}

				if (localizer.HasDefaultValue(Text5MetadataId, out localizedMetadata))
				{
					asset.UserDefinedFields[UserDefinedFieldType.AssetProperty][4].Value = localizedMetadata.Metadata.DefaultValue;
				}

				if (localizer.HasDefaultValue(Text6MetadataId, out localizedMetadata))
				{
					asset.UserDefinedFields[UserDefinedFieldType.AssetProperty][5].Value = localizedMetadata.Metadata.DefaultValue;
				}

				if (localizer.HasDefaultValue(DescriptionMetadataId, out localizedMetadata))
				{
					asset.Description = localizedMetadata.Metadata.DefaultValue;
				}

				if (localizer.HasDefaultValue(ModemNumberMetadataId, out localizedMetadata))
				{
					asset.ModemNumber = localizedMetadata.Metadata.DefaultValue;
				}

				if (localizer.HasDefaultValue(ModemExtensionMetadataId, out localizedMetadata))
				{
					asset.ModemExtension = localizedMetadata.Metadata.DefaultValue;
				}

				if (localizer.HasDefaultValue(NetworkMetadataId, out localizedMetadata))
				{
					// Like locations, the first network with the default name is used, and none
					// found leaves Network unset.
					NetworkCollection networks = NetworkDAO.Instance().FindByName(session, localizedMetadata.Metadata.DefaultValue);
					if (networks.Count > 0)
					{
						asset.Network = new NetworkInfo(networks[0].Name);
					}
				}

				//Date/Time metadata is not defaultable based on the current implementation (This could change though).
			}

			return asset;
		}

		/// <inheritdoc />
		public override int GetAuditCount(DBSession session, Asset asset)
		{
			ValueUtility.AssertNotNullObject("session", session);
			ValueUtility.AssertNotNullObject("asset", asset);

			int totalAuditCount = 0;

			// first check if the asset has Id which means it is persisted
			if (asset.Id == 0)
			{
				// If asset is being Created
				totalAuditCount = asset.Audits.Count;
			}
			else
			{
				totalAuditCount = AuditDAO.Instance().GetAuditCount(session, asset.Id);
			}

			return totalAuditCount;
		}

		/// <summary>
		/// Unlike GetAuditCount, an unsaved asset always reports 0 here, even if audits are held in
		/// memory; only stored licensed audits are counted.
		/// </summary>
		public override int GetLicensedAuditCount(DBSession session, Asset asset)
		{
			ValueUtility.AssertNotNullObject("session", session);
			ValueUtility.AssertNotNullObject("asset", asset);

			int totalAuditCount = 0;

			// first check if the asset has Id which means it is persisted
			if (asset.Id != 0)
			{
				totalAuditCount = AuditDAO.Instance().GetLicensedAuditCount(session, asset.Id);
			}

			return totalAuditCount;
		}

		/// <inheritdoc />
		[ComponentMethodType("visible")]
		public override bool CanChangeSystemAssetType(DBSession session, Asset asset)
		{
			ValueUtility.AssertNotNullObject("session", session);
			ValueUtility.AssertNotNullObject("asset", asset);

			bool returnValue = true;

			// Only licensed audits block a type change. An asset that has never been saved can
			// always change, because its licensed count is 0.
			int totalAuditCount = GetLicensedAuditCount(session, asset);
			if (totalAuditCount > 0)
				returnValue = false;

			return returnValue;
		}

		/// <inheritdoc />
		public override void PersistAsset(DBSession session, Asset asset)
		{
			ValueUtility.AssertNotNullObject("session", session);
			// The assertion message reports the parameter as "lockedAsset".
			ValueUtility.AssertNotNullObject("lockedAsset", asset);

			DepartmentInfo unauthorizedDepartment;
			LocationInfo unauthorizedLocation;
			// The asset's current department and location are checked for write permission first.
			// Any denied value is taken off the asset for the first save and the audit save, then
			// put back afterwards.
			bool persistAllValues = TryAuthorizeDepartmentAndLocation(
				session.Credentials,
				asset.Department,
				asset.Location,
				out unauthorizedDepartment,
				out unauthorizedLocation);

			if (persistAllValues == false)
			{
				// clear the values we do not have perms to unset/modify.
				if (unauthorizedDepartment != null)
				{
					asset.Department = null;
				}

				if (unauthorizedLocation != null)
				{
					asset.Location = null;
				}
			}

			// This first save sets asset.Id, which the audit and property-value saves below rely
			// on.
			AssetDAO.Instance().Persist(session, asset);

			if (asset.Audits.Count > 0)
			{
				// Only the first audit is saved, even when Audits holds more than one.
				Audit audit = asset.Audits[0];
				AuditDAO.Instance().Persist(session, audit);

				// update property values referenced by this audit
				if (((audit.PropertyValues != null) && (audit.PropertyValues.Count > 0) && (audit.PropertyValues[0].Id == 0)))
				{
					foreach (PropertyValue propertyValue in audit.PropertyValues)
					{
						propertyValue.AuditId = audit.Id;
						PropertyValueDAO.Instance().Persist(session, propertyValue);
					}
				}
			}

			// The denied values are put back on the in-memory asset, so the caller still sees what
			// it passed in, and the asset is saved a second time with them.
			if (persistAllValues == false)
			{
				// re-set the values we didn't have perms to set to be re-set.
				if (unauthorizedDepartment != null)
				{
					asset.Department = unauthorizedDepartment;
				}

				if (unauthorizedLocation != null)
				{
					asset.Location = unauthorizedLocation;
				}

				// re-persist these extra changes.
				AssetDAO.Instance().Persist(session, asset);
			}
		}

		/// <summary>
		/// Returns true only when both fields are writable. A null department or location is
		/// checked under an empty name. A denied field's original value is returned through its out
		/// parameter, which can be null when the value itself was null.
		/// </summary>
		private bool TryAuthorizeDepartmentAndLocation(
			SecurityCredentials credentials,
			DepartmentInfo department,
			LocationInfo location,
			out DepartmentInfo unauthorizedDepartment,
			out LocationInfo unauthorizedLocation)
		{
			unauthorizedDepartment = null;
			unauthorizedLocation = null;

			// Check to see if the user has a permission (restriction really) on the inventory field based
			// on its value.  
			bool isWritableDepartment = UserSecurity.IsAuthorized(
				credentials,
				new SecurableData(SecureDataField.AssetDepartment, (department != null) ? department.Name : ""),
				SecurableDataPermission.Write);

			bool isWritableLocation = UserSecurity.IsAuthorized(
				credentials,
				new SecurableData(SecureDataField.AssetLocation, (location != null) ? location.Name : ""),
				SecurableDataPermission.Write);

			if (isWritableDepartment == false)
			{
				unauthorizedDepartment = department;
			}

			if (isWritableLocation == false)
			{
				unauthorizedLocation = location;
			}

			return isWritableDepartment && isWritableLocation;
		}
		
		/// <inheritdoc />
		public override void ChangeAssetLocationInBatch(DBSession session, IdCollection assetIds, LocationInfo newLocationInfo, bool acquireLockFirst, out IdCollection failedToLockIds)
		{
			#region First make sure the assets are not locked
			// The new collection is replaced by BatchLock's out parameter. failedToLockIds is set
			// before any return, so the caller always learns which assets could not be locked.
			IdCollection failedIds = new IdCollection();
			IdCollection idsToUpdate = new IdCollection();
			AssetDAO.Instance().BatchLock(session, assetIds, out failedIds);
			failedToLockIds = failedIds;

			if (failedIds.Count == 0)
			{
				idsToUpdate.AddRange(assetIds);
			}
			else
			{
				// Only the ids that were locked go on. With acquireLockFirst, any lock failure
				// makes the batch all-or-nothing. For example, for ids {1,2,3} where 2 fails to
				// lock, ids 1 and 3 are unlocked and nothing changes. Without acquireLockFirst,
				// ids 1 and 3 are updated.
				idsToUpdate.AddRange(assetIds.Where(id => !failedIds.Contains(id)));
				if (acquireLockFirst)
				{
					IdCollection failedUnlockIds = new IdCollection();
					AssetDAO.Instance().BatchUnlock(session, idsToUpdate, ref failedUnlockIds);
					if (failedUnlockIds.Count > 0)
					{
						throw new InventoryException(DataAccessErrorCode.MultipleEntityUnlockError, failedUnlockIds);
					}
					return;
				}
			}
			#endregion

			// If every lock failed, nothing is locked and there is nothing to update or release.
			if (idsToUpdate.Count == 0)
				return;

			// The new location name and the locked ids are placed into the location-update SQL
			// template through the dialect helper.
			string sql = DatabaseDialectHelper.BuildSqlString(ChangeAssetLocationInBatchSQL, newLocationInfo.Name, idsToUpdate);
			using (DataAccess daObject = DataAccessFactory.GetInstance())
			{
				// The update error is kept so the finally block can chain it into the unlock
				// error. An exception thrown from finally replaces the InventoryException thrown
				// in catch.
				Exception caughtEx = null;
				try
				{
					int rowsModified = daObject.BatchUpdate(session, sql, typeof(Asset));
					Log.Debug("{0} row(s) modified during Batch Location Update".FormatEx(rowsModified));
				}
				catch (Exception e)
				{
					BrariVan.Utility.Common.Logging.Log.Error(e);
					caughtEx = e;
					throw new InventoryException(e, InventoryErrorCode.BatchUpdateAssetError, "Location", newLocationInfo.Name);
				}
				finally
				{
					// Runs on success and on failure, so every asset locked above is released; any
					// id that fails to unlock raises MultipleEntityUnlockError.
					IdCollection tmpFailedUnlockIds = new IdCollection();
					AssetDAO.Instance().BatchUnlock(session, idsToUpdate, ref tmpFailedUnlockIds);
					if (tmpFailedUnlockIds.Count > 0)
					{
						if (caughtEx != null)
							throw new InventoryException(
								caughtEx,
								DataAccessErrorCode.MultipleEntityUnlockError,
								tmpFailedUnlockIds);
						else
							throw new InventoryException(DataAccessErrorCode.MultipleEntityUnlockError, tmpFailedUnlockIds);
					}
				}
			}
		}

		/// <inheritdoc />
		public override void ChangeAssetScheduledAuditEligibleInBatch(DBSession session, IdCollection assetIds, bool newScheduledAuditEligibleState, bool acquireLockFirst, out IdCollection failedToLockIds)
		{
			#region First make sure the assets are not locked
			// Same lock, filter and early-return flow as ChangeAssetLocationInBatch, with the same
			// failedToLockIds result.
			IdCollection failedIds = new IdCollection();
			IdCollection idsToUpdate = new IdCollection();
			AssetDAO.Instance().BatchLock(session, assetIds, out failedIds);
			failedToLockIds = failedIds;

			if (failedIds.Count == 0)
			{
				idsToUpdate.AddRange(assetIds);
			}
			else
			{
				// Locked ids only; with acquireLockFirst set, one lock failure releases the rest
				// and returns without updating anything.
				idsToUpdate.AddRange(assetIds.Where(id => !failedIds.Contains(id)));
				if (acquireLockFirst)
				{
					IdCollection failedUnlockIds = new IdCollection();
					AssetDAO.Instance().BatchUnlock(session, idsToUpdate, ref failedUnlockIds);
					if (failedUnlockIds.Count > 0)
					{
						throw new InventoryException(DataAccessErrorCode.MultipleEntityUnlockError, failedUnlockIds);
					}
					return;
				}
			}
			#endregion
			
			if (idsToUpdate.Count == 0)
				return;

			// Convert.ToInt32 turns true into 1 and false into 0, and Math.Abs leaves that value
			// unchanged. string.Format writes idsToUpdate through its ToString.
			string sql = string.Format(ChangeAssetScheduledAuditEligibleInBatchSQL, Math.Abs(System.Convert.ToInt32(newScheduledAuditEligibleState)), idsToUpdate);
			using (DataAccess daObject = DataAccessFactory.GetInstance())
			{
				Exception caughtEx = null;
				try
				{
					int rowsModified = daObject.BatchUpdate(session, sql, typeof(Asset));
					Log.Debug("{0} row(s) modified during Batch Scheduled Audit Eligible Flag Update".FormatEx(rowsModified));
				}
				catch (Exception e)
				{
					BrariVan.Utility.Common.Logging.Log.Error(e);
					caughtEx = e;
					// The error names the field as "IsScheduleAuditEligible" and carries the
					// requested flag value.
					throw new InventoryException(e, InventoryErrorCode.BatchUpdateAssetError, "IsScheduleAuditEligible", newScheduledAuditEligibleState);
				}
				finally
				{
					// Releases the locks taken above whether or not the update failed; if an
					// update error was caught, it becomes the inner exception of the unlock error.
					IdCollection tmpFailedUnlockIds = new IdCollection();
					AssetDAO.Instance().BatchUnlock(session, idsToUpdate, ref tmpFailedUnlockIds);
					if (tmpFailedUnlockIds.Count > 0)
					{
						if (caughtEx != null)
							throw new InventoryException(
								caughtEx,
								DataAccessErrorCode.MultipleEntityUnlockError,
								tmpFailedUnlockIds);
						else
							throw new InventoryException(DataAccessErrorCode.MultipleEntityUnlockError, tmpFailedUnlockIds);
					}
				}
			}
		}

		/// <inheritdoc />
		public override void ChangeAssetUserInBatch(DBSession session, IdCollection assetIds, User newUser, bool acquireLockFirst, out IdCollection failedToLockIds)
		{
			#region First make sure the assets are not locked
			// Same lock, filter and early-return flow as the other batch methods; failedToLockIds
			// is always filled.
			IdCollection failedIds = new IdCollection();
			IdCollection idsToUpdate = new IdCollection();
			AssetDAO.Instance().BatchLock(session, assetIds, out failedIds);
			failedToLockIds = failedIds;

			if (failedIds.Count == 0)
			{
				idsToUpdate.AddRange(assetIds);
			}
			else
			{
				// Locked ids only; with acquireLockFirst set, a single lock failure releases the
				// others and leaves all assets unchanged.
				idsToUpdate.AddRange(assetIds.Where(id => !failedIds.Contains(id)));
				if (acquireLockFirst)
				{
					IdCollection failedUnlockIds = new IdCollection();
					AssetDAO.Instance().BatchUnlock(session, idsToUpdate, ref failedUnlockIds);
					if (failedUnlockIds.Count > 0)
					{
						throw new InventoryException(DataAccessErrorCode.MultipleEntityUnlockError, failedUnlockIds);
					}
					return;
				}
			}
			#endregion
			
			if (idsToUpdate.Count == 0)
				return;

			// Only the user's Id goes into the SQL template, next to the formatted list of locked
			// ids.
			string sql = string.Format(ChangeAssetUserInBatchSQL, newUser.Id, idsToUpdate);
			using (DataAccess daObject = DataAccessFactory.GetInstance())
			{
				Exception caughtEx = null;
				try
				{
					int rowsModified = daObject.BatchUpdate(session, sql, typeof(Asset));
					Log.Debug("{0} row(s) modified during Batch User Update".FormatEx(rowsModified));
				}
				catch (Exception e)
				{
					BrariVan.Utility.Common.Logging.Log.Error(e);
					caughtEx = e;
					// The whole newUser object, not just its Id, is passed to the exception as the
					// value that failed.
					throw new InventoryException(e, InventoryErrorCode.BatchUpdateAssetError, "User", newUser);
				}
				finally
				{
					// The locks are always released, as in the other batch methods, and the
					// original update error is chained into any unlock failure.
					IdCollection tmpFailedUnlockIds = new IdCollection();
					AssetDAO.Instance().BatchUnlock(session, idsToUpdate, ref tmpFailedUnlockIds);
					if (tmpFailedUnlockIds.Count > 0)
					{
						if (caughtEx != null)
							throw new InventoryException(
								caughtEx,
								DataAccessErrorCode.MultipleEntityUnlockError,
								tmpFailedUnlockIds);
						else
							throw new InventoryException(DataAccessErrorCode.MultipleEntityUnlockError, tmpFailedUnlockIds);
					}
				}
			}
		}
	}
}
