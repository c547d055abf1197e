// Stands in for the encryption plug-in's AesEncryptor: real AES (CBC, PKCS7) with the plug-in's own fixed key.
using System;
using System.Security.Cryptography;
using System.Text;

namespace ObvaTro
{
    public static class AesEncryptor
    {
        static readonly byte[] key = Encoding.ASCII.GetBytes("kP3v9Qm2Zt7Lx4Wc");
        static readonly byte[] iv = Encoding.ASCII.GetBytes("R8nJ5sV1yF6hB0dE");

        static Aes Make()
        {
            Aes aes = Aes.Create();
            aes.Key = key;
            aes.IV = iv;
            return aes;
        }

        public static string Encrypt(string text)
        {
            using (Aes aes = Make())
            {
                byte[] plain = Encoding.UTF8.GetBytes(text);
                return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
            }
        }

        public static string Decrypt(string base64)
        {
            using (Aes aes = Make())
            {
                byte[] cipher = Convert.FromBase64String(base64);
                return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(cipher, 0, cipher.Length));
            }
        }

        public static string DecryptString(string base64)
        {
            return Decrypt(base64);
        }
    }
}
