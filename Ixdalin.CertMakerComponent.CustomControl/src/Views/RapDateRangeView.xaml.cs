/*
 * Code-behind for the date range view; its constructor only loads the XAML-defined content, with
 * no logic of its own.
 */
namespace Ixdalin.CertMakerComponent.CustomControl.Views
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for RapDateRangeView.xaml
    /// </summary>
    public partial class RapDateRangeView
    {
        public RapDateRangeView()
        {
            InitializeComponent();
        }
    }
}
