namespace BrariVan.Core.DataAccess
{
    /// <summary>Writes an entity back to the database: what a session's unit of work calls on flush.</summary>
    public interface IEntityPersister
    {
        void Persist(DBSession session, object entity);
    }
}
