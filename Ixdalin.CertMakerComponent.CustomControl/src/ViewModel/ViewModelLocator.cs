/*
 * Points the common service locator at the SimpleIoc default container, registers MainViewModel
 * there, and hands out that container's MainViewModel instance through Main.
 */
using CommonServiceLocator;
using GalaSoft.MvvmLight.Ioc;

namespace Ixdalin.CertMakerComponent.CustomControl.ViewModel
{
    public class ViewModelLocator
    {
        public ViewModelLocator()
        {
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);

            SimpleIoc.Default.Register<MainViewModel>();
        }

        public MainViewModel Main
        {
            get
            {
                return ServiceLocator.Current.GetInstance<MainViewModel>();
            }
        }

        public static void Cleanup()
        {
        }
    }
}
