/*
 * Contract that maps a product id to the network protocol used to reach that panel.
 */
using Ixdalin.Core.Enumerations;

namespace Ixdalin.CertMakerComponent.Api
{
    public interface INetworkProtocolStrategyProvider
    {
        #region Public Functions

        NetworkProtocolStrategies DetermineProtocol(ProductIds productId);

        #endregion
    }

    public enum NetworkProtocolStrategies
    {
        Udp,
        DiffieHellman,
        TcpTls,
        /// <summary>
        /// Returned for products that have no network protocol.
        /// </summary>
        Unsupported
    }
}
