/*
 * Which optional connections a product supports. ToString gives, for example, "ProductId: B426,
 * SupportsCloud: False, SupportsWyless: False".
 */
using Ixdalin.Core.Enumerations;

namespace Ixdalin.CertMakerComponent.Api
{
    public class ProductInfo
    {
        public ProductIds ProductId { get; set; }

        public bool SupportsCloud { get; set; }

        public bool SupportsWyless { get; set; }

        public override string ToString()
        {
            return string.Format("ProductId: {0}, SupportsCloud: {1}, SupportsWyless: {2}", ProductId, SupportsCloud, SupportsWyless);
        }
    }
}
