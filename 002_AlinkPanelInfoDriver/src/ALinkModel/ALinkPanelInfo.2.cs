namespace AlinkPanelInfoDriver.ALinkModel
{
    public class ALinkPanelInfo
    {
        public int Id { get; set; }
        public string PanelName { get; set; }
        public string IpAddress { get; set; }
        public int Port { get; set; }
        public int ParaMapLen { get; set; }
        public string ParaMapData { get; set; }
        public int PasscodeAddress { get; set; }
        public int AlinkPanelType { get; set; }
    }
}
