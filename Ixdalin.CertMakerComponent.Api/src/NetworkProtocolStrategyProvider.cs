/*
 * Chooses the network protocol for a product: UDP, Diffie-Hellman or TCP/TLS, matching the three
 * connection info types that ConversionExtensions converts.
 */
using Ixdalin.Core.Enumerations;

namespace Ixdalin.CertMakerComponent.Api
{
    public class NetworkProtocolStrategyProvider : INetworkProtocolStrategyProvider
    {
        public NetworkProtocolStrategies DetermineProtocol(ProductIds productId)
        {
            // Several products share each protocol. For example, Solution3000 gives DiffieHellman
            // and B6512 gives TcpTls.
            switch (productId)
            {
                case ProductIds.AmaxE16:
                case ProductIds.AMaxE32:
                case ProductIds.B426:
                    return NetworkProtocolStrategies.Udp;

                case ProductIds.Solution2000:
                case ProductIds.Solution3000:
                    return NetworkProtocolStrategies.DiffieHellman;

                case ProductIds.D9412GV4:
                case ProductIds.D7412GV4:
                case ProductIds.B9512G:
                case ProductIds.B4512:
                case ProductIds.B6512:
                case ProductIds.B3512:
                case ProductIds.B8512G:
                case ProductIds.B5512:
                    return NetworkProtocolStrategies.TcpTls;
            }
            // Any product not listed, such as Amax3000 or Control4104, returns Unsupported instead
            // of throwing.
            return NetworkProtocolStrategies.Unsupported;
        }
    }
}
