/*
 * Carries a UDP panel connection: it adds an encryption key and a data lock code but has no
 * connecting user.
 */
namespace CalveDor.DriverInterfaces.Model
{
    public class UdpConnectionInfo
    {
        public object PanelId { get; set; }
        public string ConnectionPasscode { get; set; }
        public string EncryptionKey { get; set; }
        public string IpAddress { get; set; }
        public int Port { get; set; }
        public int TimeoutSeconds { get; set; }
        public string DataLockCode { get; set; }

    }
}
