using System;
using BrariVan.Core.BOM.Administration;
using BrariVan.Core.Credential;
using BrariVan.Core.DAO.Administration;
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

        /// <summary>The user the info stands for, read from the database.</summary>
        public User Convert(DBSession session, UserInfo userInfo)
        {
            return UserDAO.Instance().Retrieve(session, userInfo.Id);
        }

        /// <summary>
        /// True when setting the department should also set the asset's department number: the
        /// department has a number of its own (DEPARTMENT.DEPARTMENTNUMBER) and the current number
        /// is another one or none. A department without a number leaves the number alone.
        /// </summary>
        public bool CanDepartmentPopulateDepartmentNumber(DepartmentInfo department, DepartmentNumberInfo currentDepartmentNumber)
        {
            return department != null && !string.IsNullOrEmpty(department.Number)
                && (currentDepartmentNumber == null || currentDepartmentNumber.Number != department.Number);
        }

        /// <summary>
        /// True when setting the department number should also set the asset's department (to the
        /// department that has that number): the asset has no department yet, or its department has
        /// a number of its own that differs. A department without a number of its own goes with any
        /// number, so it is kept.
        /// </summary>
        public bool CanDepartmentNumberPopulateDepartment(DepartmentInfo currentDepartment, DepartmentNumberInfo departmentNumber)
        {
            if (departmentNumber == null || string.IsNullOrEmpty(departmentNumber.Number))
            {
                return false;
            }
            return currentDepartment == null || string.IsNullOrEmpty(currentDepartment.Name)
                || (!string.IsNullOrEmpty(currentDepartment.Number) && currentDepartment.Number != departmentNumber.Number);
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
