using System.Collections.Generic;
using System.Drawing;
using Ixdalin.Core.Enumerations;

namespace Ixdalin.CertMakerComponent.Api
{
    /// <summary>
    /// Operations for reading panel data and creating certificates.
    /// </summary>
    public interface IBuilder
    {
        /// <summary>
        /// Gets the panel detail.
        /// </summary>
        /// <param name="mode2ConnectionUser">The mode2 connection user.</param>
        /// <param name="panelId">The panel identifier.</param>
        /// <returns></returns>
        PanelDetail GetPanelDetail(object panelId, Mode2ConnectionUsers mode2ConnectionUser);

        /// <summary>
        /// Creates the certificate.
        /// </summary>
        /// <param name="certificateParameters">The certificate parameters.</param>
        /// <param name="panelId"> The panel identifier.</param>
        /// <returns></returns>
        CertificateResponse CreateCertificate(object panelId, CertificateParameters certificateParameters);

        /// <summary>
        /// Gets the panel users.
        /// </summary>
        /// <param name="panelId">The panel identifier.</param>
        /// <returns></returns>
        List<User> GetPanelUsers(object panelId);

        /// <summary>
        /// Gets the dealer info.
        /// </summary>
        /// <returns></returns>
        DealerInfo GetDealerInfo();

        /// <summary>
        /// Saves the dealer.
        /// </summary>
        /// <param name="dealerInfo">The dealer information.</param>
        void SaveDealer(DealerInfo dealerInfo);

        /// <summary>
        /// Gets the default dealer logo.
        /// </summary>
        /// <returns></returns>
        Bitmap GetDefaultDealerLogo();

        /// <summary>
        /// Gets the summaries.
        /// </summary>
        /// <returns></returns>
        List<PanelSummary> GetSummaries();

        /// <summary>
        /// Gets the summary.
        /// </summary>
        /// <param name="panelId">The panel identifier.</param>
        /// <returns></returns>
        PanelSummary GetSummary(object panelId);

        /// <summary>
        /// Gets the supported connections info
        /// </summary>
        /// <param name="panelId">The panel identifier.</param>
        /// <param name="mode2ConnectionUser"></param>
        /// <returns></returns>
        Connections GetConnections(object panelId, Mode2ConnectionUsers mode2ConnectionUser);

        /// <summary>
        /// Determines if the network connection is supported
        /// </summary>
        /// <param name="mode2ConnectionUser"></param>
        /// <param name="panelId">The panel identifier.</param>
        /// <returns></returns>
        ConnectionSupport DetermineNetworkSupport(object panelId, Mode2ConnectionUsers mode2ConnectionUser);

        /// <summary>
        /// Determines if the wyless connection is supported
        /// </summary>
        /// <param name="panelId">The panel identifier.</param>
        /// <param name="mode2ConnectionUser"></param>
        /// <returns></returns>
        ConnectionSupport DetermineWylessSupport(object panelId, Mode2ConnectionUsers mode2ConnectionUser);

        /// <summary>
        /// Determines if the cloud connection is supported
        /// </summary>
        /// <param name="panelId">The panel identifier.</param>
        /// <param name="mode2ConnectionUser"></param>
        /// <returns></returns>
        ConnectionSupport DetermineCloudSupport(object panelId, Mode2ConnectionUsers mode2ConnectionUser);

        /// <summary>
        /// Gets the supported products for panel registration
        /// </summary>
        /// <returns></returns>
        List<ProductInfo> GetSupportedProducts();
    }
}
