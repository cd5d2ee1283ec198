using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BrariVan.Core.DataAccess;
using Npgsql;

namespace BrariVan.Core.DAO
{
    /// <summary>
    /// Base of the DAOs: the singleton accessor (XxxDAO.Instance()) and parameterised SQL on the
    /// session's connection.
    /// </summary>
    public abstract class BaseDAO<TDao> where TDao : BaseDAO<TDao>, new()
    {
        private static readonly TDao _instance = new TDao();

        public static TDao Instance()
        {
            return _instance;
        }

        /// <summary>Maps each row of the query.</summary>
        protected static List<T> Query<T>(DBSession session, string sql, Func<IDataRecord, T> map, params DBParameter[] parameters)
        {
            List<T> result = new List<T>();
            using (NpgsqlCommand command = CreateCommand(session, sql, parameters))
            using (NpgsqlDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    result.Add(map(reader));
                }
            }
            return result;
        }

        /// <summary>The first column of the first row (null for none or NULL); 64-bit integers that fit as Int32.</summary>
        protected static object ExecuteScalar(DBSession session, string sql, params DBParameter[] parameters)
        {
            using (NpgsqlCommand command = CreateCommand(session, sql, parameters))
            {
                return DataAccess.DataAccess.Normalize(command.ExecuteScalar());
            }
        }

        /// <summary>Runs the statement and returns the affected rows.</summary>
        protected static int Execute(DBSession session, string sql, params DBParameter[] parameters)
        {
            using (NpgsqlCommand command = CreateCommand(session, sql, parameters))
            {
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>Maps each row of the query into the collection, which it returns.</summary>
        protected static TCollection QueryInto<TCollection, T>(DBSession session, TCollection collection, string sql, Func<IDataRecord, T> map,
            params DBParameter[] parameters) where TCollection : List<T>
        {
            collection.AddRange(Query(session, sql, map, parameters));
            return collection;
        }

        /// <summary>The COUNT(*) (or other integer) the query returns.</summary>
        protected static int Count(DBSession session, string sql, params DBParameter[] parameters)
        {
            return Convert.ToInt32(ExecuteScalar(session, sql, parameters));
        }

        /// <summary>The value found; ObjectNotFoundException(entityName, key) when it is null.</summary>
        protected static T Found<T>(T found, string entityName, object key) where T : class
        {
            if (found == null)
            {
                throw new ObjectNotFoundException(entityName, key);
            }
            return found;
        }

        /// <summary>
        /// Inserts the row when id is 0 (insertSql returns the new id) or else updates it (updateSql
        /// also gets @id); returns the id. ObjectNotFoundException(entityName, id) when the update finds no row.
        /// </summary>
        protected static int InsertOrUpdate(DBSession session, string entityName, int id, string insertSql, string updateSql,
            params DBParameter[] values)
        {
            if (id == 0)
            {
                return Convert.ToInt32(ExecuteScalar(session, insertSql, values));
            }
            ExecuteById(session, entityName, id, updateSql, values);
            return id;
        }

        /// <summary>Runs the statement with the values and @id; ObjectNotFoundException(entityName, id) when it affects no row.</summary>
        protected static void ExecuteById(DBSession session, string entityName, int id, string sql, params DBParameter[] values)
        {
            if (Execute(session, sql, values.Concat(new[] { new DBParameter("id", id) }).ToArray()) == 0)
            {
                throw new ObjectNotFoundException(entityName, id);
            }
        }

        private static NpgsqlCommand CreateCommand(DBSession session, string sql, DBParameter[] parameters)
        {
            NpgsqlCommand command = session.CreateCommand(sql);
            foreach (DBParameter parameter in parameters)
            {
                command.Parameters.Add(DataAccess.DataAccess.CreateParameter(parameter.Name, parameter.Value));
            }
            return command;
        }
    }

    /// <summary>
    /// A DAO that persists TEntity: the session's unit of work writes tracked entities of that
    /// type back through Persist.
    /// </summary>
    public abstract class BaseDAO<TDao, TEntity> : BaseDAO<TDao>, IEntityPersister
        where TDao : BaseDAO<TDao, TEntity>, new()
        where TEntity : class
    {
        protected BaseDAO()
        {
            DBSession.RegisterPersister(typeof(TEntity), this);
        }

        public abstract void Persist(DBSession session, TEntity entity);

        void IEntityPersister.Persist(DBSession session, object entity)
        {
            Persist(session, (TEntity)entity);
        }

        /// <summary>Tracks the entity in the session and returns it.</summary>
        protected TEntity Track(DBSession session, TEntity entity)
        {
            if (entity != null)
            {
                session.Track(entity, this);
            }
            return entity;
        }

        /// <summary>
        /// InsertOrUpdate of a TEntity row (the exception names the type), then MarkStale; returns the id.
        /// </summary>
        protected static int InsertOrUpdate(DBSession session, int id, string insertSql, string updateSql, params DBParameter[] values)
        {
            id = InsertOrUpdate(session, typeof(TEntity).Name, id, insertSql, updateSql, values);
            MarkStale();
            return id;
        }

        /// <summary>The entity of the query's first row, tracked; ObjectNotFoundException(type name, id) when there is none.</summary>
        protected TEntity RetrieveOne(DBSession session, string sql, Func<IDataRecord, TEntity> map, object id, params DBParameter[] parameters)
        {
            return Track(session, Found(Query(session, sql, map, parameters).FirstOrDefault(), typeof(TEntity).Name, id));
        }

        /// <summary>
        /// Deletes the entity's row (deleteSql gets @id), detaches it from the session and marks
        /// TEntity stale; ObjectNotFoundException(type name, id) when there is no row.
        /// </summary>
        protected static void DeleteRow(DBSession session, TEntity entity, int id, string deleteSql)
        {
            ExecuteById(session, typeof(TEntity).Name, id, deleteSql);
            session.Detach(entity);
            MarkStale();
        }

        /// <summary>Drops cached copies of TEntity after a write.</summary>
        protected static void MarkStale()
        {
            DataAccess.DataAccess.MarkStale(typeof(TEntity));
        }
    }
}
