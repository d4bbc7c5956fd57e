using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;
using Ionic.Zlib;
using LanmeLor.Engine;

namespace LanmeLor.Memory
{
    public static class EngineTools
    {
        /// <summary>
        /// Key of DecryptionBytes (a placeholder). The bundles are DES-CBC, key = IV = these 8
        /// ASCII bytes, PKCS7 padding, the whole file as one stream; the patch server encrypts
        /// them the same way.
        /// </summary>
        private const string _BytesKey = "<BUNDLE>";

        #region Delphi TDateTime
        /// <summary>
        /// Delphi TDateTime: days since 1899-12-30, the same scale as an OLE Automation date.
        /// </summary>
        public static DateTime DelphiToCSharpTime(this double value)
        {
            return DateTime.FromOADate(value);
        }

        public static double CSharpToDelphiTime(this DateTime value)
        {
            return value.ToOADate();
        }
        #endregion

        #region Bits
        /// <summary>
        /// Bits should be between 0 and 7.
        /// </summary>
        public static bool GetBitsBoolean(this byte value, byte bits)
        {
            return ((value >> bits) & 0x1) == 1;
        }

        public static byte SetBitsBoolean(this byte value, byte bits, bool flag)
        {
            int mask = value;
            if (flag)
            {
                mask |= (1 << bits);
            }
            else
            {
                mask &= ~(1 << bits);
            }
            return (byte)mask;
        }
        #endregion

        #region DES
        /// <summary>
        /// DES-CBC with PKCS7 padding; key and IV are both the first 8 bytes of the UTF-8 key,
        /// padded with zeros when shorter.
        /// </summary>
        private static byte[] DesProc(byte[] data, string key, TDesMode mode)
        {
            byte[] k = new byte[8];
            byte[] src = Encoding.UTF8.GetBytes(key);
            Buffer.BlockCopy(src, 0, k, 0, Math.Min(src.Length, k.Length));

            using (DES des = DES.Create())
            {
                des.Mode = CipherMode.CBC;
                des.Padding = PaddingMode.PKCS7;
                des.Key = k;
                des.IV = k;
                using (ICryptoTransform transform = mode == TDesMode.dmEncry ? des.CreateEncryptor() : des.CreateDecryptor())
                {
                    return transform.TransformFinalBlock(data, 0, data.Length);
                }
            }
        }

        /// <summary>
        /// UTF-8 text, DES (see DesProc), Base64.
        /// </summary>
        public static string EncryptDES(string text, string key)
        {
            return Convert.ToBase64String(DesProc(Encoding.UTF8.GetBytes(text), key, TDesMode.dmEncry));
        }

        public static string DecryptDES(string text, string key)
        {
            return Encoding.UTF8.GetString(DesProc(Convert.FromBase64String(text), key, TDesMode.dmDecry));
        }

        /// <summary>
        /// 解密下載的檔案 (DES, key _BytesKey)
        /// </summary>
        public static byte[] DecryptionBytes(this byte[] buff)
        {
            return DesProc(buff, _BytesKey, TDesMode.dmDecry);
        }
        #endregion

        /// <summary>
        /// MD5 as 32 lower-case hex digits
        /// </summary>
        public static string CalculateMD5Hash(byte[] data)
        {
            return Convert.ToHexStringLower(MD5.HashData(data));
        }

        /// <summary>
        /// The first running network card that isn't loopback, as hex digits; empty when none.
        /// </summary>
        public static string GetMacAddress()
        {
            foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (ni.OperationalStatus == OperationalStatus.Up && ni.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                {
                    string mac = ni.GetPhysicalAddress().ToString();
                    if (mac != string.Empty)
                    {
                        return mac;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// zlib stream from the current position to the end, inflated into a MemoryStream at
        /// position 0.
        /// </summary>
        public static Stream DecompressStream(Stream input)
        {
            MemoryStream ret = new MemoryStream();
            using (ZlibStream zs = new ZlibStream(input, CompressionMode.Decompress, true))
            {
                zs.CopyTo(ret);
            }
            ret.Position = 0;
            return ret;
        }
    }
}
