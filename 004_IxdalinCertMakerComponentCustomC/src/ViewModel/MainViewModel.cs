using GalaSoft.MvvmLight;

namespace Ixdalin.CertMakerComponent.CustomControl.ViewModel
{
    using Api.Model;

    /// <summary>
    /// Empty view model with no members of its own.
    /// </summary>
    public class MainViewModel : ViewModelBase
    {
    }
}
