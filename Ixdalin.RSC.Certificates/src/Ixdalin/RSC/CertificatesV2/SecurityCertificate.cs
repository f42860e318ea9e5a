using System;
using System.Collections.Generic;
using Ixdalin.Core.Enumerations;
using Ixdalin.RSC.Certificates;

namespace Ixdalin.RSC.CertificatesV2
{
    /// <summary>
    /// A remote-access certificate, version 2. It starts with its three connection sections
    /// present and not allowed.
    /// </summary>
    public class SecurityCertificate
    {
        public SecurityCertificate()
        {
            NetworkConnection = new NetworkConnection();
            WylessConnection = new WylessConnection();
            IntrusionCloudConnection = new IntrusionCloudConnection();
        }

        public string CertificateVersion { get; set; }
        public Guid CertificateGuid { get; set; }
        public string CertificateType { get; set; }
        public BuilderInfo BuilderInfo { get; set; }
        public Dealer DealerInfo { get; set; }
        public string PanelName { get; set; }
        public ProductIds ProductId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime ExpirationDate { get; set; }
        public NetworkConnection NetworkConnection { get; set; }
        public WylessConnection WylessConnection { get; set; }
        public IntrusionCloudConnection IntrusionCloudConnection { get; set; }
        public List<UserInfo> AuthorizedUsers { get; set; }
        public List<AreaInfo> AreaInfoList { get; set; }
        public List<DoorInfo> DoorInfoList { get; set; }
        public List<OutputInfo> OutputInfoList { get; set; }
    }

    /// <summary>
    /// The way into a panel over its network connection.
    /// </summary>
    public class NetworkConnection
    {
        public bool Allowed { get; set; }
        public string PanelIpAddress { get; set; }
        public int PanelPort { get; set; }
        public string ConnectionPasscode { get; set; }
        public string EncryptionKey { get; set; }
        public string DataLockCode { get; set; }
        public int TimeoutSeconds { get; set; }
    }

    /// <summary>
    /// The way into a panel over its cellular connection.
    /// </summary>
    public class WylessConnection
    {
        public bool Allowed { get; set; }
        public string PanelIpAddress { get; set; }
        public int PanelPort { get; set; }
        public string ConnectionPasscode { get; set; }
    }

    /// <summary>
    /// The way into a panel through the cloud.
    /// </summary>
    public class IntrusionCloudConnection
    {
        public bool Allowed { get; set; }
        public string PanelCloudId { get; set; }
        public string PanelCloudToken { get; set; }
        public string OverrideUri { get; set; }
        public string ConnectionPasscode { get; set; }
    }
}
