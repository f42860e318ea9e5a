/*
 * Runs the wizard page where the user picks which eligible users the profile is for. The
 * constructor copies the users into EligibleUsers and wraps the same list in a SelectionList. It
 * then listens for that list's PropertyChanged to rerun the registered validator and set
 * AllowNext. The select-all and unselect-all commands act on the selection list, so their changes
 * reach validation through the same event.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

using Ixdalin.CertMakerComponent.Api;
using Ixdalin.CertMakerComponent.CustomControl.Support;
using Ixdalin.CertMakerComponent.CustomControl.Validators;
using FluentValidation;
using FluentValidation.Results;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;

namespace Ixdalin.CertMakerComponent.CustomControl.ViewModel {
    /// <summary>Encapsulate RapUsers operations and data.</summary>
    public class RapUsersViewModel : RapWizardPageViewModelBase {
        #region Class members
        private ObservableCollection<User> _eligibleUsers;
        private readonly SelectionList<User> _eligibleUsersSelectedList;
        public const string EligibleUsersPropertyName = "EligibleUsers";
        private IValidator _validator;
        #endregion

        #region ViewModel Commands

        public RelayCommand SelectAllCommand { get; set; }
        public RelayCommand UnselectAllCommand { get; set; }

        #endregion

        public RapUsersViewModel(List<User> eligibleUsers, IList<object> pages)
            : base(pages)
        {
            Header = "Remote Access Profile Builder";
            SimpleIoc.Default.Register<IValidator<RapUsersViewModel>, RemoteEnabledUsersValidator>();

            ShowNext = true;
            ShowCancel = true;
            ShowBack = true;

            // Next starts disabled and stays so until the selection list raises its first
            // PropertyChanged, because validation runs only from that handler.
            AllowNext = false;
            AllowCancel = true;
            AllowBack = true;
            EligibleUsers = new ObservableCollection<User>(eligibleUsers);
            _eligibleUsersSelectedList = new SelectionList<User>(eligibleUsers);
            // The handler is attached after the list is built, so anything the list does while
            // being created does not validate; the subscription is not removed anywhere in this
            // class.
            _eligibleUsersSelectedList.PropertyChanged += EligibleUsersListOnPropertyChanged;

            SelectAllCommand = new RelayCommand(SelectAllUsers);
            UnselectAllCommand = new RelayCommand(UnselectAllUsers);
        }

        /// <summary>
        /// Cached per instance and looked up by runtime type; first reached from the selection
        /// handler, after the constructor's registration.
        /// </summary>
        private IValidator Validator {
            get {
                if (_validator == null) {
                    _validator = new ValidatorFactory().GetValidator(GetType().UnderlyingSystemType);
                }
                return _validator;
            }
        }

        /// <summary>
        /// Ignores which property changed: any change validates the whole page and copies the
        /// result into AllowNext.
        /// </summary>
        private void EligibleUsersListOnPropertyChanged(object sender, PropertyChangedEventArgs e) {
            ValidationResult results = Validator.Validate(new ValidationContext<object>(this));
            AllowNext = results.IsValid;
        }

        #region Properties

        /// <summary>Sets and gets the EligibleUsers property.  Changes to that property's value raise the PropertyChanged event. </summary>
        public ObservableCollection<User> EligibleUsers {
            get { return _eligibleUsers; }

            set {
                if (_eligibleUsers == value) {
                    return;
                }

                _eligibleUsers = value;
                NotifyOfPropertyChanged(EligibleUsersPropertyName);
            }
        }

        public SelectionList<User> PotentialUsersList { get { return _eligibleUsersSelectedList; } }

        /// <summary>
        /// Delegates to the selection list; AllowNext follows only through the PropertyChanged
        /// events the list raises.
        /// </summary>
        public void SelectAllUsers() {
            PotentialUsersList.SelectAll();
        }

        public void UnselectAllUsers() {
            PotentialUsersList.UnselectAll();
        }
        #endregion
    }
}
