/*
 * One registered panel in a list, with its address, product, account, contact and location. Id is
 * an object, matching the object panelId that IBuilder takes. ToPanelSummary forces SupportsWyless
 * to false for some products.
 */
using Ixdalin.Core.Enumerations;

namespace Ixdalin.CertMakerComponent.Api
{
    public class PanelSummary
    {
        public object Id { get; set; }

        public string IpAddress { get; set; }

        public string PanelDescription { get; set; }

        public string PanelName { get; set; }

        public int Port { get; set; }

        public ProductIds ProductId { get; set; }

        public string AccountNumber { get; set; }

        public string Contact { get; set; }

        public string RomRevision { get; set; }

        public bool SupportsWyless { get; set; }

        public bool SupportsCloud { get; set; }

        public string StreetAddress { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string ZipCode { get; set; }
    }
}
