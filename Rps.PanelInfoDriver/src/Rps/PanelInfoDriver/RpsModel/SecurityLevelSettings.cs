namespace Rps.PanelInfoDriver.RpsModel
{
    /// <summary>
    /// The operator security level a setting asks for.
    /// </summary>
    public class SecurityLevelSettings
    {
        public int SettingId { get; set; }
        public int SecurityLevel { get; set; }
    }
}
