namespace Rps.PanelInfoDriver.RpsModel
{
    /// <summary>
    /// The dealer row of the RPS database.
    /// </summary>
    public class RpsDealer
    {
        public string Name { get; set; }
        public string PhoneNumber { get; set; }
        public string Address { get; set; }
        public string Email { get; set; }
        public string Website { get; set; }
        public string ContactName { get; set; }
        public byte[] Logo { get; set; }
    }
}
