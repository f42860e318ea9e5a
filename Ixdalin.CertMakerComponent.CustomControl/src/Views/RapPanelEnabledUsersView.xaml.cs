namespace Ixdalin.CertMakerComponent.CustomControl.Views
{
    /// <summary>
    /// Interaction logic for RapPanelEnabledUsersView.xaml
    /// </summary>
    public partial class RapPanelEnabledUsersView
    {
        public RapPanelEnabledUsersView()
        {
            InitializeComponent();
        }
    }
}
