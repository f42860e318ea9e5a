/*
 * Offers the two remote profile types, RSC and intrusion integration, with RSC checked at start.
 * The user's choice is reported through the default Messenger as a ContentResults message. OK
 * sends the checked profile type with ExitComponent false, and Cancel sends ExitComponent true
 * with no result.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Ixdalin.CertMakerComponent.Api.Enumerations;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Ixdalin.CertMakerComponent.CustomControl.Views;
using ProfileType = Ixdalin.CertMakerComponent.Api.Enumerations.ProfileType;

namespace Ixdalin.CertMakerComponent.CustomControl.ViewModel
{
    public class ProfileTypeSelectorViewModel : ViewModelBase
    {
        public RelayCommand RscCommand { get; set; }
        public RelayCommand SdkCommand { get; set; }
        public RelayCommand OkButtonCommand { get; set; }
        public RelayCommand CancelButtonCommand { get; set; }

        public ObservableCollection<RapProfileType> RemoteProfileTypes { get; set; }

        public ProfileTypeSelectorViewModel()
        {
            // List order sets display order and also breaks ties on OK. IsChecked is a plain
            // property with no change notification, so only its current value at OK time matters.
            RemoteProfileTypes = new ObservableCollection<RapProfileType>
                                     {
                                         new RapProfileType
                                             {
                                                 ProfileType = ProfileType.RscProfile,
                                                 DisplayText = "RSC (Remote Security Control)",
                                                 IsChecked = true
                                             },
                                          new RapProfileType
                                              {
                                                  ProfileType = ProfileType.GenericSdkProfile,
                                                  DisplayText = "Intrusion Integration",
                                                  IsChecked = false
                                              }
                                     };
            // Both CanExecute callbacks always return true, so this view model never disables the
            // buttons.
            OkButtonCommand = new RelayCommand(HandleOkButtonPress, CanExecuteOkButton);
            CancelButtonCommand = new RelayCommand(HandleCancelButtonPress, CanExecuteCancelButton);
        }

        private void HandleCancelButtonPress()
        {
            // Sender identifies this view model to whoever receives the message.
            Messenger.Default.Send(new ContentResults { ExitComponent = true, Sender = this });
        }

        private bool CanExecuteCancelButton()
        {
            return true;
        }


        public void HandleOkButtonPress()
        {
            // First takes the earliest checked entry, so if several are checked, list order wins;
            // if none is checked, First throws InvalidOperationException.
            var prof = RemoteProfileTypes.First(x => x.IsChecked);
            Messenger.Default.Send(new ContentResults { ExitComponent = false, Results = prof.ProfileType, Sender = this });
        }

        private bool CanExecuteOkButton()
        {
            return true;
        }

    }
}
