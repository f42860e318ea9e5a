/*
 * Dealer contact details, with the logo held as a Bitmap. ConversionExtensions turns the logo into
 * bytes and back for the driver and certificate dealer types.
 */
using System.Drawing;

namespace Ixdalin.CertMakerComponent.Api
{
    public class DealerInfo
    {
        public string Address { get; set; }

        public string ContactName { get; set; }

        public string Email { get; set; }

        public string Name { get; set; }

        public string PhoneNumber { get; set; }

        public string Website { get; set; }

        public Bitmap Logo { get; set; }
    }
}
