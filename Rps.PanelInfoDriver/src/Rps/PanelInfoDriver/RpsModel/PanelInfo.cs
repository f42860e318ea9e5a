namespace Rps.PanelInfoDriver.RpsModel
{
    /// <summary>
    /// A panel's configuration image (PIF) with its layout version, and its cloud credentials.
    /// </summary>
    public class PanelInfo
    {
        public int ProductId { get; set; }
        public byte PifStructureVersion { get; set; }
        public byte[] PifData { get; set; }
        public string CloudId { get; set; }
        public string CloudToken { get; set; }
    }
}
