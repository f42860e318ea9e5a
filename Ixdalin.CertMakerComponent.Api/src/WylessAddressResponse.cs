/*
 * A Wyless address with the plain IpAddress and Port names, filled from a WylessConnection.
 */
namespace Ixdalin.CertMakerComponent.Api
{
    public class WylessAddressResponse
    {
        public string IpAddress { get; set; }

        public int Port { get; set; }
    }
}
