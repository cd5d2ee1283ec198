/*
 * Holds private helpers and several overrides of the inventory component. Property values are
 * loaded for an audit through a raw SQL query and matched against the full definition list. Assets
 * are batch-licensed and batch-locked, and key property values are looked up in the asset's
 * current snapshot. An asset's user, location, department and department number are kept in step
 * with one another. Audit queue and scan event tables are cleared through batch updates. The asset
 * type tree is built from the shared CachedAssetTypes and CachedAssetTypeInfos caches, and
 * building it rewrites the LocalizedName of cached info objects into " > "-joined paths. Several
 * helpers open their own session with the component credentials instead of using a session from
 * the caller.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Collections.Generic;
using BrariVan.Business.Administration;
using BrariVan.Business.Cache;
using BrariVan.Business.SoftwareLicensing;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.BOM.SoftwareLicensing;
using BrariVan.Core.Configuration;
using BrariVan.Core.Credential;
using BrariVan.Core.DAO;
using BrariVan.Core.DAO.Inventory;
using BrariVan.Core.DataAccess;
using BrariVan.Core.FileStorage;
using BrariVan.Core.Licensing;
using BrariVan.Core.Localization;
using BrariVan.Core.Search;
using BrariVan.Core.Security;
using BrariVan.Core.ServiceManagement;
using BrariVan.Core.SystemLog;
using BrariVan.Framework.Component;
using BrariVan.Framework.ErrorHandling;
using BrariVan.Utility.Common;
using BrariVan.Utility.Common.Logging;
using BrariVan.Utility.Encryption;

namespace BrariVan.Business.Inventory.InventoryImpl
{
    /// <summary>
    /// The implementation of the inventory component.
    /// </summary>
    internal sealed partial class InventoryImpl : Inventory, IServiceImpl
    {
        #region Method Overrides
        /// <summary>
        /// Builds the property values of the audit's asset as they stood at that audit, one row per
        /// property and group, ordered by group and then by the definition's display order. The
        /// query runs on the caller's session, and each row becomes a PropertyValue whose
        /// definition is taken from the complete list loaded beforehand.
        /// </summary>
        private PropertyValueCollection GetPropertyValues(DBSession dbSession, Audit audit)
        {
            // The asset id fills {0} and the audit id fills {1}. wcMax picks, for each ComponentId
            // and GroupId pair, the row with the highest WorkstationComponentId recorded at or
            // before the audit. The inner join to maxAudit returns rows only when the audit id
            // exists in WORKSTATION_AUDIT_HISTORY for this asset. Rows with status code 4 survive
            // only if recorded by that same audit. The lower bound is the newest audit of type 34
            // at or before the audit, or failing that the newest of type 0. If neither exists, the
            // bound is NULL and no rows match.
            string sqlPropertyValue =
                String.Format(@"SELECT w.WorkstationComponentId, w.WorkstationAuditId, w.ComponentValue,
  w.GroupId, w.ComponentValueTypeID, w.IsCurrent, w.StatusCode, w.ComponentId, 
  CASE WHEN wsc.WorkstationComponentId IS NULL THEN 0 ELSE 1 END AS HasSticky
FROM
(
  SELECT WS_NUM, ComponentId, GroupId, MAX(WorkstationComponentId) as MaxWorkstationComponentId
  FROM WORKSTATION_COMPONENTS wc
  WHERE WS_NUM = {0} AND WorkstationAuditId <= {1} 
  GROUP BY WS_NUM, ComponentId, GroupId
) wcMax
JOIN 
WORKSTATION_COMPONENTS w
  ON w.WorkstationComponentId = wcMax.MaxWorkstationComponentId
JOIN AssetPropertyDefinition apd
  ON apd.AssetPropertyDefinitionId = w.ComponentId
LEFT JOIN WORKSTATION_STICKY_COMPONENTS wsc
  ON w.WorkstationComponentId = wsc.WorkstationComponentId
JOIN
(
  SELECT nr.ws_num, MAX(WorkstationAuditId) AS CurrentAuditId
  FROM WORKSTATION_AUDIT_HISTORY nr
  WHERE nr.WorkstationAuditId  = {1}
  GROUP BY nr.ws_num
) maxAudit
  ON maxAudit.ws_num = w.ws_num
WHERE w.ws_num = {0}
  AND WorkstationAuditId <= {1}
  AND NOT (currentAuditid != workstationauditid AND w.statuscode = 4)
  AND WorkstationAuditId >= 
  (
    SELECT
      CASE
        WHEN maxBaselineAuditId34 IS NOT NULL
        THEN maxBaselineAuditId34
        ELSE maxBaselineAuditId0
      END
    AS maxBaselineWorkstationAuditId
    FROM
    (
       SELECT 
         MAX(CASE WHEN AUDITTYPEID = 34 THEN WorkstationAuditId ELSE NULL END) AS maxBaselineAuditId34,
         MAX(CASE WHEN AUDITTYPEID = 0 THEN WorkstationAuditId ELSE NULL END) AS maxBaselineAuditId0
         FROM WORKSTATION_AUDIT_HISTORY wah
         WHERE ws_num = {0}
           AND (AUDITTYPEID = 34 OR AUDITTYPEID = 0)
           AND WorkstationAuditId <= {1}
    ) maxBaselineAudit
  )
ORDER BY w.GroupId, apd.DisplayOrderSequence", audit.Asset.Id, audit.Id);

            // Filled in the query's row order, so callers see values grouped by GroupId and then
            // by DisplayOrderSequence.
            PropertyValueCollection propertyValues = new PropertyValueCollection();

            // need definitions. we cannot retrieve through the join in this query because it can exist in both the ASSETPROPERTYDEFINITION and the SYS_ASSETPROPERTYDEFINITION tables
            Core.BOM.Inventory.AssetPropertyDefinitionCollection assetPropertyDefinitions = AssetPropertyDefinitionDAO.Instance().GetAll(dbSession);
            using (DataAccess dataAccess = DataAccessFactory.GetInstance())
            {
                // load all of the property values.  The order by forces it to happen
                // in property creation order.
                IList collection = dataAccess.ExecuteSQLQueryAsCollectionWithAliases(dbSession, sqlPropertyValue);
                // Calls the lambda once per result row, passing a dictionary of column alias to
                // value.
                QueryResultHelper.ProcessResult(
                    collection,
                    dict =>
                    {
                        // The WorkstationComponentId becomes the identity of the PropertyValue.
                        int workstationComponentId = QueryResultHelper.GetValue<int>(dict, "WorkstationComponentId");

                        // Source and StatusCode are read straight from the numeric columns
                        // ComponentValueTypeID and StatusCode as enum values.
                        PropertyValue value = new PropertyValue(workstationComponentId)
                        {
                            Asset = audit.Asset,
                            AuditId = QueryResultHelper.GetValue<int>(dict, "WorkstationAuditId"),
                            Value = QueryResultHelper.GetValue<string>(dict, "ComponentValue"),
                            GroupId = QueryResultHelper.GetValue<int?>(dict, "GroupId"),
                            Source = QueryResultHelper.GetValue<PropertyValueSource>(dict, "ComponentValueTypeID"),
                            IsCurrent = QueryResultHelper.GetValue<int?>(dict, "IsCurrent"),
                            StatusCode = QueryResultHelper.GetValue<StatusCode>(dict, "StatusCode")
                        };

                        // ComponentId holds the property definition id, which the query joined to
                        // AssetPropertyDefinitionId.
                        int propertyDefinitionId = QueryResultHelper.GetValue<int>(dict, "ComponentId");
                        value.AssetPropertyDefinition = assetPropertyDefinitions.Find(propertyDefinitionId);

                        // HasSticky is 1 when a WORKSTATION_STICKY_COMPONENTS row exists for this
                        // component row, and 0 otherwise, through the LEFT JOIN's CASE.
                        bool hasSticky = QueryResultHelper.GetValue<bool>(dict, "HasSticky");

                        if (hasSticky)
                        {
                            // A sticky row is marked sticky with the value it already holds.
                            value.StickyValue(value.Value);
                        }

                        propertyValues.Add(value);
                    }
                    );
            }

            return propertyValues;
        }

        /// <summary>
        /// Runs the given licensing batch update and returns the number of assets updated.
        /// </summary>
        private int PerformLicensing(DBSession dbSession, string sql, Type type)
        {
            int numberOfAssetsLicensed = 0;
            using (DataAccess dataAccess = DataAccessFactory.GetInstance())
            {
                // The count returned by BatchUpdate is handed back unchanged. The data access
                // object is disposed before the method returns.
                numberOfAssetsLicensed = dataAccess.BatchUpdate(dbSession, sql, type);
            }
            return numberOfAssetsLicensed;
        }

        /// <summary>
        /// Tries to lock every asset in assetIds in one batch. If BatchLock reports any ids, those
        /// ids are removed from assetIds and the remaining ids are unlocked, and then an exception
        /// carrying the reported ids is thrown, so no locks from this call are kept. For example,
        /// with {1,2,3} and a report of {2}, assetIds becomes {1,3}, those two are unlocked, and
        /// the exception lists {2}. The caller's collection is changed in place.
        /// </summary>
        private void TryLockAssets(DBSession dbSession, IdCollection assetIds)
        {
            IdCollection lockedAssetsIds = AssetDAO.Instance().BatchLock(dbSession, assetIds);
            if (lockedAssetsIds != null && lockedAssetsIds.Count > 0)
            {
                // remove the locked assets from the selected assets so the
                // unlock request only applies to those locked.
                RemoveLockedItems(lockedAssetsIds, assetIds);
                AssetDAO.Instance().BatchUnlock(dbSession, assetIds);
                throw new InventoryException(InventoryErrorCode.LockingAssets, lockedAssetsIds);
            }
        }

        /// <summary>
        /// removes the locked items from the collection of all items.
        /// </summary>
        private static void RemoveLockedItems(IdCollection lockedItems, IdCollection items)
        {
            // Each reported id is removed from the caller's collection.
            foreach (int id in lockedItems)
            {
                items.Remove(id);
            }
        }

        /// <summary>
        /// Maps a bool to the class's NoString or YesString value.
        /// </summary>
        private String GetYNString(bool boolValue)
        {
            if (boolValue == false)
            {
                return NoString;
            }
            else
            {
                return YesString;
            }
        }

        /// <summary>
        /// Recursively sorts a component definition tree by DisplayOrderSequence. Each level is
        /// sorted, then each component's child components and its own property definitions. A null
        /// collection ends the recursion, so components without children are handled.
        /// </summary>
        private void SortAssetComponents(AssetComponentDefinitionCollection assetComponents)
        {
            if (assetComponents == null)
            {
                return;
            }

            assetComponents.ApplySort("DisplayOrderSequence", ListSortDirection.Ascending);
            foreach (AssetComponentDefinition assetComponent in assetComponents)
            {
                SortAssetComponents(assetComponent.ComponentDefinitions);
                assetComponent.AssetPropertyDefinitions.ApplySort("DisplayOrderSequence", ListSortDirection.Ascending);
            }
        }

        private static bool IsComputerComponent(AssetPropertyDefinition propertyDefinition)
        {
            // The comparison is ordinal and case-sensitive against the enum member's name.
            return propertyDefinition.ComponentDefinition.Name.Equals(Category.Computer.ToString());
        }

        /// <summary>
        /// Gets the current asset component value.
        /// </summary>
        /// <param name="asset">The asset.</param>
        /// <param name="propertyDefinition">The property definition.</param>
        /// <param name="value">The property definition value.</param>
        /// <returns>The matching property value.</returns>
        private PropertyValue GetCurrentKeyPropertyValue(Asset asset, AssetPropertyDefinition propertyDefinition, string value)
        {
            // Finds, in the asset's current snapshot, the first item of the definition's category
            // whose value for that property equals the given value. Every failure inside the try,
            // including the two exceptions thrown here, reaches the caller as a
            // PropertyValueNotFoundException with ErrorGettingPropertyValue and the original
            // exception inside.
            PropertyValue propertyValue = null;

            try
            {
                // A null snapshot skips the search and ends in the not-found exception below.
                PropertySnapShot propertySnapShot = GetCurrentPropertySnapShot(asset);

                if (propertySnapShot != null)
                {
                    foreach (PropertyCategoryItem item in propertySnapShot[propertyDefinition.ComponentDefinition.Name])
                    {
                        // The item is indexed by the definition's Description to get this
                        // property's value.
                        PropertyValue currentPropertyValue = item[propertyDefinition.Description];
                        // we found a match, use the first entry
                        if (currentPropertyValue.Value.Equals(value))
                        {
                            propertyValue = currentPropertyValue;
                            break;
                        }
                    }
                }

                // asset key property not found
                if (propertyValue == null)
                {
                    throw new PropertyValueNotFoundException(InventoryErrorCode.PropertyValueNotFound);
                }

                // Asset key has no groupId value
                if (propertyValue.GroupId.HasValue == false)
                {
                    // A match is rejected if it has no GroupId, because the group identifies which
                    // item the key belongs to.
                    throw new InvalidPropertyValueException(InventoryErrorCode.GroupIdIsNull);
                }
            }
            catch (Exception exception)
            {
                // Wraps the exception, so the specific error code of the inner exception is read
                // from InnerException.
                throw new PropertyValueNotFoundException(exception, InventoryErrorCode.ErrorGettingPropertyValue);
            }

            return propertyValue;
        }


        /// <summary>
        /// Returns the property category item with the specified group id. 
        /// </summary>
        private PropertyCategoryItem GetPropertyCategoryItemForGroupId(Asset asset, AssetPropertyDefinition propertyDefinition, PropertyValue keyPropertyValue, int groupId)
        {
            // Scans the asset's current snapshot category for the first item whose Group equals
            // groupId. When there is no snapshot or no matching item, it throws with
            // NoPropertyValueFoundWithGroupId and the group id.
            PropertyCategoryItem propertyCategoryItem = null;
            PropertySnapShot propertySnapShot = GetCurrentPropertySnapShot(asset);

            if (propertySnapShot != null)
            {
                foreach (PropertyCategoryItem categoryItem in propertySnapShot[propertyDefinition.ComponentDefinition.Name])
                {

                    if (categoryItem.Group == groupId)
                    {
                        propertyCategoryItem = categoryItem;
                        break;
                    }
                }
            }

            // property not found with groupID
            if (propertyCategoryItem == null)
            {
                throw new PropertyValueNotFoundException(InventoryErrorCode.NoPropertyValueFoundWithGroupId, groupId);
            }

            return propertyCategoryItem;
        }

        /// <summary>
        /// Builds a comma-separated id list that always starts with "-1", so it is never empty. For
        /// example, identifiers "7" and "9" give "-1,7,9", and no identifiers give "-1".
        /// </summary>
        private string GetIdSearchString(IdentifierCollection identifiers)
        {
            string idSearchString = "-1";

            foreach (string id in identifiers)
            {
                idSearchString += "," + id;
            }

            return idSearchString;
        }

        /// <summary>
        /// Returns null both when the item lacks the property and when the property's value is
        /// null, so the two cases cannot be told apart here.
        /// </summary>
        private string GetValue(PropertyCategoryItem propertyCategoryItem, Properties property)
        {
            if (!propertyCategoryItem.ContainsProperty(property))
            {
                return null;
            }

            return propertyCategoryItem[property].Value;
        }

        /// <summary>
        /// Returns true only if the item has the property and its value is neither null nor the
        /// empty string. A value of spaces counts as non-blank.
        /// </summary>
        private bool IsNonBlankValue(PropertyCategoryItem propertyCategoryItem, Properties property)
        {
            if (!propertyCategoryItem.ContainsProperty(property))
            {
                return false;
            }

            return propertyCategoryItem[property].Value != null && !"".Equals(propertyCategoryItem[property].Value);
        }
        /// <summary>
        /// Gets the unassigned asset, creates a new one if none exists.
        /// </summary>
        /// <param name="session">The database session.</param>
        /// <returns>
        /// The unassigned asset.
        /// </returns>
        internal static Asset CreateUnassignedAsset(DBSession session)
        {
            // LUC-12265 Normalize the database system language parameter for this database type.
            string normalizedSystemLanguageParameter = DatabaseDialectHelper.NormalizeStoredProcedureParameter("SystemCulture");
            // The system language's culture name is passed to the stored procedure through the
            // normalized parameter name built above.
            string systemCultureName = BrariVan.Core.Localization.Localization.ConfigurationManager.SystemLanguageConfiguration.SystemLanguage.CultureName;

            // create parameters as the culture is being passed
            IList parameters = new System.Collections.ArrayList(1);
            parameters.Add(new DBParameter(normalizedSystemLanguageParameter, systemCultureName, DBParameterType.In));

            using (DataAccess dataAccess = DataAccessFactory.GetInstance())
            {
                // Runs CreateUnassignedEquipment on the caller's session, and then the unassigned
                // asset is read back on that same session.
                dataAccess.ExecuteProcedure
                    (
                       session,
                       "CreateUnassignedEquipment",
                       string.Empty,
                       parameters,
                       true
                    );
            }

            // Reads the unassigned asset through AssetDAO after the procedure has run.
            return AssetDAO.Instance().GetUnassigned(session);
        }

        /// <summary>
        /// Throws ArgumentNullException naming "session" when the session is null.
        /// </summary>
        private void ValidateSession(DBSession session)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }
        }

        private void ValidateProductParameters(DBSession session, Product product)
        {
            // The session is checked first, so when both arguments are null the exception names
            // "session".
            ValidateSession(session);

            if (product == null)
            {
                throw new ArgumentNullException("product");
            }
        }

        /// <summary>
        /// Returns the path to the file storage.
        /// </summary>
        /// <param name="asset">The asset.</param>
        /// <returns>The path.</returns>
        private string GetFileStoragePath(Asset asset)
        {
            // The storage path is just the asset id as text. For example, asset 42 maps to "42".
            string assetId = asset.Id.ToString();
            return assetId;
        }
        /// <summary>
        /// Looks up the asset type on a new session opened with the component credentials, not a
        /// session from the caller, and returns that type's SystemAssetType. The finally block
        /// closes the session even if the lookup throws.
        /// </summary>
        private AssetType GetRootAssetType(AssetTypeInfo assetTypeInfo)
        {
            AssetType root;

            DBSession session = DBSession.OpenNew(GetComponentCredentials());
            try
            {
                using (session = session.Connect())
                {
                    root = this.GetAssetType(session, assetTypeInfo.Id).SystemAssetType;
                }
            }
            finally
            {
                session.Close();
            }

            return root;
        }

        /// <summary>
        /// Runs DevicesInUseSQL on a session of its own and returns the first column of each row as
        /// a string. Returning from inside the using block still runs the finally block, which
        /// closes the session and disposes the data access object.
        /// </summary>
        private IList<string> GetBarCodeDeviceIdsInUse()
        {
            DataAccess dataAccess = DataAccessFactory.GetInstance();
            DBSession session = DBSession.OpenNew(GetComponentCredentials());
            try
            {
                using (session = session.Connect())
                {
                    return dataAccess.ExecuteSQLQueryAsCollection<string>(session, DevicesInUseSQL);
                }
            }
            finally
            {
                session.Close();
                dataAccess.Dispose();
            }
        }

        /// <summary>
        /// Reads the bar code device quantity from the current license.
        /// </summary>
        private int GetLicensedBarCodeDevicesCount()
        {
            Core.Licensing.License license;
            using (Core.Licensing.Licensing licensingFacade = LicensingFactory.GetInstance(GetComponentCredentials()))
            {
                // Only the license object is kept, and the quantity is read from it after the
                // licensing facade has been disposed.
                license = licensingFacade.GetLicense();
            }

            return license.GetLicenseItemQuantity(LicenseItemName.BarCodeDeviceCount);
        }

        /// <summary>
        /// Sets an asset's associated user, department and location when the asset's associated user is set.
        /// </summary>
        /// <param name="session">Database session</param>
        /// <param name="lockedAsset">The asset to operate on.</param>
        /// <param name="userInfo">The user of the user to set the asset's associated user to.</param>
        /// <param name="locationInfos">A collection of available LocationInfo objects.</param>
        /// <param name="departmentInfos">A collection of available DepartmentInfo objects.</param>
        /// <param name="departmentNumberInfos">A collection of available DepartmentNumberInfo objects.</param>
        public override void UpdateAssetAssociatedUser(DBSession session, Asset lockedAsset, BrariVan.Core.BOM.Administration.UserInfo userInfo, LocationInfoCollection locationInfos, DepartmentInfoCollection departmentInfos, DepartmentNumberInfoCollection departmentNumberInfos)
        {
            ValueUtility.AssertNotNullObject("session", session);
            ValueUtility.AssertNotNullObject("lockedAsset", lockedAsset);

            // A null user, or one with Id 0, clears the asset's user and returns without touching
            // location or department.
            if (userInfo == null || userInfo.Id == 0)
            {
                lockedAsset.User = null;
                return;
            }

            BrariVan.Core.BOM.Administration.User user;
            // The caller's credentials are used to turn the UserInfo into a full User, which
            // carries the user's location and department.
            using (BrariVan.Business.Administration.Administration administration = AdministrationFactory.GetInstance(session.Credentials))
            {
                user = administration.Convert(session, userInfo);
                lockedAsset.User = user;
            }

            UserInfoCollection userInfos = new UserInfoCollection();
            // Location and department are filled from the user only when at least one of them is
            // unpopulated, and only when the user is not the collection's null representation.
            if (!AreBothDepartmentAndLocationAlreadyPopulated(lockedAsset) && !userInfo.Equals(userInfos.GetNullRepresentation()))
            {
                if (lockedAsset.Location == null && user.Location != null)
                {
                    // The caller's location list is kept in step with the value assigned on the
                    // next line.
                    ListUtility.EnsureValueIsInList(locationInfos, user.Location);
                    lockedAsset.Location = user.Location;
                }

                if (lockedAsset.Department == null && user.Department != null)
                {
                    // Delegates to UpdateAssetDepartment, which can also set the asset's
                    // department number from the new department.
                    UpdateAssetDepartment(session, lockedAsset, user.Department, departmentInfos, departmentNumberInfos);
                }
            }
        }

        /// <summary>
        /// Sets an asset's department when the asset's associated user is set.
        /// </summary>
        /// <param name="session">Database session</param>
        /// <param name="lockedAsset">The asset to operate on.</param>
        /// <param name="department">The department to set the asset's department to.</param>
        /// <param name="departmentInfos">A collection of available DepartmentInfo objects.</param>
        /// <param name="departmentNumberInfos">A collection of available DepartmentNumberInfo objects.</param>
        public override void UpdateAssetDepartment(DBSession session, Asset lockedAsset, DepartmentInfo department, DepartmentInfoCollection departmentInfos, DepartmentNumberInfoCollection departmentNumberInfos)
        {
            // Sets the asset's department and then derives the department number from it. It only
            // changes the in-memory asset and the caller's lists.
            ValueUtility.AssertNotNullObject("session", session);
            ValueUtility.AssertNotNullObject("lockedAsset", lockedAsset);

            ListUtility.EnsureValueIsInList(departmentInfos, department);
            lockedAsset.Department = department;

            // The asset's department number before this change is resolved from the available list
            // by number and passed to the permission check below.
            DepartmentNumberInfo currentSetDepartmentNumber = lockedAsset.DepartmentNumber == null ? null : departmentNumberInfos.FindDepartmentNumberInfoByNumber(lockedAsset.DepartmentNumber.Number);

            // The department is swapped for the list's entry with the same name, or null if no
            // entry has that name. The result is used only to pick the department number.
            department = department == null ? null : departmentInfos.FindDepartmentInfoByName(department.Name);

            DepartmentInfoCollection departmentInfoItems = new DepartmentInfoCollection();
            DepartmentNumberInfoCollection departmentNumberInfoItems = new DepartmentNumberInfoCollection();
            DepartmentNumberInfo departmentNumberInfoNullRep = (DepartmentNumberInfo)departmentNumberInfoItems.GetNullRepresentation();
            DepartmentInfo departmentInfoNullRep = (DepartmentInfo)departmentInfoItems.GetNullRepresentation();

            using (BrariVan.Business.Administration.Administration administration = AdministrationFactory.GetInstance(session.Credentials))
            {
                // No department, or the null-representation department, resets the department
                // number to its null representation.
                if (department == null || department.Equals(departmentInfoNullRep))
                {
                    lockedAsset.DepartmentNumber = departmentNumberInfoNullRep;
                }
                else if (administration.CanDepartmentPopulateDepartmentNumber(department, currentSetDepartmentNumber))
                {
                    lockedAsset.DepartmentNumber = departmentNumberInfos.FindDepartmentNumberInfoByNumber(department.Number);

                    // If the list has no usable entry whose Number equals the department's, a new
                    // DepartmentNumberInfo is ensured in the list and then looked up again. For
                    // example, department number "400" with no "400" entry adds one and assigns
                    // it.
                    if (lockedAsset.DepartmentNumber == null || lockedAsset.DepartmentNumber.Equals(departmentNumberInfoNullRep) || (lockedAsset.DepartmentNumber.Number.Equals(department.Number) == false))
                    {
                        ListUtility.EnsureValueIsInList(departmentNumberInfos, new DepartmentNumberInfo(department.Number));
                        lockedAsset.DepartmentNumber = departmentNumberInfos.FindDepartmentNumberInfoByNumber(department.Number);
                    }
                }
            }
        }

        /// <summary>
        /// Sets a asset's department number when the asset's associated user is set.  The database is not modified by this operation
        /// </summary>
        /// <param name="session">Database session</param>
        /// <param name="lockedAsset">The asset to operate on.</param>
        /// <param name="departmentNumberInfo">The department number to set the asset's department number to.</param>
        /// <param name="departmentInfos">A collection of available DepartmentInfo objects.</param>
        /// <param name="departmentNumberInfos">A collection of available DepartmentNumberInfo objects.</param>
        public override void UpdateAssetDepartmentNumber(DBSession session, Asset lockedAsset, DepartmentNumberInfo departmentNumberInfo, DepartmentInfoCollection departmentInfos, DepartmentNumberInfoCollection departmentNumberInfos)
        {
            // Sets the asset's department number and then, if allowed, the matching department.
            ValueUtility.AssertNotNullObject("session", session);
            ValueUtility.AssertNotNullObject("lockedAsset", lockedAsset);

            ListUtility.EnsureValueIsInList(departmentNumberInfos, departmentNumberInfo);
            lockedAsset.DepartmentNumber = departmentNumberInfo;

            // The asset's department before this change, resolved from the list by name, is
            // compared against the department found below.
            DepartmentInfo currentSetDepartment = lockedAsset.Department == null ? null : departmentInfos.FindDepartmentInfoByName(lockedAsset.Department.Name);

            DepartmentInfoCollection departmentInfoItems = new DepartmentInfoCollection();
            DepartmentNumberInfoCollection departmentNumberInfoItems = new DepartmentNumberInfoCollection();
            DepartmentNumberInfo departmentNumberInfoNullRep = (DepartmentNumberInfo)departmentNumberInfoItems.GetNullRepresentation();
            DepartmentInfo departmentInfoNullRep = (DepartmentInfo)departmentInfoItems.GetNullRepresentation();

            using (BrariVan.Business.Administration.Administration administration = AdministrationFactory.GetInstance(session.Credentials))
            {
                // A null or null-representation department number leaves the department unchanged.
                if (lockedAsset.DepartmentNumber != null && !lockedAsset.DepartmentNumber.Equals(departmentNumberInfoNullRep))
                {
                    if (administration.CanDepartmentNumberPopulateDepartment(currentSetDepartment, departmentNumberInfo))
                    {
                        // Looks up the department whose Number equals the new department number.
                        DepartmentInfo departmentInfo = departmentInfos.FindDepartmentInfoByNumber(departmentNumberInfo.Number);
                        if (departmentInfo != null && !departmentInfo.Equals(departmentInfoNullRep))
                        {
                            // The department is replaced only when the found department's number
                            // differs from the current one. For example, new number 400 with
                            // current department number 300 switches departments, while 400 with
                            // 400 leaves the department unchanged.
                            if (currentSetDepartment == null || !departmentInfo.Number.Equals(currentSetDepartment.Number))
                            {
                                lockedAsset.Department = departmentInfo;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears the pending audit queue logs
        /// </summary>
        [ComponentMethodType("visible")]
        public override void ClearAuditQueue(DBSession dbSession)
        {
            using (DataAccess dataAccess = DataAccessFactory.GetInstance())
            {
                // The number of rows affected is used only for the debug log.
                int count = dataAccess.BatchUpdate(dbSession, DeletePendingAuditQueueRecordsBatchSQL, typeof(AuditQueue));
                if (Log.IsDebugLoggingEnabled)
                {
                    Log.Debug(count + " pending audit queue records deleted.");
                }
            }
        }

        /// <summary>
        /// Purges all completed audit queue logs for assets that don't exist anymore
        /// </summary>
        [ComponentMethodType("visible")]
        public override void PurgeAuditQueue(DBSession dbSession)
        {
            using (DataAccess dataAccess = DataAccessFactory.GetInstance())
            {
                // Same pattern as ClearAuditQueue, but with the purge statement instead of the
                // delete-pending statement.
                int count = dataAccess.BatchUpdate(dbSession, PurgeAuditQueueBatchSQL, typeof(AuditQueue));
                if (Log.IsDebugLoggingEnabled)
                {
                    Log.Debug(count + " completed audit queue records purged.");
                }
            }
        }

        /// <summary>
        /// Purges all current entries in the scanned device events log (used for raising events)
        /// </summary>
        [ComponentMethodType("visible")]
        public override void PurgeScannedDeviceLog(DBSession dbSession)
        {
            using (DataAccess dataAccess = DataAccessFactory.GetInstance())
            {
                // Deletes every row of ASSET_SCAN_EVENTS. No type is passed, and the affected row
                // count is discarded.
                dataAccess.BatchUpdate(dbSession, "DELETE FROM ASSET_SCAN_EVENTS", null);
                if (Log.IsDebugLoggingEnabled)
                {
                    Log.Debug("Purged scanned device events table.");
                }
            }
        }

        /// <summary>
        /// Removes the value from the asset's CompanyAssetUniqueID
        /// </summary>
        /// <param name="lockedAsset">The asset to operate on.</param>
        [ComponentMethodType("visible")]
        public override void RemovedAssociatedCompanyUniqueAssetId(Asset lockedAsset)
        {
            // The id and its scan date are cleared together on the in-memory asset. Nothing is
            // written to the database here.
            lockedAsset.CompanyAssetUniqueId = null;
            lockedAsset.CompanyAssetUniqueIdScanDate = null;
        }
        #endregion

        #region Inventory methods

        /// <summary>
        /// Checks to see if department and location are already populated.
        /// </summary>
        /// <param name="asset">Asset.</param>
        /// <returns>True if the department and location are already populated.</returns>
        private bool AreBothDepartmentAndLocationAlreadyPopulated(Asset asset)
        {
            // The collections are created only to get their null-representation values.
            DepartmentInfoCollection departmentInfos = new DepartmentInfoCollection();
            LocationInfoCollection locationInfos = new LocationInfoCollection();

            // An asset counts as populated only when both location and department are non-null and
            // not equal to their null representations.
            return (asset.Location != null && !asset.Location.Equals(locationInfos.GetNullRepresentation())) && (asset.Department != null && !asset.Department.Equals(departmentInfos.GetNullRepresentation()));
        }
        #endregion

        #region Asset Types

        /// <summary>
        /// Gets the asset type info tree with the system root first.
        /// </summary>
        private AssetTypeInfoCollection GetAllAssetTypeInfoTree()
        {
            // Builds a single list with each root type's tree, in the order GetRootAssetTypes
            // returns them.
            AssetTypeInfoCollection assetTypeInfos = new AssetTypeInfoCollection();

            // The roots are read on a session of its own opened with the component credentials.
            // Each root is then replaced by the cached instance with the same id.
            using (DBSession session = DBSession.OpenNew(GetComponentCredentials()).Connect())
            {
                AssetTypeCollection assetTypeCollection = GetRootAssetTypes(session);
                foreach (AssetType assetType in assetTypeCollection)
                {
                    AssetType cachedAssetType = CachedAssetTypes.FindAssetTypeById(assetType.Id);
                    AddAssetTypeToTree(cachedAssetType, assetTypeInfos);
                }
            }

            return assetTypeInfos;
        }

        /// <summary>
        /// Gets the asset type info tree with the system root first.
        /// </summary>
        private AssetTypeInfoCollection GetAssetTypeInfoTree(Asset asset)
        {
            // Throws when the asset is null, before its type is looked up in CachedAssetTypes.
            ValueUtility.AssertNotNullObject("asset", asset);

            AssetType assetType = CachedAssetTypes.FindAssetTypeById(asset.Type.Id);

            return GetAssetTypeInfoTree(assetType);
        }

        /// <summary>
        /// Gets the asset type info tree with the system root first.
        /// </summary>
        private AssetTypeInfoCollection GetAssetTypeInfoTree(AssetType assetType)
        {
            // Throws when the asset type is null.
            ValueUtility.AssertNotNullObject(AssetTypeParamName, assetType);
            AssetTypeInfoCollection assetTypeInfos = new AssetTypeInfoCollection();

            AddAssetTypeToTree(assetType, assetTypeInfos);

            return assetTypeInfos;
        }

        /// <summary>
        /// Climbs to the type's SystemAssetType first, so passing any type yields the full tree
        /// under its system root, not just its own subtree. The root's cached info is added with
        /// its name unchanged and followed by its descendants. A null type, or a root missing from
        /// CachedAssetTypeInfos, adds nothing.
        /// </summary>
        private void AddAssetTypeToTree(AssetType assetType, AssetTypeInfoCollection assetTypeInfos)
        {
            if (assetType != null)
            {
                AssetType systemAssetType = assetType.SystemAssetType;

                AssetTypeInfo cachedAssetTypeInfo = CachedAssetTypeInfos.FindAssetTypeInfoById(systemAssetType.Id);
                if (cachedAssetTypeInfo != null)
                {
                    assetTypeInfos.Add(cachedAssetTypeInfo);
                    AddChildAssetTypesToList(systemAssetType, assetTypeInfos);
                }
            }
        }

        private void AddChildAssetTypesToList(AssetType parentAssetType, AssetTypeInfoCollection collection)
        {
            // Depth-first, pre-order traversal: each child is added and then immediately followed
            // by all of its descendants, before the next sibling.
            foreach (AssetType child in parentAssetType.AssetTypes)
            {
                AssetTypeInfo cachedChild = CachedAssetTypeInfos.FindAssetTypeInfoById(child.Id);

                // This sets the path name on the shared cached info object, built from the type's
                // own name, so calling again gives the same name.
                cachedChild.LocalizedName = BuildAssetTypeName(parentAssetType, child.LocalizedName);

                // The same shared cached instance is added, not a copy, so the list and the cache
                // hold the rewritten name.
                collection.Add(cachedChild);
                AddChildAssetTypesToList(child, collection);
            }
        }

        /// <summary>
        /// Recursively prefixes the names of each ancestor, joined by " &gt; ". With Hardware as
        /// the root, Computer as its child and Laptop below that, the call with parent Computer and
        /// name "Laptop" recurses to the call with parent Hardware and name "Computer", then to the
        /// call with no parent and name "Hardware". The result is "Hardware &gt; Computer &gt;
        /// Laptop".
        /// </summary>
        private string BuildAssetTypeName(AssetType parentAssetType, string assetTypeName)
        {
            if (parentAssetType == null)
            {
                return assetTypeName;
            }
            else
            {
                // Names come from the AssetType objects' LocalizedName, not from the cached info
                // objects whose names are rewritten elsewhere.
                return BuildAssetTypeName(parentAssetType.Parent, parentAssetType.LocalizedName) + " > " + assetTypeName;
            }
        }

        /// <summary>
        /// Build the asset type name.
        /// </summary>
        /// <param name="assetTypeId">The assetTypeId.</param>
        /// <returns>The asset type name.</returns>
        public override string BuildAssetTypeName(int assetTypeId)
        {
            // Builds the full path name of a type from the cache. A root type has no parent and
            // returns its own localized name.
            AssetType cachedAssetType = CachedAssetTypes.FindAssetTypeById(assetTypeId);

            AssetType parentCachedAssetType = null;
            if (cachedAssetType.Parent != null)
            {
                // The parent is replaced by its cached instance so that the recursion walks the
                // cached Parent chain.
                parentCachedAssetType = CachedAssetTypes.FindAssetTypeById(cachedAssetType.Parent.Id);
            }

            return BuildAssetTypeName(parentCachedAssetType, cachedAssetType.LocalizedName);
        }
        #endregion

        #region Discovered Assets

        /// <summary>
        /// Gets the count of new scan records.
        /// </summary>
        /// <param name="dbSession">The database session.</param>
        /// <returns>The count of new scan records.</returns>
        public override int DiscoveredAssetsNewCount(DBSession dbSession)
        {
            using (DataAccess dataAccess = DataAccessFactory.GetInstance())
            {
                // Runs DiscoveredAssetsNewCountSql into a data set whose table is named
                // "vScannedDevice$NewDevice".
                DataSet dataSet = dataAccess.ExecuteSQLQueryAsDataSet(dbSession, DiscoveredAssetsNewCountSql, "vScannedDevice$NewDevice", false);
                // The first cell of the first row is unboxed, so the query must return exactly one
                // row whose first column is a 32-bit integer.
                return (int)dataSet.Tables[0].Rows[0][0];
            }
        }
        #endregion
    }
}
