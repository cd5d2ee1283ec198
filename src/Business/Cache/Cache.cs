/*
 * Keeps one process-wide copy of all asset types and one of all asset type infos. Each copy is
 * reloaded with the caller's credentials when DataAccess's change version for AssetType differs
 * from the version stored with it. The dictionary is static, so every Cache returned by
 * CacheFactory shares the same entries.
 */
using System;
using System.Collections.Concurrent;
using BrariVan.Core.BOM.Inventory;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using BrariVan.Core.DAO.Inventory;

namespace BrariVan.Business.Cache
{
    public enum CachedEntityType
    {
        AssetTypeEntityType,
        AssetTypeInfoEntityType
    }

    /// <summary>
    /// Entities read once and kept for the process; an entry is dropped when entities of its type
    /// are written (DataAccess's change version of that type moves on).
    /// </summary>
    public class Cache : IDisposable
    {
        private static readonly ConcurrentDictionary<CachedEntityType, Tuple<long, object>> _entries =
            new ConcurrentDictionary<CachedEntityType, Tuple<long, object>>();

        /// <summary>
        /// Outside the assembly, instances come only from CacheFactory, which ignores the
        /// credentials it is given.
        /// </summary>
        internal Cache()
        {
        }

        public object GetEntities(CachedEntityType entityType, SecurityCredentials credentials)
        {
            // Both entry kinds are checked against the AssetType version, since both are loaded
            // through AssetTypeDAO.
            long version = DataAccess.GetChangeVersion(typeof(AssetType));
            Tuple<long, object> entry;
            // The version is read before the reload, so a write that lands during the query leaves
            // the stored version behind and the next call loads again.
            if (!_entries.TryGetValue(entityType, out entry) || entry.Item1 != version)
            {
                using (DBSession session = DBSession.OpenNew(credentials).Connect())
                {
                    object entities = entityType == CachedEntityType.AssetTypeEntityType
                        ? (object)AssetTypeDAO.Instance().GetAll(session)
                        : AssetTypeDAO.Instance().GetAllInfos(session);
                    entry = Tuple.Create(version, entities);
                }
                _entries[entityType] = entry;
            }
            return entry.Item2;
        }

        public void Dispose()
        {
        }
    }

    public static class CacheFactory
    {
        public static Cache GetInstance(SecurityCredentials credentials)
        {
            return new Cache();
        }
    }
}
