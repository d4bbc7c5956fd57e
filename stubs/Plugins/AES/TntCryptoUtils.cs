// Stands in for the AES helper (namespace AES, TntCryptoUtils) that the game's net code uses:
// AES-128-CBC, key = first 16 bytes of SHA-256 of the UTF-16LE password, zero IV, PKCS7.
using System;
using System.Security.Cryptography;
using System.Text;

namespace AES
{
    public static class TntCryptoUtils
    {
        public static byte[] AES128_Encrypt(byte[] data, string password)
        {
            using (Aes aes = CreateAes(password))
            {
                return aes.EncryptCbc(data, new byte[16], PaddingMode.PKCS7);
            }
        }

        public static byte[] AES128_Decrypt(byte[] data, string password)
        {
            using (Aes aes = CreateAes(password))
            {
                return aes.DecryptCbc(data, new byte[16], PaddingMode.PKCS7);
            }
        }

        static Aes CreateAes(string password)
        {
            byte[] hash = SHA256.HashData(Encoding.Unicode.GetBytes(password));
            byte[] key = new byte[16];
            Array.Copy(hash, key, 16);
            Aes aes = Aes.Create();
            aes.Key = key;
            return aes;
        }
    }
}
