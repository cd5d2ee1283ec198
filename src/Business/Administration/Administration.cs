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

        /// <summary>
        /// The asset's preview as HTML: its fields as XML (a Report element with the namespace,
        /// category and report name as attributes, holding an Asset element) through the XSL file
        /// of that name in the Preview folder.
        /// </summary>
        public string GetPreviewReport(DBSession session, string reportNamespace, string category, string reportName, string xslFileName, int assetId)
        {
            return AssetPreviewReport.Create(session, reportNamespace, category, reportName, xslFileName, assetId);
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
