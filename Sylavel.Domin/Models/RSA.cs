using System;
using System.Security.Cryptography;
using System.Text;

namespace Sylavel.Domin.Models
{
    /// <summary>
    /// RSA 加解密 (金鑰為 XML 字串)
    /// </summary>
    public class RSA
    {
        /// <summary>回傳 (公鑰, 私鑰)</summary>
        public Tuple<string, string> GenerateRSAKeys()
        {
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(2048))
            {
                return Tuple.Create(rsa.ToXmlString(false), rsa.ToXmlString(true));
            }
        }

        public string EncryptString(string publicKey, string text)
        {
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(publicKey);
                return Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(text ?? ""), false));
            }
        }

        public string DecryptString(string privateKey, string cipher)
        {
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.FromXmlString(privateKey);
                return Encoding.UTF8.GetString(rsa.Decrypt(Convert.FromBase64String(cipher), false));
            }
        }
    }
}
