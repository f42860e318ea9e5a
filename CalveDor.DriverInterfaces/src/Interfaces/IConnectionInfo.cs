/*
 * Returns a panel's connection details as a string, with one method for each transport: UDP,
 * Diffie-Hellman, TCP/TLS, Wyless and cloud.
 */
using Ixdalin.Core.Enumerations;

namespace CalveDor.DriverInterfaces.Interfaces
{
    public interface IConnectionInfo
    {
        /// <summary>
        /// UDP alone takes no connection user, just as UdpConnectionInfo has no such field.
        /// </summary>
        string GetUdpConnectionInfo(object panelId);
        string GetDiffieHellmanConnectionInfo(object panelId, Mode2ConnectionUsers connectionUser);
        string GetTcpTlsConnectionInfo(object panelId, Mode2ConnectionUsers connectionUser);
        string GetWylessConnectionInfo(object panelId, Mode2ConnectionUsers connectionUser);
        string GetCloudConnectionInfo(object panelId, Mode2ConnectionUsers connectionUser);
    }
}
