using System;
using System.Collections.Generic;
using System.Data;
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

        /// <summary>Drops cached copies of TEntity after a write.</summary>
        protected static void MarkStale()
        {
            DataAccess.DataAccess.MarkStale(typeof(TEntity));
        }
    }
}
