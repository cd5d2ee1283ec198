using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Core.DataAccess
{
    /// <summary>A DAO was asked for an entity that is not in the database.</summary>
    public class ObjectNotFoundException : BaseException
    {
        public ObjectNotFoundException(string entityName, object id)
            : base(DataAccessErrorCode.ObjectNotFound, entityName, id)
        {
        }
    }
}
