// Replacement for the barcode device support library, which is not available here: it encrypts a
// device password with AES under a key derived from the given key, and Base64-encodes the result.
using System;
using System.Security.Cryptography;
using System.Text;

namespace TISupport
{
    public class UtilityClass
    {
        public string EncryptBarcodePassword(string plainTextPassword, string encryptionKey)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(encryptionKey));
                aes.IV = MD5.HashData(Encoding.UTF8.GetBytes(encryptionKey));
                byte[] plain = Encoding.UTF8.GetBytes(plainTextPassword);
                return Convert.ToBase64String(aes.EncryptCbc(plain, aes.IV));
            }
        }
    }
}
