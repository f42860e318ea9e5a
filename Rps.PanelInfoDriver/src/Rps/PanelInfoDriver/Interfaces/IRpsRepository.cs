using System;
using System.Collections.Generic;
using Rps.PanelInfoDriver.Model;
using Rps.PanelInfoDriver.RpsModel;
using RpsSummary = Rps.PanelInfoDriver.Model.PanelSummary;
using ProductType = CalveDor.DriverInterfaces.Model.Product;

namespace Rps.PanelInfoDriver.Interfaces
{
    /// <summary>
    /// Data access for operator validation, panel summaries and products, the dealer, and cloud web
    /// service settings.
    /// </summary>
    public interface IRpsRepository
    {
		#region User Section
        /// <summary>
        /// Gets the security level settings.
        /// </summary>
        /// <param name="settingId">The setting id</param>
        /// <returns>Security Level Settings for the given setting id.</returns>
        SecurityLevelSettings GetSecurityLevelSettings(int settingId);

        /// <summary>
        /// Validates the operator with that username and password.
        /// </summary>
        /// <param name="username">Username</param>
        /// <param name="password">Password in clear text.</param>
        /// <param name="minSecurityLevel">Minimum security level required.</param>
        /// <returns>Validation result.</returns>
        bool ValidateOperator(string username, string password, int minSecurityLevel);
        #endregion

        /// <summary>
        /// Gets the panel summaries.
        /// </summary>
        /// <param name="productIds">List of product Ids for which we need to get the list.</param>
        /// <returns>
        /// List of panels identified by product Ids.
        /// </returns>
        List<RpsSummary> GetPanelSummaries(IEnumerable<int> productIds);

        /// <summary>
        /// Gets the panel summary.
        /// </summary>
        /// <param name="panelId">The panel id.</param>
        /// <param name="productIds">The product ids.</param>
        RpsSummary GetPanelSummary(object panelId, IEnumerable<int> productIds);

        /// <summary>
        /// Gets the panel info.
        /// </summary>
        /// <param name="panelId">The panel id.</param>
        PanelInfo GetPanelInfo(object panelId);

        /// <summary>
        /// Gets the product.
        /// </summary>
        /// <param name="productIds">The product ids.</param>
        List<ProductType> GetProducts(IEnumerable<int> productIds);

        /// <summary>
        /// Gets the version of the RPS
        /// </summary>
        Version GetRpsVersion();

        /// <summary>
        /// Gets the dealer.
        /// </summary>
        /// <returns>Dealer - look up table info for Dealer</returns>
        RpsDealer GetDealer();

        /// <summary>
        /// Saves the dealer info
        /// </summary>
        /// <param name="rpsDealer">dealer object</param>
        void SaveDealer(RpsDealer rpsDealer);

        /// <summary>
        /// Gets the Cloud Web Services
        /// </summary>
        /// <returns>WebService containing the Cloud Web Services information</returns>
        WebServices GetCloudWebServices();
    }

}
