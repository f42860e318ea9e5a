namespace AlinkPanelInfoDriver.ALinkModel
{
    public class AlinkParameterMap
    {
        public string ParameterMap { get; set; }
    }
}
