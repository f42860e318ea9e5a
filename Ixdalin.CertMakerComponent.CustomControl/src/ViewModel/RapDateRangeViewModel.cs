/*
 * Runs the wizard page where the profile's effective and expiration dates are chosen. The
 * constructor writes default dates straight into the fields, registers the date range validator
 * and runs RefreshPage once. After that, each date setter stores its value, notifies and calls
 * RefreshPage again. RefreshPage validates the page, sets AllowNext from the result and fills
 * DateNoticeMessage with either the validity span or the validation errors. Committing the page
 * sends a build request through the messenger.
 */
using System;
using System.Linq;

using Ixdalin.CertMakerComponent.Api;
using Ixdalin.CertMakerComponent.CustomControl.Messages;
using Ixdalin.CertMakerComponent.CustomControl.Support;
using Ixdalin.CertMakerComponent.CustomControl.Validators;
using FluentValidation;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;

namespace Ixdalin.CertMakerComponent.CustomControl.ViewModel {
    /// <summary>Encapsulate profile date range operations and data.</summary>
    public class RapDateRangeViewModel : RapWizardPageViewModelBase
    {
        #region Class members

        private DateTime _effectiveDate;
        private DateTime _expirationDate;
        private string _dateNoticeMessage;
        private CertificateParameters _certificateParameters;
        private IValidator _validator;
        #endregion

        public RapDateRangeViewModel(System.Collections.Generic.IList<object> pages)
            : base(pages)
        {
            Header = "Remote Access Profile Builder";
            ShowNext = true;
            ShowCancel = true;
            ShowBack = true;

            AllowCancel = true;
            AllowBack = true;
            // Commit builds nothing here; it sends a BuildCertificateMessage to whatever
            // recipients are registered on the default messenger.
            CommitCommand = new RelayCommand(BuildCertificateCommand);

            // Defaults go into the fields, not the properties, so nothing notifies or validates
            // before RefreshPage below. Effective is today at midnight; expiration is 2035-12-31
            // 23:59:59, already the form the ExpirationDate setter produces.
            _effectiveDate = DateTime.Now.Date;
            _expirationDate = new DateTime(2035, 12, 31) + new TimeSpan(23, 59, 59);

            // Registered before RefreshPage, which is the first caller of the Validator property.
            SimpleIoc.Default.Register<IValidator<RapDateRangeViewModel>, DateRangeValidator>();

            RefreshPage();
        }


        private IValidator Validator {
            get {
                if (_validator == null) {
                    _validator = new ValidatorFactory().GetValidator(GetType().UnderlyingSystemType);
                }
                return _validator;
            }
        }

        private void BuildCertificateCommand() {
            Messenger.Default.Send<BuildCertificateMessage>(new BuildCertificateMessage());
        }

        /// <summary>Sets and gets the EffectiveDate property.  Changes to that property's value raise the PropertyChanged event. </summary>
        public DateTime EffectiveDate {
            get { return _effectiveDate; }

            set {
                // The effective date is stored as given, time of day included, unlike the
                // expiration date.
                if (_effectiveDate == value) {
                    return;
                }

                _effectiveDate = value;
                NotifyOfPropertyChanged("EffectiveDate");
                RefreshPage();
            }
        }

        /// <summary>Sets and gets the ExpirationDate property.  Changes to that property's value raise the PropertyChanged event. </summary>
        public DateTime ExpirationDate {
            get { return _expirationDate; }

            set {
                // The comparison uses the incoming value before its time is forced. A value on the
                // stored day but with a different time therefore still gets through, stores the
                // same date, and notifies and revalidates again.
                if (_expirationDate == value) {
                    return;
                }

                // Force the time of day to 23:59:59
                // 2030-06-15 08:30 becomes 2030-06-15 23:59:59, so the final day is covered in
                // full.
                _expirationDate = value.Date + new TimeSpan(23, 59, 59);
                NotifyOfPropertyChanged("ExpirationDate");
                RefreshPage();
            }
        }

        public string DateNoticeMessage {
            get { return _dateNoticeMessage; }

            set {
                // Notifies only when the text changes, so repeated refreshes that give the same
                // message stay silent.
                if (_dateNoticeMessage == value) {
                    return;
                }

                _dateNoticeMessage = value;
                NotifyOfPropertyChanged("DateNoticeMessage");
            }
        }

        /// <summary>
        /// Runs on construction and after every date change, and always rewrites the message, so it
        /// never keeps an old span or old errors.
        /// </summary>
        internal void RefreshPage() {
            var results = Validator.Validate(new ValidationContext<object>(this));
            AllowNext = results.IsValid;

            // When the dates are invalid, the span is replaced by one error message per line, in
            // the validator's order.
            if (results.IsValid) {
                var ds = new DateSpan();
                // The span text is DateSpan's string form after DateDifference is given the two
                // stored dates.
                ds.DateDifference(_effectiveDate, _expirationDate, true);
                DateNoticeMessage = string.Format("Profile will be valid for\n{0}", ds);
            } else {
                // Show the errors...
                DateNoticeMessage = string.Join(Environment.NewLine, results.Errors.Select(err => err.ErrorMessage).ToList());
            }
        }
    }
}
