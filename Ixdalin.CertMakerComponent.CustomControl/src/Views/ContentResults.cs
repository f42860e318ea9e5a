namespace Ixdalin.CertMakerComponent.CustomControl.Views
{
    /// <summary>
    /// Data Transfer Object (DTO) to use the Messenger pattern to send data to the parent ViewModel
    /// </summary>
    public class ContentResults
    {
        public object Results { get; set; }
        public bool ExitComponent { get; set; }
        public object Sender { get; set; }
    }
}
