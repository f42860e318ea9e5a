/*
 * Describes one panel: its identity, product, account, contact, ROM revision, network endpoint,
 * capability flags and street address. Id is typed object, like the panelId that IConnectionInfo,
 * IPanelEntities, IPanelSummaries and IPanelUsersInfo take.
 */
using Ixdalin.Core.Enumerations;

namespace CalveDor.DriverInterfaces.Model
{
    public class PanelSummary
    {
        public object Id { get; set; }
        public string DeviceIdentifier { get; set; }
        /// <summary>
        /// An enum here, whereas Product.ProductId is a plain int.
        /// </summary>
        public ProductIds ProductId { get; set; }
        public string ProductName { get; set; }
        public string PanelName { get; set; }
        public string AccountNumber { get; set; }
        public string Contact { get; set; }
        public string RomRevision { get; set; }
        public string IpAddress { get; set; }
        public int Port { get; set; }
        public string PanelDescription { get; set; }
        /// <summary>
        /// These two flags have the same names as the ones on Product.
        /// </summary>
        public bool SupportsWyless { get; set; }
        public bool SupportsCloud { get; set; }
        public bool SupportsRemoteUserAccessEnabling { get; set; }
        public string StreetAddress { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
    }
}
