namespace Ixdalin.CertMakerComponent.CustomControl.Views
{
    /// <summary>
    /// Interaction logic for RapSummaryView.xaml
    /// </summary>
    public partial class RapSummaryView
    {
        public RapSummaryView()
        {
            InitializeComponent();
        }
    }
}
