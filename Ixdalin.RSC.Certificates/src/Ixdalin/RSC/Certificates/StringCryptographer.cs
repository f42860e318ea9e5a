/*
 * Encrypts strings with AES, deriving a 32-byte key and a 16-byte IV once per instance from a
 * passphrase with PBKDF2 (Rfc2898DeriveBytes, fixed salt, 1000 iterations). Encrypt turns the
 * UTF-8 bytes of the text into ciphertext bytes, using the default mode and padding of Aes.Create.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Ixdalin.RSC.Certificates
{
    /// <summary>
    /// Encrypts certificate text.
    /// </summary>
    public interface IStringCryptographer
    {
        byte[] Encrypt(string plainText);
    }

    /// <summary>
    /// AES with the key and IV derived from a passphrase (PBKDF2).
    /// </summary>
    public class StringCryptographer : IStringCryptographer
    {
        private static readonly byte[] Salt = Encoding.ASCII.GetBytes("Ixdalin.RSC.Certificates");
        private const int Iterations = 1000;

        private readonly byte[] _key;
        private readonly byte[] _iv;

        public StringCryptographer(string passphrase)
        {
            using (var deriveBytes = new Rfc2898DeriveBytes(passphrase, Salt, Iterations))
            {
                _key = deriveBytes.GetBytes(32);
                // Both come from one derivation stream: the IV is the 16 bytes that follow the
                // key's 32.
                _iv = deriveBytes.GetBytes(16);
            }
        }

        public byte[] Encrypt(string plainText)
        {
            using (var aes = Aes.Create())
            using (var encryptor = aes.CreateEncryptor(_key, _iv))
            using (var output = new MemoryStream())
            {
                using (var cryptoStream = new CryptoStream(output, encryptor, CryptoStreamMode.Write))
                {
                    var plainData = Encoding.UTF8.GetBytes(plainText);
                    cryptoStream.Write(plainData, 0, plainData.Length);
                }
                // ToArray is read after the CryptoStream is disposed, because disposing writes the
                // final padded block; reading it earlier would leave that block out.
                return output.ToArray();
            }
        }
    }
}
