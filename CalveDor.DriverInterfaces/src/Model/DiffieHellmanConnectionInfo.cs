/*
 * Carries a Diffie-Hellman connection to a panel: the panel id, the connecting user, a passcode,
 * the IP address, port and timeout.
 */
using Ixdalin.Core.Enumerations;

namespace CalveDor.DriverInterfaces.Model
{
    public class DiffieHellmanConnectionInfo
    {
        public object PanelId { get; set; }
        /// <summary>
        /// Nullable, so the connecting user can be left unset.
        /// </summary>
        public Mode2ConnectionUsers? Mode2ConnectionUser { get; set; }
        public string ConnectionPasscode { get; set; }
        public string IpAddress { get; set; }
        public int Port { get; set; }
        public int TimeoutSeconds { get; set; }
    }
}
