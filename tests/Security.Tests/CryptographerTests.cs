using System.Linq;
using CalveDor.DriverInterfaces.Crytography;
using Xunit;

namespace Security.Tests
{
    public class CryptographerTests
    {
        [Fact]
        public void LongTextRoundTrips()
        {
            var cryptographer = new RijndaelCryptographer(new byte[32], new byte[16]);
            var text = string.Concat(Enumerable.Range(0, 700).Select(i => i.ToString()));

            Assert.Equal(text, cryptographer.Decrypt(cryptographer.Encrypt(text)));
            // Each message has its own IV: the same text never gives the same cipher text.
            Assert.NotEqual(cryptographer.Encrypt(text), cryptographer.Encrypt(text));
        }
    }
}
