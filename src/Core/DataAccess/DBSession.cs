using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using BrariVan.Core.Credential;
using Npgsql;

namespace BrariVan.Core.DataAccess
{
    /// <summary>
    /// A database session for one caller: an Npgsql connection, its open transaction, and the unit
    /// of work. Entities that DAOs load or persist in the session are tracked; SaveChanges (and
    /// CommitTransaction, before it commits) writes every tracked entity back through its DAO.
    /// A child session shares its parent's connection and transaction but tracks its own entities.
    /// </summary>
    public class DBSession : IDisposable
    {
        private static readonly ConcurrentDictionary<Type, IEntityPersister> _persisters = new ConcurrentDictionary<Type, IEntityPersister>();

        private readonly DBSession _parent;
        private readonly List<KeyValuePair<object, IEntityPersister>> _tracked = new List<KeyValuePair<object, IEntityPersister>>();
        private NpgsqlConnection _connection;
        private NpgsqlTransaction _transaction;

        static DBSession()
        {
            // Timestamps are stored without time zone, whatever the DateTime's Kind.
            AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
        }

        private DBSession(SecurityCredentials credentials, DBSession parent)
        {
            Credentials = credentials;
            _parent = parent;
            NonProviderCommandTimeout = parent != null ? parent.NonProviderCommandTimeout : DataAccess.ConfigurationManager.NHibernate.CommandTimeout;
        }

        /// <summary>A session for the caller, not yet connected.</summary>
        public static DBSession OpenNew(SecurityCredentials credentials)
        {
            return new DBSession(credentials, null);
        }

        public SecurityCredentials Credentials { get; private set; }

        /// <summary>The command timeout in seconds.</summary>
        public int NonProviderCommandTimeout { get; set; }

        /// <summary>The open transaction, or null when none is open.</summary>
        public object CurrentTransaction
        {
            get { return _parent != null ? _parent.CurrentTransaction : _transaction; }
        }

        /// <summary>Opens the connection and returns this session.</summary>
        public DBSession Connect()
        {
            if (_parent == null && _connection == null)
            {
                _connection = new NpgsqlConnection(DataAccess.ConfigurationManager.NHibernate.ConnectionString);
                _connection.Open();
            }
            return this;
        }

        /// <summary>A session on the same connection and transaction, with its own tracked entities.</summary>
        public DBSession OpenChild()
        {
            return new DBSession(Credentials, this);
        }

        /// <summary>Opens a transaction; while one is open, work goes on in it.</summary>
        public void BeginTransaction()
        {
            if (_parent != null)
            {
                _parent.BeginTransaction();
                return;
            }
            if (_transaction == null)
            {
                _transaction = Connection.BeginTransaction();
            }
        }

        /// <summary>Writes the tracked entities, then commits.</summary>
        public void CommitTransaction()
        {
            SaveChanges();
            if (_parent != null)
            {
                _parent.CommitTransaction();
                return;
            }
            NpgsqlTransaction transaction = _transaction;
            _transaction = null;
            transaction.Commit();
            transaction.Dispose();
        }

        public void RollbackTransaction()
        {
            if (_parent != null)
            {
                _parent.RollbackTransaction();
                return;
            }
            NpgsqlTransaction transaction = _transaction;
            _transaction = null;
            if (transaction != null)
            {
                transaction.Rollback();
                transaction.Dispose();
            }
        }

        /// <summary>Writes every tracked entity back through its DAO.</summary>
        public void SaveChanges()
        {
            foreach (KeyValuePair<object, IEntityPersister> entry in _tracked.ToList())
            {
                entry.Value.Persist(this, entry.Key);
            }
        }

        /// <summary>Starts tracking the entity, or each entity of a collection.</summary>
        public void Attach(object entity)
        {
            foreach (object item in Entities(entity))
            {
                IEntityPersister persister = FindPersister(item.GetType());
                if (persister == null)
                {
                    throw new InvalidOperationException("No DAO persists " + item.GetType().FullName);
                }
                Track(item, persister);
            }
        }

        /// <summary>Stops tracking the entity, or each entity of a collection.</summary>
        public void Detach(object entity)
        {
            foreach (object item in Entities(entity))
            {
                _tracked.RemoveAll(entry => ReferenceEquals(entry.Key, item));
            }
        }

        /// <summary>Rolls back an open transaction and closes the connection; closing twice does nothing.</summary>
        public void Close()
        {
            _tracked.Clear();
            if (_parent != null || _connection == null)
            {
                return;
            }
            try
            {
                RollbackTransaction();
            }
            finally
            {
                _connection.Dispose();
                _connection = null;
            }
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>Called by each DAO for the entity type it persists.</summary>
        internal static void RegisterPersister(Type entityType, IEntityPersister persister)
        {
            _persisters[entityType] = persister;
        }

        internal void Track(object entity, IEntityPersister persister)
        {
            if (!_tracked.Any(entry => ReferenceEquals(entry.Key, entity)))
            {
                _tracked.Add(new KeyValuePair<object, IEntityPersister>(entity, persister));
            }
        }

        /// <summary>A command on this session's connection, in its transaction, with its timeout.</summary>
        internal NpgsqlCommand CreateCommand(string sql)
        {
            NpgsqlCommand command = new NpgsqlCommand(sql, Connection, (NpgsqlTransaction)CurrentTransaction);
            command.CommandTimeout = NonProviderCommandTimeout;
            return command;
        }

        private NpgsqlConnection Connection
        {
            get
            {
                NpgsqlConnection connection = _parent != null ? _parent.Connection : _connection;
                if (connection == null)
                {
                    throw new InvalidOperationException("The session is not connected.");
                }
                return connection;
            }
        }

        private static IEnumerable<object> Entities(object entity)
        {
            if (entity is IEnumerable && FindPersister(entity.GetType()) == null)
            {
                return ((IEnumerable)entity).Cast<object>().ToList();
            }
            return new[] { entity };
        }

        private static IEntityPersister FindPersister(Type type)
        {
            for (Type current = type; current != null; current = current.BaseType)
            {
                IEntityPersister persister;
                if (_persisters.TryGetValue(current, out persister))
                {
                    return persister;
                }
            }
            return null;
        }
    }
}
