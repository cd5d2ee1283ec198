// Stand-in for the server's sign-in service, which is not rebuilt here. Authenticate returns the
// credentials of the technician whose login is the component's name, read from the database,
// without checking a password.
using System;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using BrariVan.Core.DAO;
using BrariVan.Framework.Component;

namespace BrariVan.Core.Security
{
    public class Security : IDisposable
    {
        public object Authenticate(ComponentName componentName)
        {
            using (DBSession session = DBSession.OpenNew(null).Connect())
            {
                SecurityCredentials credentials = TechnicianDAO.Instance().GetByLogin(session, componentName.Name);
                if (credentials == null)
                {
                    throw new SecurityException(SecurityErrorCode.UnknownLogin, componentName.Name);
                }
                return credentials;
            }
        }

        public void Dispose()
        {
        }

        private class TechnicianDAO : BaseDAO<TechnicianDAO>
        {
            public SecurityCredentials GetByLogin(DBSession session, string loginName)
            {
                return Query(session, "SELECT TECHNICIANID, LOGINNAME, FULLNAME FROM TECHNICIAN WHERE LOGINNAME = @login",
                    row => new SecurityCredentials(row.GetInt32(0), row.GetString(1), row.GetString(2)),
                    new DBParameter("login", loginName)).Find(credentials => true);
            }
        }
    }

    public static class SecurityFactory
    {
        public static Security GetInstance()
        {
            return new Security();
        }
    }
}
