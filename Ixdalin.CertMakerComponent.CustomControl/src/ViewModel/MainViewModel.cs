/*
 * An empty MvvmLight view model that adds nothing to ViewModelBase.
 */
using GalaSoft.MvvmLight;

namespace Ixdalin.CertMakerComponent.CustomControl.ViewModel
{

    public class MainViewModel : ViewModelBase
    {
    }
}
