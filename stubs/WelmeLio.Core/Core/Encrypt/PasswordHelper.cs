// Replacement for the framework's password helper (WelmeLio.Core.Encrypt); called members only.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace WelmeLio.Core.Encrypt
{
    /// <summary>
    /// Keeps a password in a settings file as AES encrypted Base64 text (a random IV first), so
    /// it is not stored as plain text. Empty text stays empty.
    /// </summary>
    public static class PasswordHelper
    {
        private static readonly Byte[] Key = SHA256.HashData(Encoding.UTF8.GetBytes("DataApps stored password"));

        public static String EncryptString(this String text)
        {
            if (String.IsNullOrEmpty(text))
            {
                return String.Empty;
            }
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                aes.GenerateIV();
                Byte[] data = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
                Byte[] result = new Byte[aes.IV.Length + data.Length];
                aes.IV.CopyTo(result, 0);
                data.CopyTo(result, aes.IV.Length);
                return Convert.ToBase64String(result);
            }
        }

        public static String DecryptString(this String text)
        {
            if (String.IsNullOrEmpty(text))
            {
                return String.Empty;
            }
            Byte[] data = Convert.FromBase64String(text);
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                Byte[] iv = new Byte[16];
                Array.Copy(data, iv, iv.Length);
                return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(iv.Length).ToArray(), iv));
            }
        }
    }
}
