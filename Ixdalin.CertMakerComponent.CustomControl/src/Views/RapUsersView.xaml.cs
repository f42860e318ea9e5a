/*
 * Code-behind for the users view; its constructor only loads the XAML-defined content and adds no
 * behaviour.
 */
namespace Ixdalin.CertMakerComponent.CustomControl.Views
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for RapUsersView.xaml
    /// </summary>
    public partial class RapUsersView
    {
        public RapUsersView()
        {
            InitializeComponent();
        }
    }
}
