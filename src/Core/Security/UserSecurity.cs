/*
 * Checks a technician's rights by counting rows in the security group tables. Both public checks
 * go through the nested SecurityDAO. Its Count method opens a new session with the caller's
 * credentials, puts the technician id first among the parameters and returns the scalar count.
 * Null credentials query as technician id 0.
 */
using System;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using BrariVan.Core.DAO;

namespace BrariVan.Core.Security
{
    /// <summary>
    /// Authorisation: a technician's security group grants operations (SECURITYGROUP_OPERATION)
    /// and may restrict the values the technician writes into a field (SECURITYGROUP_RESTRICTION).
    /// </summary>
    public static class UserSecurity
    {
        /// <summary>Throws SecurityException unless the technician's group grants the operation.</summary>
        public static void AssertSecurableOperation(SecurityCredentials credentials, SecurableOperation operation)
        {
            if (SecurityDAO.Instance().CountGrants(credentials, operation.Name) == 0)
            {
                // With null credentials the error carries a null login name.
                throw new SecurityException(SecurityErrorCode.OperationNotGranted, credentials == null ? null : credentials.LoginName, operation.Name);
            }
        }

        /// <summary>True unless the technician's group restricts the field to other values.</summary>
        public static bool IsAuthorized(SecurityCredentials credentials, SecurableData data, SecurableDataPermission permission)
        {
            SecurityDAO dao = SecurityDAO.Instance();
            string field = data.Field.ToString();
            // A field with no restriction rows accepts any value. Otherwise the value must match a
            // row. Example: rows "A" and "B" for the field and value "C" give counts 2 and 0, so
            // the result is false.
            return dao.CountRestrictions(credentials, field, null) == 0 || dao.CountRestrictions(credentials, field, data.Value) > 0;
        }

        private class SecurityDAO : BaseDAO<SecurityDAO>
        {
            public int CountGrants(SecurityCredentials credentials, string operation)
            {
                return Count(credentials,
                    "SELECT COUNT(*) FROM TECHNICIAN t JOIN SECURITYGROUP_OPERATION o ON o.SECURITYGROUPID = t.SECURITYGROUPID " +
                    "WHERE t.TECHNICIANID = @technician AND o.OPERATION = @operation",
                    new DBParameter("operation", operation));
            }

            /// <summary>The group's restrictions on the field; with a value, only those that allow it.</summary>
            public int CountRestrictions(SecurityCredentials credentials, string field, string value)
            {
                // A null value leaves out the VALUE condition, so every restriction on the field
                // is counted.
                return Count(credentials,
                    "SELECT COUNT(*) FROM TECHNICIAN t JOIN SECURITYGROUP_RESTRICTION r ON r.SECURITYGROUPID = t.SECURITYGROUPID " +
                    "WHERE t.TECHNICIANID = @technician AND r.FIELD = @field" + (value == null ? string.Empty : " AND r.VALUE = @value"),
                    new DBParameter("field", field), new DBParameter("value", value));
            }

            private static int Count(SecurityCredentials credentials, string sql, params DBParameter[] parameters)
            {
                // The using block disposes the session once the scalar is read.
                using (DBSession session = DBSession.OpenNew(credentials).Connect())
                {
                    DBParameter[] all = new DBParameter[parameters.Length + 1];
                    // The technician parameter sits at index 0, and the caller's parameters are
                    // copied in after it.
                    all[0] = new DBParameter("technician", credentials == null ? 0 : credentials.TechnicianId);
                    parameters.CopyTo(all, 1);
                    return Convert.ToInt32(ExecuteScalar(session, sql, all));
                }
            }
        }
    }
}
