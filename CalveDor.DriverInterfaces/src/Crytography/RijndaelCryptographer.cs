using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CalveDor.DriverInterfaces.Crytography
{
    public class RijndaelCryptographer : ICryptographer
    {
        private readonly RijndaelManaged _cryptographer;

        public RijndaelCryptographer(byte[] key, byte[] iv)
        {
            // iv is only the provider's default: Encrypt gives each message an IV of its own.
            _cryptographer = new RijndaelManaged { IV = iv, Key = key };
        }

        public string Encrypt(string plainText)
        {
            return Encrypt(Encoding.Unicode.GetBytes(plainText));
        }

        public string Encrypt(byte[] plainData)
        {
            byte[] cipherData;
            // Each message gets a fresh IV, written ahead of the cipher text for Decrypt to read.
            var iv = new byte[_cryptographer.BlockSize / 8];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(iv);

            using (var ms = new MemoryStream())
            {
                ms.Write(iv, 0, iv.Length);
                using (var cs = new CryptoStream(ms, _cryptographer.CreateEncryptor(_cryptographer.Key, iv), CryptoStreamMode.Write))
                    cs.Write(plainData, 0, plainData.Length);

                cipherData = ms.ToArray();
            }

            return System.Convert.ToBase64String(cipherData);
        }

        public string Decrypt(string cipherText)
        {
            byte[] cipherData = System.Convert.FromBase64String(cipherText);
            //because the array length is likely to be longer than the actual contents
            byte[] decryptedData = new byte[cipherText.Length];
            int length = 0;
            var iv = new byte[_cryptographer.BlockSize / 8];
            System.Array.Copy(cipherData, iv, iv.Length);
            using (var ms = new MemoryStream(cipherData, iv.Length, cipherData.Length - iv.Length))
            {
                using (var cs = new CryptoStream(ms, _cryptographer.CreateDecryptor(_cryptographer.Key, iv), CryptoStreamMode.Read))
                {
                    // Read may return fewer bytes than asked, so read until the stream ends.
                    int read;
                    while ((read = cs.Read(decryptedData, length, decryptedData.Length - length)) > 0)
                        length += read;
                }
            }

            //now we need to convert the data back to string
            return Encoding.Unicode.GetString(decryptedData, 0, length);
        }

        public string Decrypt(byte[] cipherData)
        {
            return Decrypt(System.Convert.ToBase64String(cipherData));
        }
    }
}
