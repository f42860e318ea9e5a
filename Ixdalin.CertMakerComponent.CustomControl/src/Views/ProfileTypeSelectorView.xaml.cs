namespace Ixdalin.CertMakerComponent.CustomControl.Views
{
    /// <summary>
    /// Interaction logic for ProfileTypeSelectorView.xaml
    /// </summary>
    public partial class ProfileTypeSelectorView
    {
        public ProfileTypeSelectorView()
        {
            InitializeComponent();
        }
    }
}
