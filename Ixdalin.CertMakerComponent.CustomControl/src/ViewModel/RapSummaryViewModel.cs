/*
 * Serves the last wizard page, which summarizes the created profile and lets the user open the
 * certificate folder or start an email with delivery instructions. It is the finish page: Finish
 * is allowed, Next is disabled, and Cancel is hidden but still allowed. CreateEmail and
 * PanelAccountName both read CertificateSummaryInfo, so it must be assigned before either is used.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Text;

using Ixdalin.CertMakerComponent.CustomControl.Model;
using GalaSoft.MvvmLight.Command;

namespace Ixdalin.CertMakerComponent.CustomControl.ViewModel {
    /// <summary>Encapsulate CertificateSummary operations and data.</summary>
    public class RapSummaryViewModel : RapWizardPageViewModelBase
    {
        #region Class members
        CertificateSummaryInfo _certificateSummaryInfo;
        #endregion

        public RapSummaryViewModel(System.Collections.Generic.IList<object> pages)
            : base(pages)
        {
            Header = "Remote Access Profile Builder";
            ShowNext = true;
            ShowCancel = false;
            ShowBack = true;
            IsFinishPage = true;

            AllowBack = true;
            AllowCancel = true;
            AllowNext = false;
            AllowFinish = true;

            CreateEmailCommand = new RelayCommand(CreateEmail);
            OpenLocationCommand = new RelayCommand(OpenFileLocation);
            CommitCommand = new RelayCommand(FinishWizard);
            // Repeats the base constructor's binding of InitializeCommand to OnPageStartUp, which
            // sets the "Page n of m" subtitle.
            InitializeCommand = new RelayCommand(OnPageStartUp);
        }

        public RelayCommand OpenLocationCommand { get; set; }
        public RelayCommand CreateEmailCommand { get; set; }

        private void OpenFileLocation() {
            var procStartInfo = new ProcessStartInfo {
                FileName = "explorer.exe",
            };

            // Put out the path: Specified or default...
            var certPath = Settings.Default.CertificateFolder;
            // With no configured folder, explorer.exe starts without arguments and opens its
            // default location.
            if (!String.IsNullOrEmpty(certPath)) {
                procStartInfo.Arguments = certPath;
            }

            Process.Start(procStartInfo);
        }

        private void CreateEmail() {
            var message = new StringBuilder();
            // The body goes into a mailto URI, so "%0A" is used as the encoded line break and the
            // panel's names are escaped.
            message.Append("This profile has been created especially for%0A%0A");
            // The user line depends on AuthorizedPanelUsers.Count. Two or more gives "User Name:
            // Multiple", exactly one gives that user's escaped name with null treated as empty,
            // and zero writes no user line.
            if (_certificateSummaryInfo.CertificateParameters.AuthorizedPanelUsers.Count > 1) {
                message.AppendFormat("User Name: {0}%0A", String.Join(", ", new[] { "Multiple" }));
            }
            else if (_certificateSummaryInfo.CertificateParameters.AuthorizedPanelUsers.Count == 1) {
                message.AppendFormat("User Name: {0}%0A", String.Join(", ", new[] { Uri.EscapeDataString(_certificateSummaryInfo.CertificateParameters.AuthorizedPanelUsers.First().UserName ?? string.Empty) }));
            }
            // A null account name becomes empty, so the line still appears as "Account: " followed
            // by the two encoded breaks.
            message.AppendFormat("Account: {0}%0A%0A", Uri.EscapeDataString(_certificateSummaryInfo.PanelAccountName ?? string.Empty));
            message.Append(@"To use this profile, open the attachment on a supported smartphone or tablet after you install Remote Security Control ");
            message.Append(@"from the appropriate app store (iTunes, Google Play).%0A%0A");
            message.Append(@"To transfer the profile from this email to the Remote Security Control application,.%0A");
            message.Append(@"1. Scroll down to the bottom of this email to locate an attachment with a name that starts with your User Name.%0A");
            message.Append(@"2. Touch the attachment to reveal available options.%0A");
            message.Append(@"3. Touch the “Open in RS Control” button to automatically transfer the profile to the Remote Security Control application.%0A");
            
            // The mailto URI has no recipient, so the default mail handler opens a draft for the
            // user to address; the subject is inserted as written.
            Process.Start(String.Format("mailto:?subject={0}&body={1}", "Ixdalin Remote Access Profile Delivery", message));
        }

        private void FinishWizard() {
            // Finishing only writes a line to the console.
            Console.WriteLine("Wizard Complete");
        }

        #region Properties

        /// <summary>Sets and gets the CertificateSummaryInfo property.</summary>
        public CertificateSummaryInfo CertificateSummaryInfo {
            get { return _certificateSummaryInfo; }

            set {
                // Raises no change notification, so bindings to PanelAccountName do not refresh
                // when a new summary is assigned.
                _certificateSummaryInfo = value;
            }
        }

        public string PanelAccountName { get { return _certificateSummaryInfo.PanelAccountName; } }
        #endregion
    }
}
