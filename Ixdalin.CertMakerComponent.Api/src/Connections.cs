/*
 * Holds one support result for each connection kind of a panel: network, Wyless and cloud.
 */
namespace Ixdalin.CertMakerComponent.Api
{
    public class Connections
    {
        public ConnectionSupport NetworkSupport { get; set; }

        public ConnectionSupport WylessSupport { get; set; }

        public ConnectionSupport CloudSupport { get; set; }
    }
}
