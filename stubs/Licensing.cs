// Stand-in for the product licensing service, which is not rebuilt here. The product licence is
// never granted: GetLicense returns a licence that is not valid and has 0 of every item.
using System;
using BrariVan.Core.Credential;

namespace BrariVan.Core.Licensing
{
    public enum LicenseItemName
    {
        RemoteControl,
        BarCodeDeviceCount
    }

    public class License
    {
        internal License()
        {
        }

        public bool IsValid
        {
            get { return false; }
        }

        public int GetLicenseItemQuantity(LicenseItemName itemName)
        {
            return 0;
        }
    }

    public class Licensing : IDisposable
    {
        public License GetLicense()
        {
            return new License();
        }

        public void Dispose()
        {
        }
    }

    public static class LicensingFactory
    {
        public static Licensing GetInstance(SecurityCredentials credentials)
        {
            return new Licensing();
        }
    }
}
