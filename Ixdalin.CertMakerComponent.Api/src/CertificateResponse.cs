/*
 * Result of creating a certificate: the certificate bytes, together with the panel, its users, the
 * validity window and a flat allowed/address/port set for each connection kind. The
 * SecurityCertificate conversion in ConversionExtensions fills the connection fields.
 */
using System;
using System.Collections.Generic;
using Ixdalin.Core.Enumerations;
using Ixdalin.RSC.Certificates;

namespace Ixdalin.CertMakerComponent.Api
{
    public class CertificateResponse
    {
        public CertificateResponse()
        {
            // The constructor starts with an empty list, so AuthorizedUsers is non-null unless a
            // caller replaces it.
            AuthorizedUsers = new List<User>();
        }

        public byte[] Certificate { get; set; }

        public string PanelName { get; set; }

        public List<User> AuthorizedUsers { get; set; }

        public BuilderInfo BuilderInfo { get; set; }

        public ProductIds ProductId { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime ExpirationDate { get; set; }

        public bool IntrusionCloudConnectionAllowed { get; set; }

        public string IntrusionCloudConnectionDeviceIdentifier { get; set; }

        public bool NetworkConnectionAllowed { get; set; }

        public string NetworkConnectionPanelIpAddress { get; set; }

        public int NetworkConnectionPanelPort { get; set; }

        /// <summary>
        /// The conversion fills this from the certificate's WylessConnection.Allowed.
        /// </summary>
        public bool WylessConnectionCollectionAllowed { get; set; }

        public string WylessConnectionPanelIpAddress { get; set; }

        public int WylessConnectionPanelPort { get; set; }

        public string CertificateType { get; set; }
    }
}
