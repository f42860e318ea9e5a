namespace Ixdalin.CertMakerComponent.CustomControl.Views
{
    /// <summary>
    /// Interaction logic for RapConnectionsView.xaml
    /// </summary>
    public partial class RapConnectionsView
    {
        public RapConnectionsView()
        {
            InitializeComponent();
        }
    }
}
