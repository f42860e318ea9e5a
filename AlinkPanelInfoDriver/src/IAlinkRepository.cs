/*
 * Declares the A-Link database reads and writes behind the A-Link PanelInfoDriver: panel summaries
 * filtered by product id, a panel's record and parameter map, address descriptions and virtual
 * values, certificate-maker validation, and loading and saving the dealer.
 */
using System.Collections.Generic;
using AlinkPanelInfoDriver.ALinkModel;
using CalveDor.DriverInterfaces.Interfaces;

namespace AlinkPanelInfoDriver
{
    /// <summary>
    /// Data access to the A-Link databases.
    /// </summary>
    public interface IAlinkRepository
    {
        List<ALinkPanelSummary> GetPanelSummaries(List<int> supportedProductIds);
        ALinkPanelSummary GetPanelSummary(List<int> supportedProductIds, int panelId);
        AlinkColInfo GetAlinkAddrInfo(int iAlinkPanelType, int iAddr);
        ALinkPanelInfo GetPanelInfo(int panelId);
        string GetPanelParameterMap(int panelId);
        /// <summary>
        /// The A-Link PanelInfoDriver passes the panel's Id as icustomerID.
        /// </summary>
        string GetPanelVirtualParameterValue(int icustomerID, int iAddr);
        bool ValidateAsCertMaker(string username, string password);
        DealerData GetDealer();
        void SaveDealer(DealerData dealer);
    }
}
