/*
 * Carries a cloud connection to a panel: the panel id, the connecting user, a passcode, the
 * panel's cloud id and token, and a URI override.
 */
using Ixdalin.Core.Enumerations;

namespace CalveDor.DriverInterfaces.Model
{
    public class CloudConnectionInfo
    {
        public object PanelId { get; set; }
        /// <summary>
        /// Nullable, so it can be left unset.
        /// </summary>
        public Mode2ConnectionUsers? Mode2ConnectionUser { get; set; }
        public string ConnectionPasscode { get; set; }
        public string PanelCloudId { get; set; }
        public string PanelCloudToken { get; set; }
        public string CloudUriOverride { get; set; }
    }
}
