namespace AlinkPanelInfoDriver.ALinkModel
{
    public class ALinkPanelSummary
    {
        public int Id { get; set; }
        public string PanelName { get; set; }
        public int ProductId { get; set; }
        public string ProductName { get; set; }
        public string Contact { get; set; }
        public string RomRevision { get; set; }
        public string AccountNumber { get; set; }
        public string IpAddress { get; set; }
        public int Port { get; set; }
        public string StreetAddress { get; set; }
        public string City { get; set; }
        public string ZipCode { get; set; }
        public int Timeout { get; set; }
    }
}
