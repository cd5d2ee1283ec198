using System;
using BrariVan.Core.BOM;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;

namespace BrariVan.Business.SoftwareLicensing
{
    /// <summary>The SoftwareLicensing component: software titles' assets and title locks.</summary>
    public class SoftwareLicensing : IDisposable
    {
        private readonly SecurityCredentials _credentials;

        internal SoftwareLicensing(SecurityCredentials credentials)
        {
            _credentials = credentials;
        }

        public IdCollection GetSoftwareTitleIdsAssociatedWithAssets(DBSession session, IdCollection assetIds)
        {
            throw new NotImplementedException("J12");
        }

        public IdCollection GetAssetIdsAssociatedWithSoftwareTitles(DBSession session, IdCollection titleIds)
        {
            throw new NotImplementedException("J12");
        }

        public void BatchLockSoftwareTitles(DBSession session, IdCollection titleIds, ref IdCollection failedToLockTitleIds)
        {
            throw new NotImplementedException("J12");
        }

        public void BatchUnLockSoftwareTitles(DBSession session, IdCollection titleIds, ref IdCollection failedToUnlockTitleIds)
        {
            throw new NotImplementedException("J12");
        }

        public void Dispose()
        {
        }
    }

    public static class SoftwareLicensingFactory
    {
        public static SoftwareLicensing GetInstance(SecurityCredentials credentials)
        {
            return new SoftwareLicensing(credentials);
        }
    }
}
