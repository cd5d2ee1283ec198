/*
 * Serves the inventory service's dashboard figures, its audit-history purge queue, master-item
 * search, remote-control licence counts and asset previews. It then passes a long run of asset,
 * asset-type, audit, file and software calls on to singleton DAOs. Each dashboard counter opens a
 * DataAccess, fills one SQL template with string.Format and reads the first cell of the first row
 * as an int. The purge queue is filled by the two Add methods, read by
 * GetAssetsFromAuditHistoryPurgeQueue and drained one asset at a time by PurgeAssetAuditHistory.
 * Master-item search takes two calls: SearchMasterItems builds a handler, and
 * GetMasterItemSearchResults reads it once it reports completion; initialization state lives in
 * the shared _isInitialized flag.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using TISupport;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.DAO;
using BrariVan.Core.DAO.Inventory;
using BrariVan.Core.DataAccess;
using BrariVan.Core.Licensing;
using BrariVan.Core.Search;
using BrariVan.Framework.Component;
using BrariVan.Framework.ErrorHandling;
using BrariVan.Utility.Common;
using BrariVan.Utility.Common.Logging;
using System.Collections.Generic;

namespace BrariVan.Business.Inventory.InventoryImpl
{
    internal sealed partial class InventoryImpl : Inventory, IServiceImpl, IFrameworkComponent
    {
        #region Public Methods

        #region Dashboard Methods

        /// <summary>
        /// Counts discovered assets missing since a moment that the caller supplies as text, so
        /// callers must send a string DateTime.Parse can read.
        /// </summary>
        public override int DiscoveredAssetsMissingCount(
            DBSession dbSession,
            string missingSinceDateTimeString)
        {
            using (DataAccess da = DataAccessFactory.GetInstance())
            {
                // DateTime.Parse follows the current culture and throws FormatException on
                // unreadable text or ArgumentNullException on null, before any query runs.
                DateTime missingSinceDateTime = DateTime.Parse(missingSinceDateTimeString);
                // The parsed value is rendered as the database dialect's own date literal, so the
                // template receives text the current database accepts rather than a
                // culture-formatted date.
                string sqlDateString = DatabaseDialectHelper.GetSqlDateString(missingSinceDateTime);
                DataSet dataSet = da.ExecuteSQLQueryAsDataSet(
                    dbSession,
                    string.Format(DiscoveredAssetsMissingCountSql, sqlDateString),
                    "vScannedDevice$MissingAsset",
                    false);
                // The first cell is unboxed straight to int, so the query must return an int-typed
                // value; a long or decimal count would raise InvalidCastException instead of being
                // converted.
                return (int)dataSet.Tables[0].Rows[0][0];
            }
        }

        /// <summary>
        /// A null or empty filter returns 0 without querying; any other filter is inserted verbatim
        /// into BarcodedAssetsNewCountSql, so it must already be text that fits that template.
        /// </summary>
        public override int BarcodedAssetsNewCount(
            DBSession dbSession,
            string filter)
        {
            using (DataAccess da = DataAccessFactory.GetInstance())
            {
                if (string.IsNullOrEmpty(filter))
                {
                    return 0;
                }

                DataSet dataSet = da.ExecuteSQLQueryAsDataSet(
                    dbSession,
                    string.Format(BarcodedAssetsNewCountSql, filter),
                    "vBarCodeDevice$NewDevice",
                    false);
                return (int)dataSet.Tables[0].Rows[0][0];
            }
        }

        /// <summary>
        /// Follows the same parse, dialect-format and first-cell steps as
        /// DiscoveredAssetsMissingCount, but with the barcode template, so the same rules on the
        /// date string and the int-typed result apply.
        /// </summary>
        public override int BarcodedAssetsMissingCount(
            DBSession dbSession,
           string missingSinceDateTimeString)
        {
            using (DataAccess da = DataAccessFactory.GetInstance())
            {
                DateTime missingSinceDateTime = DateTime.Parse(missingSinceDateTimeString);
                string sqlDateString = DatabaseDialectHelper.GetSqlDateString(missingSinceDateTime);
                DataSet dataSet = da.ExecuteSQLQueryAsDataSet(
                    dbSession,
                    string.Format(BarcodedAssetsMissingCountSql, sqlDateString),
                    "vBarCodeDevice$MissingAsset",
                    false);
                return (int)dataSet.Tables[0].Rows[0][0];
            }
        }

        /// <summary>
        /// A parameterless count: AllAuditedAssetsCountSql runs as it stands and its first cell is
        /// returned.
        /// </summary>
        public override int AllAuditedAssetsCount(DBSession dbSession)
        {
            using (DataAccess da = DataAccessFactory.GetInstance())
            {
                DataSet dataSet = da.ExecuteSQLQueryAsDataSet(
                    dbSession,
                    AllAuditedAssetsCountSql,
                    "z$vAsset$AllAssets",
                    false);
                return (int)dataSet.Tables[0].Rows[0][0];
            }
        }

        /// <summary>
        /// Like AllAuditedAssetsCount, runs AssetsAuditedFirstTimeSql unchanged and returns the
        /// single int cell.
        /// </summary>
        public override int AssetsAuditedFirstTimeCount(DBSession dbSession)
        {
            using (DataAccess da = DataAccessFactory.GetInstance())
            {
                DataSet dataSet = da.ExecuteSQLQueryAsDataSet(
                    dbSession,
                    AssetsAuditedFirstTimeSql,
                    "Workstation_Audit_History",
                    false);
                return (int)dataSet.Tables[0].Rows[0][0];
            }
        }

        /// <summary>
        /// The id list's string form is built before any database work; a null collection throws
        /// NullReferenceException here.
        /// </summary>
        public override int GetItemCountForAssets(DBSession dbSession, IdCollection assetIds)
        {
            string assetIdsString = assetIds.ToString();
            using (DataAccess da = DataAccessFactory.GetInstance())
            {
                // An empty id string means there is nothing to count, so 0 is returned and the
                // DataAccess opened above is disposed by the using block without any query.
                if (string.IsNullOrEmpty(assetIdsString))
                {
                    return 0;
                }

                DataSet dataSet = da.ExecuteSQLQueryAsDataSet(
                    dbSession,
                    string.Format(GetItemCountForAssetsSQL, assetIdsString),
                    ItemTable,
                    false);
                return (int)dataSet.Tables[0].Rows[0][0];
            }
        }

        /// <summary>
        /// No database access: the result is whatever UtilityClass.EncryptBarcodePassword returns
        /// for the given plain text and key.
        /// </summary>
        public override string GetEncryptedAndEncodedPassword(
            string plainTextPassword, 
            string encryptionKey)
        {
            var utility = new UtilityClass();
            var encodedEncryptedString = utility.EncryptBarcodePassword(plainTextPassword, encryptionKey);
            return encodedEncryptedString;
        }

        #region AuditHistoryPurgeQueue Methods
        /// <summary>
        /// Reads every WS_NUM currently in the queue, in whatever order the database returns them,
        /// and wraps them in a new IdCollection.
        /// </summary>
        public override IdCollection GetAssetsFromAuditHistoryPurgeQueue(DBSession dbSession)
        {
            using (DataAccess da = DataAccessFactory.GetInstance())
            {

                return new IdCollection(da.ExecuteSQLQueryAsCollection<int>(dbSession, "SELECT WS_NUM FROM AuditHistoryPurgeQueue"));
            }
        }

        /// <summary>
        /// Queues only the given assets that have an AUDIT_DATE and are not queued yet. Because the
        /// LEFT JOIN keeps only rows where ahpq.WS_NUM IS NULL, a repeat call with the same ids
        /// inserts nothing. The result is the affected-row count, so for ids 1, 2 and 3, where 2 is
        /// already queued and 3 has no audit date, one row is inserted and 1 is returned.
        /// </summary>
        public override int AddAssetsToAuditHistoryPurgeQueue(DBSession dbSession, IdCollection assetIds)
        {
            int numRowsAffected;

            // An empty collection returns 0 before any DataAccess is created.
            if (assetIds.Count > 0)
            {
                using (DataAccess da = DataAccessFactory.GetInstance())
                {
                    // The IdCollection is formatted into the IN clause through its string form, so
                    // that text must be a list the database accepts.
                    var sqlCommandString = string.Format(
                        "INSERT INTO AuditHistoryPurgeQueue (WS_NUM) SELECT w.WS_NUM FROM WORKSTAT w LEFT JOIN AuditHistoryPurgeQueue ahpq ON w.WS_NUM = ahpq.WS_NUM WHERE w.AUDIT_DATE IS NOT NULL AND ahpq.WS_NUM IS NULL AND w.WS_NUM IN ({0})",
                        assetIds);
                    numRowsAffected = da.ExecuteSQLQuery(dbSession, sqlCommandString);
                }
            }
            else
            {
                return 0;
            }

            return numRowsAffected;
        }

        /// <summary>
        /// Runs the same insert as AddAssetsToAuditHistoryPurgeQueue without the id restriction,
        /// adding every audited workstation not yet queued in one statement, and returns the
        /// inserted row count.
        /// </summary>
        public override int AddAllAssetsToAuditHistoryPurgeQueue(DBSession dbSession)
        {
            using (DataAccess da = DataAccessFactory.GetInstance())
            {
                return da.ExecuteSQLQuery(dbSession,
                    "INSERT INTO AuditHistoryPurgeQueue (WS_NUM) SELECT w.WS_NUM FROM WORKSTAT w LEFT JOIN AuditHistoryPurgeQueue ahpq ON w.WS_NUM = ahpq.WS_NUM WHERE w.AUDIT_DATE IS NOT NULL AND ahpq.WS_NUM IS NULL");
            }
        }

        /// <summary>
        /// Purges one asset's audit history and removes its queue entry inside a single transaction
        /// on the caller's session, so the stored procedure's work and the queue delete are
        /// committed together.
        /// </summary>
        public override void PurgeAssetAuditHistory(DBSession dbSession, int id)
        {
            using (DataAccess da = DataAccessFactory.GetInstance())
            {
                dbSession.BeginTransaction();
                try
                {
                    // The WS_NUM parameter name is normalized for the database dialect before the
                    // id is bound to it.
                    da.ExecuteProcedure(
                        dbSession,
                        "PurgeAuditHistory",
                        null,
                        new List<DBParameter>
                            {
                                new DBParameter(DatabaseDialectHelper.NormalizeStoredProcedureParameter("WS_NUM"), id)
                            },
                        true);

                    // Because this delete comes after the procedure, a failing purge leaves the
                    // asset in the queue: the exception skips both this delete and the commit.
                    da.ExecuteSQLQuery(dbSession, string.Format("DELETE FROM AuditHistoryPurgeQueue WHERE WS_NUM = {0}", id));

                    // The commit runs only after both statements succeed; the finally block below
                    // rolls back whenever the session still reports a current transaction.
                    dbSession.CommitTransaction();
                }
                finally
                {
                    // we dont want to rollback a transaction we haven't started
                    if (dbSession.CurrentTransaction != null)
                        dbSession.RollbackTransaction();
                }
            }
        }

        #endregion AuditHistoryPurgeQueue Methods

        #region MasterItem methods

        /// <summary>
        /// Sets the handler's credentials from the session, its search name to ProductSearchName
        /// and its terms to the caller's text, then returns it. The caller runs the search and
        /// later passes the same handler to GetMasterItemSearchResults.
        /// </summary>
        public override SearchHandler SearchMasterItems(DBSession session, string searchTerms)
        {
            // A null session fails this assertion before its Credentials are read.
            ValueUtility.AssertNotNullObject("session", session);
            var searchHandler = new SearchHandler(session.Credentials);
            searchHandler.SearchName = ProductSearchName;
            searchHandler.SearchTerms = searchTerms;
            return searchHandler;
        }

        /// <summary>
        /// Returns null while the handler is not completed, so callers must test for null before
        /// using the data set.
        /// </summary>
        public override DataSet GetMasterItemSearchResults(DBSession session, SearchHandler searchHandler)
        {
            if (!searchHandler.IsCompleted)
            {
                return null;
            }

            DataSet dataSet;
            // The results may hold no entry for ProductTable; the query is then formatted with
            // "-1" in place of an id string built from the results.
            string productIdSearchString = "-1";
            if (searchHandler.Results.ContainsKey(ProductTable))
            {
                // GetIdSearchString turns the product identifiers from the finished search into
                // the text placed in ProductSearchResultsQueryString.
                productIdSearchString = GetIdSearchString(searchHandler.Results[ProductTable].Identifiers);
            }

            string sqlQueryString = string.Format(ProductSearchResultsQueryString, productIdSearchString);
            using (DataAccess da = DataAccessFactory.GetInstance())
            {
                // The returned data set uses ProductTable as its table name; this call passes true
                // as the last argument, where the dashboard counters pass false.
                dataSet = da.ExecuteSQLQueryAsDataSet(session, sqlQueryString, ProductTable, true);
            }

            return dataSet;
        }
        #endregion
        #endregion


        /// <summary>
        /// Runs once per service life: later calls return at the flag check. The only work is
        /// setting _isInitialized, so OnReinit clears the flag and calls this again.
        /// </summary>
        public override void OnInit(object initData)
        {
            if (_isInitialized)
                return;

            _isInitialized = true;
        }

        /// <summary>
        /// Registration, disposal and release need no work here, so these three hooks have empty
        /// bodies.
        /// </summary>
        public override void OnRegister()
        {
        }

        public override void OnDispose()
        {
        }

        public override void OnRelease()
        {
        }

        /// <summary>
        /// Reads the licence through a licensing instance built from this component's credentials
        /// and disposed after use. An invalid licence yields 0 and a warning log rather than an
        /// exception, and the session argument is not used.
        /// </summary>
        public override int GetTotalRemoteControlLicenseCount(DBSession session)
        {
            var count = 0;

            using (var license = LicensingFactory.GetInstance(GetComponentCredentials()))
            {
                var licenseObj = license.GetLicense();

                if (licenseObj.IsValid)
                {
                    count = licenseObj.GetLicenseItemQuantity(LicenseItemName.RemoteControl);
                }
                else
                {
                    Log.Warn("License not Valid: Cannot return Remote Control license count.");
                }
            }

            return count;
        }


        /// <summary>
        /// The allocated count comes entirely from AssetDAO's remote-control licensed count; no
        /// other logic is added.
        /// </summary>
        public override int GetAllocatedRemoteControlLicenseCount(DBSession session)
        {
            var count = 0;
            count = AssetDAO.Instance().GetRemoteControlLicensedCount(session);
            return count;
        }


        /// <summary>
        /// Available is total minus allocated, floored at 0: a total of 10 with 4 allocated gives
        /// 6, while a total of 10 with 12 allocated gives -2, which is reported as 0. The two
        /// counts come from separate calls, one after the other.
        /// </summary>
        public override int GetAvailableRemoteControlLicenseCount(DBSession session)
        {
            var count = 0;
            count = GetTotalRemoteControlLicenseCount(session) - GetAllocatedRemoteControlLicenseCount(session);

            if (count < 0)
            {
                count = 0;
            }

            return count;
        }


        /// <summary>
        /// Picks the view and stylesheet by asset kind: "assetPreview" with AssetPreview.xsl for
        /// computers, otherwise "nonPCAssetPreview" with NonPCAssetPreview.xsl. An Administration
        /// service opened with the session's credentials builds the report for assetId and is
        /// disposed after the call.
        /// </summary>
        public override string GetAssetPreview(
            DBSession dbSession, int assetId, bool isComputer)
        {
            using (var service = Administration.AdministrationFactory
                .GetInstance(dbSession.Credentials))
                return service.GetPreviewReport(dbSession,
                    "BrariVan.Application.TechnicianClient.PreviewPane",
                    "inventory",                    
                     isComputer ? "assetPreview" : "nonPCAssetPreview",
                    isComputer ? "AssetPreview.xsl" : "NonPCAssetPreview.xsl", assetId);
        }

        #endregion


 

        #region IServiceImpl Members

        /// <summary>
        /// Backed by _creationStrategyType; any caller can read it, but only code in this assembly
        /// can set it.
        /// </summary>
        public InstanceCreationStrategyType CreationStrategyType
        {
            get
            {
                return _creationStrategyType;
            }
            internal set
            {
                _creationStrategyType = value;
            }
        }

        /// <summary>
        /// Logs through InfoForce, clears _isInitialized and then calls OnInit, so initialization
        /// runs again even if it has already run.
        /// </summary>
        public override void OnReinit(object initData)
        {
            Log.InfoForce(ServiceLoggingCategory, "Reinitializing Inventory Service...");
            _isInitialized = false;
            OnInit(initData);
        }

        /// <summary>
        /// Stores and returns _observer with no checks, so a null assignment is kept as given.
        /// </summary>
        public override AbstractInventoryObserver Observer
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return _observer;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
                _observer = value;
            }
        }

        /// <summary>
        /// Always reads as "N/A"; the setter discards the assigned value, so a write has no effect
        /// on later reads.
        /// </summary>
        public override string Host
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return "N/A";
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
            }
        }

        /// <summary>
        /// Like Host, Port returns a fixed -1 and its setter ignores any assigned value.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        public override int Port
        {
            [System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return -1;
            }
            [System.Diagnostics.DebuggerNonUserCode]
            set
            {
            }
        }

        #endregion

        #region Autogenerated Methods and Property Accessor Methods

        #region AuditedFile
        /// <summary>
        /// This method and every one below pass straight to a DAO singleton under one exception
        /// rule. A BaseException is rethrown by a bare throw, keeping its stack trace, and anything
        /// else is wrapped in a new InventoryException, so callers see either the framework
        /// exception unchanged or an InventoryException.
        /// </summary>
        public override AuditedFileCollection GetFiles(DBSession session, int assetId, SoftwareStatusCategorization softwareStatusCategorization)
        {
            try
            {
                return AssetDAO.Instance().GetFiles(session, assetId, softwareStatusCategorization);
            }
            catch (BaseException)
            {
                // This catch must stay above catch (Exception): C# rejects a specific catch placed
                // after a general one, and it keeps framework exceptions from being wrapped.
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }
        #endregion

        #region Asset

        #region Get many
        /// <summary>
        /// Returns the assets that AssetDAO links to the given file id.
        /// </summary>
        public override AssetCollection GetAllAssetsByFileId(DBSession session, int fileId)
        {
            try
            {
                return AssetDAO.Instance().GetAllByFileId(session, fileId);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Returns the info form of every asset; Convert below turns a single AssetInfo into a full
        /// Asset.
        /// </summary>
        public override AssetInfoCollection GetAllAssetInfos(DBSession session)
        {
            try
            {
                return AssetDAO.Instance().GetAllInfos(session);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Returns the assets that AssetDAO reports as ignored.
        /// </summary>
        public override AssetCollection GetIgnoredAssets(DBSession session)
        {
            try
            {
                return AssetDAO.Instance().GetIgnored(session);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }

        #endregion

        #region Get by id
        /// <summary>
        /// Retrieves only the info form for the id; GetAsset returns the full object.
        /// </summary>
        public override AssetInfo GetAssetInfo(DBSession session, object id)
        {
            try
            {
                return AssetDAO.Instance().RetrieveInfo(session, id);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }


        /// <summary>
        /// The DAO's bool result is returned as it stands; UnlockAsset is the matching call for the
        /// same object.
        /// </summary>
        public override bool LockAsset(DBSession session, Asset lockableObject)
        {
            try
            {
                return AssetDAO.Instance().Lock(session, lockableObject);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }


        /// <summary>
        /// The DAO's bool result is returned unchanged, just as in LockAsset.
        /// </summary>
        public override bool UnlockAsset(DBSession session, Asset lockableObject)
        {
            try
            {
                return AssetDAO.Instance().Unlock(session, lockableObject);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }
        /// <summary>
        /// Returns the full assets that AssetDAO associates with the given user.
        /// </summary>
        public override AssetCollection GetAssociatedAssets(DBSession session, User user)
        {
            try
            {
                return AssetDAO.Instance().GetAssociatedAssets(session, user);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }
        #endregion

        #region Get custom
        /// <summary>
        /// The overload is chosen by argument type: this one selects infos by an id collection, the
        /// next one by user.
        /// </summary>
        public override AssetInfoCollection GetAssetInfos(DBSession session, AssetInfoIdCollection ids)
        {
            try
            {
                return AssetDAO.Instance().GetInfos(session, ids);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Returns the info records that AssetDAO associates with the given user.
        /// </summary>
        public override AssetInfoCollection GetAssetInfos(DBSession session, User user)
        {
            try
            {
                return AssetDAO.Instance().GetInfos(session, user);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Turns an AssetInfo into a full Asset through the DAO; a separate overload below does the
        /// same for asset types.
        /// </summary>
        public override Asset Convert(DBSession session, AssetInfo info)
        {
            try
            {
                return AssetDAO.Instance().Convert(session, info);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Takes a DateTime directly, unlike the dashboard counters, so no string parsing or
        /// dialect formatting happens on this path.
        /// </summary>
        public override AssetCollection GetMissingAssets(DBSession session, DateTime missingDate)
        {
            try
            {
                return AssetDAO.Instance().GetMissing(session, missingDate);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Returns the DAO's non-generic IList of computer asset ids as it stands.
        /// </summary>
        public override IList GetAllComputerAssetIds(DBSession session)
        {
            try
            {
                return AssetDAO.Instance().GetAllComputerAssetIds(session);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }

        /// <summary>
        /// The id list and target system type id go to the DAO unchanged, and its IdCollection is
        /// returned.
        /// </summary>
        public override IdCollection FindAssetsWithSystemTypeToChangeForAssetList(DBSession session, IdCollection ids, int systemTypeId)
        {
            try
            {
                return AssetDAO.Instance().FindAssetsWithSystemTypeToChangeForAssetList(session, ids, systemTypeId);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }
        #endregion

        #region Retrieving full objects
        /// <summary>
        /// Retrieves the full asset with the DAO's default Retrieve; the overload below passes a
        /// lock flag as well.
        /// </summary>
        public override Asset GetAsset(DBSession session, object id)
        {
            try
            {
                return AssetDAO.Instance().Retrieve(session, id);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }
        /// <summary>
        /// The obtainLock flag is passed to AssetDAO.Retrieve without change.
        /// </summary>
        public override Asset GetAsset(DBSession session, object id, bool obtainLock)
        {
            try
            {
                return AssetDAO.Instance().Retrieve(session, id, obtainLock);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }
        #endregion
        #endregion

        #region AssetPermission
        /// <summary>
        /// Fetches permissions for the given asset ids from AssetPermissionDAO.
        /// </summary>
        public override AssetPermissionCollection GetAssetPermissions(DBSession session, IdCollection ids)
        {
            try
            {
                return AssetPermissionDAO.Instance().Get(session, ids);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }
        #endregion

        #region AssetType

        #region Get many
        /// <summary>
        /// Matches asset types by name alone; the next method also restricts by parent.
        /// </summary>
        public override AssetTypeCollection FindAssetTypesByName(DBSession session, string name)
        {
            try
            {
                return AssetTypeDAO.Instance().FindByName(session, name);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }

        /// <summary>
        /// The parent goes to the DAO as an object, untyped, as the caller supplied it.
        /// </summary>
        public override AssetTypeCollection FindAssetTypesByNameAndParent(DBSession session, string name, object parent)
        {
            try
            {
                return AssetTypeDAO.Instance().FindByNameAndParent(session, name, parent);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Returns every asset type; GetAllAssetTypeInfos returns their info form instead.
        /// </summary>
        public override AssetTypeCollection GetAllAssetTypes(DBSession session)
        {
            try
            {
                return AssetTypeDAO.Instance().GetAll(session);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Returns the info form of every asset type from AssetTypeDAO.
        /// </summary>
        public override AssetTypeInfoCollection GetAllAssetTypeInfos(DBSession session)
        {
            try
            {
                return AssetTypeDAO.Instance().GetAllInfos(session);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }

        #endregion

        #region Get by id
        /// <summary>
        /// Retrieves the full asset type for the id.
        /// </summary>
        public override AssetType GetAssetType(DBSession session, object id)
        {
            try
            {
                return AssetTypeDAO.Instance().Retrieve(session, id);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Retrieves only the asset-type info for the id.
        /// </summary>
        public override AssetTypeInfo GetAssetTypeInfo(DBSession session, object id)
        {
            try
            {
                return AssetTypeDAO.Instance().RetrieveInfo(session, id);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }
        #endregion

        #region Get custom
        /// <summary>
        /// Turns an AssetTypeInfo into a full AssetType through AssetTypeDAO.
        /// </summary>
        public override AssetType Convert(DBSession session, AssetTypeInfo info)
        {
            try
            {
                return AssetTypeDAO.Instance().Convert(session, info);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Saving is done entirely by AssetTypeDAO.Persist; nothing is returned.
        /// </summary>
        public override void PersistAssetType(DBSession session, AssetType o)
        {
            try
            {
                AssetTypeDAO.Instance().Persist(session, o);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }

        /// <summary>
        /// Returns the asset types that AssetTypeDAO reports as roots.
        /// </summary>
        public override AssetTypeCollection GetRootAssetTypes(DBSession session)
        {
            try
            {
                return AssetTypeDAO.Instance().GetRoots(session);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }
        #endregion

        #endregion

        #region Audit
        /// <summary>
        /// Retrieves one audit by id from AuditDAO.
        /// </summary>
        public override Audit GetAudit(DBSession session, object id)
        {
            try
            {
                return AuditDAO.Instance().Retrieve(session, id);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }
        #endregion

        #region AuditQueue
        /// <summary>
        /// Retrieves one audit-queue entry by id from AuditQueueDAO.
        /// </summary>
        public override AuditQueue GetAuditQueue(DBSession session, object id)
        {
            try
            {
                return AuditQueueDAO.Instance().Retrieve(session, id);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }

        #endregion

        #region AuditedFile
        /// <summary>
        /// Saves the audited file through AuditedFileDAO.Persist.
        /// </summary>
        public override void PersistAuditedFile(DBSession session, AuditedFile o)
        {
            try
            {
                AuditedFileDAO.Instance().Persist(session, o);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }
        #endregion

        #region AuditedSoftware
        /// <summary>
        /// Saves the audited software record through AuditedSoftwareDAO.Persist.
        /// </summary>
        public override void PersistAuditedSoftware(DBSession session, AuditedSoftware o)
        {
            try
            {
                AuditedSoftwareDAO.Instance().Persist(session, o);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }

        /// <summary>
        /// The licensed installation count for the program comes from AuditedSoftwareDAO, with no
        /// extra logic.
        /// </summary>
        public override int GetLicensedProgramInstallationsCount(DBSession session, int programId)
        {
            try
            {
                return AuditedSoftwareDAO.Instance().GetLicensedProgramInstallationsCount(session, programId);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }
        /// <summary>
        /// The unlicensed counterpart of GetLicensedProgramInstallationsCount, also taken from
        /// AuditedSoftwareDAO.
        /// </summary>
        public override int GetUnLicensedProgramInstallationsCount(DBSession session, int programId)
        {
            try
            {
                return AuditedSoftwareDAO.Instance().GetUnLicensedProgramInstallationsCount(session, programId);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }
        #endregion

        #region AutoLogEntry
        /// <summary>
        /// Returns every asset auto-log entry from AssetAutoLogEntryDAO.
        /// </summary>
        public override AssetAutoLogEntryCollection GetAllAutoLogEntries(DBSession session)
        {
            try
            {
                return AssetAutoLogEntryDAO.Instance().GetAll(session);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }
        /// <summary>
        /// Returns only the entries for the given asset id, through GetByAssetId.
        /// </summary>
        public override AutoLogEntryCollection GetAllAssetAutoLogEntries(DBSession session, int assetId)
        {
            try
            {
                return AssetAutoLogEntryDAO.Instance().GetByAssetId(session, assetId);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }
        #endregion

        #region File

        #region Get many
        /// <summary>
        /// Fetches the files for the given ids; the other GetFiles overload takes an asset id
        /// instead.
        /// </summary>
        public override FileCollection GetFiles(DBSession session, IdCollection ids)
        {
            try
            {
                return FileDAO.Instance().Get(session, ids);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }
        #endregion

        #region Get by id
        /// <summary>
        /// Retrieves one file by id from FileDAO.
        /// </summary>
        public override File GetFile(DBSession session, object id)
        {
            try
            {
                return FileDAO.Instance().Retrieve(session, id);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }
        #endregion

        #region Persistance
        /// <summary>
        /// Saves the file through FileDAO.Persist.
        /// </summary>
        public override void PersistFile(DBSession session, File o)
        {
            try
            {
                FileDAO.Instance().Persist(session, o);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }
        #endregion

        #region Get custom
        /// <summary>
        /// Returns FileDAO's licensed installation count for the file id.
        /// </summary>
        public override int GetLicensedFileInstallationsCount(DBSession session, int fileId)
        {
            try
            {
                return FileDAO.Instance().GetLicensedFileInstallationsCount(session, fileId);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }
        /// <summary>
        /// Returns FileDAO's unlicensed installation count for the file id.
        /// </summary>
        public override int GetUnLicensedFileInstallationsCount(DBSession session, int fileId)
        {
            try
            {
                return FileDAO.Instance().GetUnLicensedFileInstallationsCount(session, fileId);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }
        #endregion
        #endregion

        #region InstalledSoftware

        #region Get many
        /// <summary>
        /// Fetches installed-software records for the given ids from InstalledSoftwareDAO.
        /// </summary>
        public override InstalledSoftwareCollection GetInstalledSoftwares(DBSession session, IdCollection ids)
        {
            try
            {
                return InstalledSoftwareDAO.Instance().Get(session, ids);
            }
            catch (BaseException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new InventoryException(e);
            }
        }
        #endregion
        #endregion

        #endregion
    }
}
