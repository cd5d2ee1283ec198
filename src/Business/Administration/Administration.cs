using System;
using BrariVan.Business.Inventory;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Business.Administration
{
    /// <summary>The Administration component: users, departments and the asset preview report.</summary>
    public class Administration : IDisposable
    {
        private readonly SecurityCredentials _credentials;

        internal Administration(SecurityCredentials credentials)
        {
            _credentials = credentials;
        }

        public User Convert(DBSession session, UserInfo userInfo)
        {
            throw new NotImplementedException("J8");
        }

        public bool CanDepartmentPopulateDepartmentNumber(DepartmentInfo department, DepartmentNumberInfo currentDepartmentNumber)
        {
            throw new NotImplementedException("J8");
        }

        public bool CanDepartmentNumberPopulateDepartment(DepartmentInfo currentDepartment, DepartmentNumberInfo departmentNumber)
        {
            throw new NotImplementedException("J8");
        }

        public string GetPreviewReport(DBSession session, string a, string b, string c, string d, int e)
        {
            throw new NotImplementedException("J9");
        }

        public void Dispose()
        {
        }
    }

    public static class AdministrationFactory
    {
        public static Administration GetInstance(SecurityCredentials credentials)
        {
            return new Administration(credentials);
        }
    }

    public class AdministrationException : BaseException
    {
        public AdministrationException(Exception innerException, ErrorCode errorCode, params object[] args)
            : base(innerException, errorCode, args)
        {
        }
    }
}
