/*
 * Holds the wizard page that lists the users enabled on the panel, both as an observable
 * collection and as a selection list built from the same input. Next, Back and Cancel are allowed
 * from the start and no validator is used, so this page never blocks moving on.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Ixdalin.CertMakerComponent.Api;
using Ixdalin.CertMakerComponent.CustomControl.Support;

namespace Ixdalin.CertMakerComponent.CustomControl.ViewModel {
    /// <summary>Encapsulate RapPanelEnabledUsers operations and data.</summary>
    public class RapPanelEnabledUsersViewModel : RapWizardPageViewModelBase {
        #region Class members

        /// <summary>
        /// Stays null until a caller assigns EligibleUsers; the constructor fills
        /// PanelEnabledUserList instead.
        /// </summary>
        private ObservableCollection<User> _eligibleUsers;
        private readonly SelectionList<User> _eligibleUsersSelectedList;
        public const string EligibleUsersPropertyName = "EligibleUsers";

        #endregion

        public RapPanelEnabledUsersViewModel(List<User> panelEnabledUsers, IList<object> pages)
            : base(pages)
        {
            Header = "Remote Access Profile Builder";
            ShowNext = true;
            ShowCancel = true;
            ShowBack = true;

            AllowNext = true;
            AllowCancel = true;
            AllowBack = true;

            // Both views are built from the same panelEnabledUsers list. PanelEnabledUserList is a
            // new collection, so adding to or removing from it leaves the caller's list unchanged.
            PanelEnabledUserList = new ObservableCollection<User>(panelEnabledUsers);
            _eligibleUsersSelectedList = new SelectionList<User>(panelEnabledUsers);
        }

        public ObservableCollection<User> PanelEnabledUserList { get; set; }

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

        /// <summary>
        /// Read-only access to the selection list created once in the constructor.
        /// </summary>
        public SelectionList<User> PotentialUsersList { get { return _eligibleUsersSelectedList; } }

        #endregion
    }
}
