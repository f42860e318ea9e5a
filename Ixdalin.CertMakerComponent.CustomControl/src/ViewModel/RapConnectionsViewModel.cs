/*
 * Builds the first page of the remote access profile wizard, deciding for the network (Ethernet),
 * cloud and cellular (Wyless) connections whether each is supported, ready and enabled. The
 * constructor derives all three flags for each connection from the panel's Connections data and
 * the ProfileType. For each supported connection it also keeps the missing-information codes. Each
 * Ready and Enabled setter stores its flag, notifies the flag and its matching count, and reruns
 * the registered validator, whose result alone sets AllowNext. The count properties expose the
 * flags as strings for binding.
 */
using System.Collections.Generic;
using System.Globalization;

using Ixdalin.CertMakerComponent.Api;
using Ixdalin.CertMakerComponent.Api.Enumerations;
using Ixdalin.CertMakerComponent.CustomControl.Support;
using Ixdalin.CertMakerComponent.CustomControl.Validators;
using FluentValidation;
using FluentValidation.Results;
using GalaSoft.MvvmLight.Ioc;

using ServiceStack.Logging;

namespace Ixdalin.CertMakerComponent.CustomControl.ViewModel {
    /// <summary>Encapsulate RapConnectionsViewModel operations and data.</summary>
    public class RapConnectionsViewModel : RapWizardPageViewModelBase {
        /// <summary>
        /// These backing fields start false, so assigning false to a property before any true has
        /// been stored changes nothing and fires neither notifications nor validation.
        /// </summary>
        private bool _isNetworkConnectionEnabled;
        private bool _isWylessConnectionEnabled;
        private bool _isCloudConnectionEnabled;

        private bool _isNetworkConnectionReady;
        private bool _isWylessConnectionReady;
        private bool _isCloudConnectionReady;
        private IValidator _validator;
 
        /// <summary>Constructor.</summary>
        public RapConnectionsViewModel(ProfileType profileType, Connections connections, IList<object> pages)
            : base(pages)
        {
            Header = "Remote Access Profile Builder";
            // The validator is registered before any setter below runs, because those setters call
            // RefreshNavigationButtons and so reach the Validator property.
            SimpleIoc.Default.Register<IValidator<RapConnectionsViewModel>, ConnectionsValidator>();
            ShowBack = false;
            ShowNext = true;
            ShowCancel = true;

            // Next starts disabled. If no connection ends up ready, none of the setters below
            // changes its field, so validation never runs here and Next stays disabled.
            AllowNext = false;
            AllowCancel = true;


            //  See if Ethernet (Network), Wyless (Cellular) and Cloud are supported on the selected panel
            IsNetworkConnectionSupported = connections.NetworkSupport.IsSupportedByPanel && profileType.IsEthernetSupported;
            // Ready comes from the panel data alone, while Enabled also needs support. For
            // example, a panel with complete Ethernet data under a profile type that disallows
            // Ethernet gives Supported false, Ready true and Enabled false.
            IsNetworkConnectionReady = connections.NetworkSupport.HasRequiredInfomation;
            IsNetworkConnectionEnabled = (IsNetworkConnectionSupported && IsNetworkConnectionReady);
            // The issue list is assigned only for a supported connection, so an unsupported one
            // leaves its Issues property null rather than empty.
            if (IsNetworkConnectionSupported) {
                NetworkConnectionIssues = connections.NetworkSupport.MissingInformation;
            }
            
            IsCloudConnectionSupported = connections.CloudSupport.IsSupportedByPanel && profileType.IsCloudSupported;
            IsCloudConnectionReady = connections.CloudSupport.HasRequiredInfomation;
            IsCloudConnectionEnabled = (IsCloudConnectionSupported && IsCloudConnectionReady);
            if (IsCloudConnectionSupported) {
                CloudConnectionIssues = connections.CloudSupport.MissingInformation;
            }

            // Cellular uses the Wyless support data and the profile type's cellular flag, and its
            // issues go to CellularConnectionIssues.
            IsWylessConnectionSupported = connections.WylessSupport.IsSupportedByPanel  && profileType.IsCellularSupported;
            IsWylessConnectionReady = connections.WylessSupport.HasRequiredInfomation;
            IsWylessConnectionEnabled = (IsWylessConnectionSupported && IsWylessConnectionReady);
            if (IsWylessConnectionSupported) {
                CellularConnectionIssues = connections.WylessSupport.MissingInformation;
            }
        }

        /// <summary>Consolidates the certificate issues</summary>
        public List<ErrorCodes> ConstructCertificateCreationIssues(Connections connections)
        {
            // Gathers missing-information codes from each connection the panel supports, in
            // network, cloud, cellular order, regardless of the profile type and keeping
            // duplicates. A panel that supports none of them yields an empty list, not null.
            var issues = new List<ErrorCodes>();

            if (connections.NetworkSupport.IsSupportedByPanel) {
                issues.AddRange(connections.NetworkSupport.MissingInformation);
            }

            if (connections.CloudSupport.IsSupportedByPanel) {
                issues.AddRange(connections.CloudSupport.MissingInformation);
            }

            if (connections.WylessSupport.IsSupportedByPanel) {
                issues.AddRange(connections.WylessSupport.MissingInformation);
            }

            return issues;
        }

        /// <summary>
        /// Filled by the constructor for supported connections only, and assigning them raises no
        /// change notification.
        /// </summary>
        public List<ErrorCodes> NetworkConnectionIssues { get; set; }
        public List<ErrorCodes> CellularConnectionIssues { get; set; }
        public List<ErrorCodes> CloudConnectionIssues { get; set; }

        /// <summary>
        /// Resolved on first use and cached per instance, with the runtime type of the instance as
        /// the lookup key.
        /// </summary>
        private IValidator Validator {
            get {
                if (_validator == null) {
                    _validator = new ValidatorFactory().GetValidator(GetType().UnderlyingSystemType);
                }
                return _validator;
            }
        }

        #region Network (Ethernet) Properties

        /// <summary>Is the selected panel type capable of supporting network (Ethernet), and does the profile type allow it?</summary>
        public bool IsNetworkConnectionSupported { get; private set; }

        /// <summary>Is a Network (Ethernet) connection ready for binding (not until all info is ready)?</summary>
        public bool IsNetworkConnectionReady {
            get { return _isNetworkConnectionReady; }
            set {
                // Only a real change stores the value, notifies the flag and
                // ReadyConnectionsCount, and revalidates. Validation runs after the field is
                // stored, so it sees the new value.
                if (value != _isNetworkConnectionReady) {
                    _isNetworkConnectionReady = value;
                    NotifyOfPropertyChanged("IsNetworkConnectionReady");
                    NotifyOfPropertyChanged("ReadyConnectionsCount");
                    RefreshNavigationButtons();
                }
            }
        }

        /// <summary>Set to true if this connection is some way, in some sense, bound.</summary>
        public bool IsNetworkConnectionEnabled {
            get { return _isNetworkConnectionEnabled; }
            set {
                // Enabled changes notify EnabledConnectionsCount rather than
                // ReadyConnectionsCount. This setter does not check Supported, so it does not stop
                // Enabled from being set true on an unsupported connection.
                if (value != _isNetworkConnectionEnabled) {
                    _isNetworkConnectionEnabled = value;
                    NotifyOfPropertyChanged("IsNetworkConnectionEnabled");
                    NotifyOfPropertyChanged("EnabledConnectionsCount");
                    RefreshNavigationButtons();
                }
            }
        }
        #endregion

        #region Wyless (Cellular) Properties

        /// <summary>Is the selected panel type even capable of supporting cellular stuff?</summary>
        public bool IsWylessConnectionSupported { get; set; }

        /// <summary>Is a Cellular (Wyless) connection ready for binding (not until all info is ready)?</summary>
        public bool IsWylessConnectionReady {
            get { return _isWylessConnectionReady; }
            set {
                if (value != _isWylessConnectionReady) {
                    _isWylessConnectionReady = value;
                    NotifyOfPropertyChanged("IsWylessConnectionReady");
                    NotifyOfPropertyChanged("ReadyConnectionsCount");
                    RefreshNavigationButtons();
                }
            }
        }

        /// <summary>Set to true if this connection is some way, in some sense, bound.</summary>
        public bool IsWylessConnectionEnabled {
            get { return _isWylessConnectionEnabled; }
            set {
                // Here validation runs before the notifications, the reverse of the network
                // setters; either way the field is already updated when the validator reads it.
                if (value != _isWylessConnectionEnabled) {
                    _isWylessConnectionEnabled = value;
                    RefreshNavigationButtons();
                    NotifyOfPropertyChanged("IsWylessConnectionEnabled");
                    NotifyOfPropertyChanged("EnabledConnectionsCount");
                }
            }
        }
        #endregion

        #region Cloud (Ixdalin) Properties

        /// <summary>Is the selected panel type even capable of supporting cloud (Ixdalin) stuff?</summary>
        public bool IsCloudConnectionSupported { get; set; }

        /// <summary>Is a Cloud (Ixdalin) connection ready for binding (not until all info is ready)?</summary>
        public bool IsCloudConnectionReady {
            get { return _isCloudConnectionReady; }
            set {
                if (value != _isCloudConnectionReady) {
                    _isCloudConnectionReady = value;
                    RefreshNavigationButtons();
                    NotifyOfPropertyChanged("IsCloudConnectionReady");
                    NotifyOfPropertyChanged("ReadyConnectionsCount");
                }
            }
        }

        /// <summary>Set to true if this connection is some way, in some sense, bound.</summary>
        public bool IsCloudConnectionEnabled {
            get { return _isCloudConnectionEnabled; }
            set {
                if (value != _isCloudConnectionEnabled) {
                    _isCloudConnectionEnabled = value;
                    RefreshNavigationButtons();
                    NotifyOfPropertyChanged("IsCloudConnectionEnabled");
                    NotifyOfPropertyChanged("EnabledConnectionsCount");
                }
            }
        }
        #endregion

        #region Readonly Properties

        /// <summary>
        /// Built from the three Supported flags and returned as an invariant-culture string. No
        /// property in this class raises a notification for it, so bound views see the value from
        /// their own reads only.
        /// </summary>
        public string SupportedConnectionsCount {
            get { return (new[] {IsNetworkConnectionSupported, IsCloudConnectionSupported, IsWylessConnectionSupported}).CountTrue().ToString(CultureInfo.InvariantCulture); }
        }

        /// <summary>
        /// Uses the same network, cloud, cellular order as the other counts; each Ready setter
        /// notifies this property when its flag changes.
        /// </summary>
        public string ReadyConnectionsCount {
            get { return (new[] {IsNetworkConnectionReady, IsCloudConnectionReady, IsWylessConnectionReady}).CountTrue().ToString(CultureInfo.InvariantCulture); }
        }

        public string EnabledConnectionsCount {
            get {
                return (new[] {IsNetworkConnectionEnabled, IsCloudConnectionEnabled, IsWylessConnectionEnabled}).CountTrue().ToString(CultureInfo.InvariantCulture);
            }
        }
        #endregion

        /// <summary>
        /// The logger is resolved once for the declaring type of this static initializer, which is
        /// RapConnectionsViewModel.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Validates the whole view model through the non-generic validator and copies the result
        /// into AllowNext, leaving AllowBack and AllowCancel untouched.
        /// </summary>
        private void RefreshNavigationButtons() {
            ValidationResult results = Validator.Validate(new ValidationContext<object>(this));
            AllowNext = results.IsValid;
        }
    }
}
