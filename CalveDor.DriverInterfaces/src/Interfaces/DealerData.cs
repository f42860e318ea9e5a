/*
 * Holds a dealer's contact details and logo, the one record that IDealerRepository reads and
 * saves.
 */
namespace CalveDor.DriverInterfaces.Interfaces
{
    public class DealerData
    {
        public string Name { get; set; }
        public string PhoneNumber { get; set; }
        public string Address { get; set; }
        public string Email { get; set; }
        public string Website { get; set; }
        public string ContactName { get; set; }
        /// <summary>
        /// The logo is kept as raw bytes.
        /// </summary>
        public byte[] LogoByteArray { get; set; }
    }
}
