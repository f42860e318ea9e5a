/*
 * A panel's name, connection support and remote-enable flag. Connections starts as a new object
 * whose three support entries are still null.
 */
using Ixdalin.Core.Enumerations;

namespace Ixdalin.CertMakerComponent.Api
{
    public class PanelDetail
    {
        public PanelDetail()
        {
            Connections = new Connections();
        }

        public string PanelName { get; set; }

        public Connections Connections { get; set; }

        public bool SupportsRemoteEnableUserOnPanel { get; set; }
    }
}
