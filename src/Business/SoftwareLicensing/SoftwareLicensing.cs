using System;
using System.Collections.Generic;
using BrariVan.Core.BOM;
using BrariVan.Core.Credential;
using BrariVan.Core.DAO;
using BrariVan.Core.DataAccess;
using BrariVan.Utility.Common;

namespace BrariVan.Business.SoftwareLicensing
{
    /// <summary>
    /// The SoftwareLicensing component: which software titles go with which assets (a licence of
    /// the title assigned to the asset, SL_SoftwareTitle_WorkStat, or the title installed on it,
    /// vAsset$SoftwareTitle), and title locks (SL_SoftwareTitleLock). A title lock belongs to a
    /// technician as asset locks do: the same technician gets it again, another one does not; locks
    /// are written on a connection of their own, so they hold across the session's transactions.
    /// </summary>
    public class SoftwareLicensing : IDisposable
    {
        private readonly SecurityCredentials _credentials;

        internal SoftwareLicensing(SecurityCredentials credentials)
        {
            _credentials = credentials;
        }

        /// <summary>The titles associated with any of the assets.</summary>
        public IdCollection GetSoftwareTitleIdsAssociatedWithAssets(DBSession session, IdCollection assetIds)
        {
            ValueUtility.AssertNotNullObject("assetIds", assetIds);
            return SoftwareTitleDAO.Instance().Associations(session, "TitleID", "WS_NUM", assetIds);
        }

        /// <summary>The assets associated with any of the titles.</summary>
        public IdCollection GetAssetIdsAssociatedWithSoftwareTitles(DBSession session, IdCollection titleIds)
        {
            return SoftwareTitleDAO.Instance().Associations(session, "WS_NUM", "TitleID", titleIds);
        }

        /// <summary>
        /// Locks the titles for the component's technician; the ids that failed (held by another
        /// technician, or no such title) are added to failedToLockTitleIds, the others stay locked.
        /// </summary>
        public void BatchLockSoftwareTitles(DBSession session, IdCollection titleIds, ref IdCollection failedToLockTitleIds)
        {
            IdCollection failed = new IdCollection(titleIds);
            if (titleIds.Count > 0)
            {
                failed.Subtract(SoftwareTitleDAO.Instance().Lock(session, TechnicianId(), SecurityCredentials.TechnicianName(_credentials), titleIds));
            }
            Add(ref failedToLockTitleIds, failed);
        }

        /// <summary>Unlocks the titles the component's technician holds; those another technician holds are added to failedToUnlockTitleIds.</summary>
        public void BatchUnLockSoftwareTitles(DBSession session, IdCollection titleIds, ref IdCollection failedToUnlockTitleIds)
        {
            IdCollection heldByOthers = new IdCollection();
            if (titleIds.Count > 0)
            {
                heldByOthers.AddRange(SoftwareTitleDAO.Instance().Unlock(session, TechnicianId(), titleIds));
            }
            Add(ref failedToUnlockTitleIds, heldByOthers);
        }

        public void Dispose()
        {
        }

        private static void Add(ref IdCollection ids, IdCollection more)
        {
            if (ids == null)
            {
                ids = new IdCollection();
            }
            ids.AddRange(more);
        }

        private int TechnicianId()
        {
            return _credentials == null ? 0 : _credentials.TechnicianId;
        }

        private class SoftwareTitleDAO : BaseDAO<SoftwareTitleDAO>
        {
            // Title and asset pairs: a licence of the title assigned to the asset, or the title installed on it.
            private const string AssociationsSQL =
                "SELECT l.TITLEID AS TitleID, a.ws_num AS WS_NUM FROM SL_SoftwareTitle_WorkStat a JOIN SL_License l ON l.LicenseId = a.LicenseId " +
                "UNION SELECT TitleID, ws_num FROM vAsset$SoftwareTitle";

            private const string LockSQL =
                "INSERT INTO SL_SoftwareTitleLock (TitleID, TECHNICIANID, LOCKEDBY, LOCKDATE) " +
                "SELECT id, @technician, @lockedBy, LOCALTIMESTAMP FROM unnest(@ids) AS id " +
                "ON CONFLICT (TitleID) DO UPDATE SET LOCKDATE = EXCLUDED.LOCKDATE WHERE SL_SoftwareTitleLock.TECHNICIANID = EXCLUDED.TECHNICIANID " +
                "RETURNING TitleID";

            /// <summary>The distinct values of the result column over the pairs whose key column is one of the ids.</summary>
            public IdCollection Associations(DBSession session, string resultColumn, string keyColumn, IdCollection ids)
            {
                IdCollection result = new IdCollection();
                if (ids.Count > 0)
                {
                    result.AddRange(Query(session,
                        "SELECT DISTINCT " + resultColumn + " FROM (" + AssociationsSQL + ") p WHERE " + keyColumn + " = ANY(@ids) ORDER BY 1",
                        row => row.GetInt32(0), new DBParameter("ids", ids.ToArray())));
                }
                return result;
            }

            /// <summary>Locks the existing titles among the ids for the technician and returns those it now holds.</summary>
            public List<int> Lock(DBSession session, int technicianId, string lockedBy, IdCollection ids)
            {
                int[] existing = Query(session, "SELECT TitleID FROM SL_SoftwareTitle WHERE TitleID = ANY(@ids)",
                    row => row.GetInt32(0), new DBParameter("ids", ids.ToArray())).ToArray();
                using (DBSession lockSession = DBSession.OpenNew(session.Credentials).Connect())
                {
                    return Query(lockSession, LockSQL, row => row.GetInt32(0),
                        new DBParameter("technician", technicianId), new DBParameter("lockedBy", lockedBy), new DBParameter("ids", existing));
                }
            }

            /// <summary>Deletes the technician's locks on the ids and returns the ids another technician holds.</summary>
            public List<int> Unlock(DBSession session, int technicianId, IdCollection ids)
            {
                using (DBSession lockSession = DBSession.OpenNew(session.Credentials).Connect())
                {
                    DBParameter idArray = new DBParameter("ids", ids.ToArray());
                    Execute(lockSession, "DELETE FROM SL_SoftwareTitleLock WHERE TitleID = ANY(@ids) AND TECHNICIANID = @technician",
                        idArray, new DBParameter("technician", technicianId));
                    return Query(lockSession, "SELECT TitleID FROM SL_SoftwareTitleLock WHERE TitleID = ANY(@ids) ORDER BY TitleID",
                        row => row.GetInt32(0), idArray);
                }
            }
        }
    }

    public static class SoftwareLicensingFactory
    {
        public static SoftwareLicensing GetInstance(SecurityCredentials credentials)
        {
            return new SoftwareLicensing(credentials);
        }
    }
}
