namespace Rps.PanelInfoDriver.RpsModel
{
    /// <summary>
    /// Web service settings of the RPS database.
    /// </summary>
    public class WebServices
    {
        public string CloudUri { get; set; }
    }
}
