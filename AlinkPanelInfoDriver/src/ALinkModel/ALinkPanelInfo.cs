/*
 * Plain data holders with only auto-properties and no logic or validation: one for a panel's
 * connection and parameter-map details, one for a wider descriptive summary, and one wrapping a
 * parameter-map string.
 */
namespace AlinkPanelInfoDriver.ALinkModel
{
    public class ALinkPanelInfo
    {
        public int Id { get; set; }
        public string PanelName { get; set; }
        public string IpAddress { get; set; }
        public int Port { get; set; }
        /// <summary>
        /// Set separately from ParaMapData; nothing here keeps the two consistent.
        /// </summary>
        public int ParaMapLen { get; set; }
        public string ParaMapData { get; set; }
        public int PasscodeAddress { get; set; }

        /// <summary>
        /// Plain int, so these classes place no limit on its values.
        /// </summary>
        public int AlinkPanelType { get; set; }
    }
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
        /// <summary>
        /// No unit is fixed here.
        /// </summary>
        public int Timeout { get; set; }
    }

    public class AlinkParameterMap
    {
        public string ParameterMap { get; set; }
    }

}
