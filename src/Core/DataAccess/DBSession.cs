using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BrariVan.Core.Credential;
using Npgsql;

namespace BrariVan.Core.DataAccess
{
    /// <summary>
    /// A database session for one caller: an Npgsql connection, its open transaction, and the unit
    /// of work. Entities that DAOs load or persist in the session are tracked with a snapshot of
    /// their state; SaveChanges (and CommitTransaction, before it commits) writes back through its
    /// DAO each tracked entity that changed since, so a stale, unchanged copy is never written.
    /// A child session shares its parent's connection and transaction but tracks its own entities.
    /// </summary>
    public class DBSession : IDisposable
    {
        private static readonly ConcurrentDictionary<Type, IEntityPersister> _persisters = new ConcurrentDictionary<Type, IEntityPersister>();

        private readonly DBSession _parent;
        private readonly List<KeyValuePair<object, IEntityPersister>> _tracked = new List<KeyValuePair<object, IEntityPersister>>();
        private readonly Dictionary<object, object[]> _snapshots = new Dictionary<object, object[]>(ReferenceEqualityComparer.Instance);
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

        /// <summary>Opens the connection, naming its technician for the change log, and returns this session.</summary>
        public DBSession Connect()
        {
            if (_parent == null && _connection == null)
            {
                _connection = new NpgsqlConnection(DataAccess.ConfigurationManager.NHibernate.ConnectionString);
                _connection.Open();
                using (NpgsqlCommand command = CreateCommand("SELECT set_config('brarivan.technician', @technician, false)"))
                {
                    command.Parameters.AddWithValue("technician", SecurityCredentials.TechnicianName(Credentials));
                    command.ExecuteScalar();
                }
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

        /// <summary>Writes each tracked entity that changed since it was tracked back through its DAO.</summary>
        public void SaveChanges()
        {
            foreach (KeyValuePair<object, IEntityPersister> entry in _tracked.ToList())
            {
                object[] snapshot;
                if (!_snapshots.TryGetValue(entry.Key, out snapshot) || !snapshot.SequenceEqual(Snapshot(entry.Key)))
                {
                    entry.Value.Persist(this, entry.Key);
                }
            }
        }

        /// <summary>Starts tracking the entity, or each entity of a collection, unless it is tracked already.</summary>
        public void Attach(object entity)
        {
            foreach (object item in Entities(entity))
            {
                IEntityPersister persister = FindPersister(item.GetType());
                if (persister == null)
                {
                    throw new InvalidOperationException("No DAO persists " + item.GetType().FullName);
                }
                if (!_snapshots.ContainsKey(item))
                {
                    Track(item, persister);
                }
            }
        }

        /// <summary>Stops tracking the entity, or each entity of a collection.</summary>
        public void Detach(object entity)
        {
            foreach (object item in Entities(entity))
            {
                _tracked.RemoveAll(entry => ReferenceEquals(entry.Key, item));
                _snapshots.Remove(item);
            }
        }

        /// <summary>Rolls back an open transaction and closes the connection; closing twice does nothing.</summary>
        public void Close()
        {
            _tracked.Clear();
            _snapshots.Clear();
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

        /// <summary>Tracks the entity, just read or written, with a snapshot of its state.</summary>
        internal void Track(object entity, IEntityPersister persister)
        {
            if (!_snapshots.ContainsKey(entity))
            {
                _tracked.Add(new KeyValuePair<object, IEntityPersister>(entity, persister));
            }
            _snapshots[entity] = Snapshot(entity);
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

        /// <summary>
        /// The entity's state: the values of its fields, where another entity counts by reference and
        /// any other object or collection by its content.
        /// </summary>
        private static object[] Snapshot(object entity)
        {
            List<object> values = new List<object>();
            AddState(entity, values, new HashSet<object>(ReferenceEqualityComparer.Instance) { entity });
            return values.ToArray();
        }

        private static void AddState(object value, List<object> values, HashSet<object> visited)
        {
            if (value is IEnumerable)
            {
                List<object> items = ((IEnumerable)value).Cast<object>().ToList();
                values.Add(items.Count);
                items.ForEach(item => AddValue(item, values, visited));
                return;
            }
            for (Type type = value.GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    AddValue(field.GetValue(value), values, visited);
                }
            }
        }

        private static void AddValue(object value, List<object> values, HashSet<object> visited)
        {
            Type type = value == null ? null : value.GetType();
            if (type == null || (type.IsValueType && !type.IsGenericType) || value is string || value is Delegate
                || FindPersister(type) != null || !visited.Add(value))
            {
                values.Add(value);
            }
            else
            {
                AddState(value, values, visited);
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
