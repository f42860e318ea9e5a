/*
 * Declares encryption and decryption that take text or raw bytes and return strings;
 * RijndaelCryptographer implements it.
 */
namespace CalveDor.DriverInterfaces.Crytography
{
    public interface ICryptographer
    {
        string Encrypt(string plainText);
        string Encrypt(byte[] plainData);

        string Decrypt(string cipherText);
        string Decrypt(byte[] cipherData);

    }
}
