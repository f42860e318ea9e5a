/*
 * Drives a certificate-creation wizard for one panel. The constructor asks the builder for the
 * panel's details and users, then fills Pages in order with the connection page, an optional user
 * page, the date-range page and the summary page; each page gets the same Pages list. When a
 * BuildCertificateMessage arrives, the page values are gathered into CertificateParameters. The
 * builder then creates the certificate, CertificateNamer names it and CertificateFilePersister
 * saves it, and a CertificateSummaryInfo is always posted to the summary page. F1 shows help for
 * the current page, and Cleanup undoes the container and messenger registrations and announces
 * exit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using AvalonWizard;
using AvalonWizard.Mvvm;
using Ixdalin.CertMakerComponent.Api;
using Ixdalin.CertMakerComponent.Api.Enumerations;
using Ixdalin.CertMakerComponent.Api.Exceptions;
using Ixdalin.CertMakerComponent.CustomControl.Help;
using Ixdalin.CertMakerComponent.CustomControl.Messages;
using Ixdalin.CertMakerComponent.CustomControl.Model;
using Ixdalin.CertMakerComponent.CustomControl.Views;
using Ixdalin.Core.Enumerations;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using ServiceStack.Logging;
using ServiceStack.Text;

namespace Ixdalin.CertMakerComponent.CustomControl.ViewModel
{
    public class ProfileWizardViewModel : ViewModelBase
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Panel key passed unchanged to every builder call and shown in the panel-not-found
        /// message.
        /// </summary>
        private readonly object _panelId;
        private WizardStyle _selectedStyle;
        private IWizardController _wizardController;
        private readonly IBuilder _builder;
        private readonly string _panelName;
        private readonly RapConnectionsViewModel _rapConnections;
        private readonly RapUsersViewModel _rapUsers;
        /// <summary>
        /// At most one of _rapUsers and _rapPanelEnabledUsers is created, and only for custom mode
        /// 2 users; the other stays null.
        /// </summary>
        private readonly RapPanelEnabledUsersViewModel _rapPanelEnabledUsers;
        private readonly RapDateRangeViewModel _rapDateRange;
        private readonly RapSummaryViewModel _rapSummary;
        private ProfileType _profileType;

        public RelayCommand F1ExecuteCommand { get; private set; }
        /// <summary>
        /// This guid is here so that the developer 
        /// can be sure who the view model instance is
        /// </summary>
        public readonly Guid VmGuid = Guid.NewGuid();

        public ProfileWizardViewModel(IBuilder builder, object panelId, ProfileType profileType)
        {
            _builder = builder;
            _panelId = panelId;
            _profileType = profileType;
            Log.Info(
                string.Format("Ctor WizardViewModel panelID:{0},application:{1},mode2User:{2}", panelId,
                    profileType.Name, profileType.Mode2ConnectionUser));
            Log.Info(string.Format("Wizard View Model Instance: {0}", VmGuid));
            // F1 help is wired before the try block, so it exists even when the panel lookup
            // fails.
            F1ExecuteCommand = new RelayCommand(ShowWizardPageHelp);

            // Pages must exist before any page view model is built, because each one receives this
            // same list.
            Pages = new List<object>();

            try
            {
            SelectedStyle = WizardStyle.Blank;
            // GetPanelDetail also takes the mode 2 connection user. Both lookups run before any
            // page is added.
            var panelDetail = builder.GetPanelDetail(panelId, profileType.Mode2ConnectionUser);
            Log.Info(string.Format("Panel Detail for PanelId:{0}", panelDetail.Dump()));
            var panelUsers = builder.GetPanelUsers(panelId);
            _panelName = panelDetail.PanelName;
            _rapConnections = new RapConnectionsViewModel(profileType, panelDetail.Connections, Pages);
            Pages.Add(_rapConnections);
            // User selection pages appear only for custom mode 2 users; which page appears depends
            // on whether the panel itself supports enabling remote users.
            if (profileType.Mode2ConnectionUser == Mode2ConnectionUsers.Custom)
            {
                if (panelDetail.SupportsRemoteEnableUserOnPanel)
                {
                    // On such panels, only users already enabled for remote access are offered,
                    // ordered by their panel user index.
                    var users =
                        panelUsers.Where(u => u.RemoteAccessEnabled).OrderBy(y => y.UserIndex).ToList();
                    _rapPanelEnabledUsers = new RapPanelEnabledUsersViewModel(users, Pages);
                    Pages.Add(_rapPanelEnabledUsers);
                }
                else
                {
                    _rapUsers = new RapUsersViewModel(panelUsers, Pages);
                    Pages.Add(_rapUsers);
                }
            }
            // The date-range and summary pages always come last, in that order.
            _rapDateRange = new RapDateRangeViewModel(Pages);
            Pages.Add(_rapDateRange);
            _rapSummary = new RapSummaryViewModel(Pages);
            Pages.Add(_rapSummary);
            // Registering only after every page exists lets the build handler rely on the
            // connection, date-range and summary pages being set.
            Messenger.Default.Register<BuildCertificateMessage>(this, HandleBuildCertificateMessage);
            }
            catch (EntityNotFoundException e)
            {
                // When a lookup cannot find an entity, the wizard shows only a summary page with
                // the inner exception's message. The build message is not registered in this case,
                // so this instance never builds a certificate.
                _rapSummary = new RapSummaryViewModel(Pages);
                Pages.Add(_rapSummary);
                _rapSummary.CertificateSummaryInfo = new CertificateSummaryInfo()
                {
                    IsBuildError = true,
                    BuildErrorsMessage = e.InnerException.Message
                };
            }
        }

        private void ShowWizardPageHelp()
        {
            // The help delegates are fetched from the container on each press.
            IRapContextHelp contextHelp = SimpleIoc.Default.GetInstance<IRapContextHelp>();
            // ProfileWizard must be assigned before F1 is pressed. The content of the wizard's
            // current page is a page view model, and its type picks the help topic.
            var type = ProfileWizard.CurrentPage.Wizard.CurrentPage.Content.GetType();
            if (type == typeof (RapConnectionsViewModel))
            {
                Log.Info("Rap Context Sensitive Help - connection types wizard page");
                // The first three topics are stored as delegates and run through DynamicInvoke,
                // while the summary topic is called directly. A page of any other type shows no
                // help.
                contextHelp.ConnectionTypePageHelp.DynamicInvoke();
            }
            else if (type == typeof (RapUsersViewModel) || type == typeof (RapPanelEnabledUsersViewModel))
            {
                Log.Info("Rap Context Sensitive Help - users wizard page");
                contextHelp.UsersSelectionPageHelp.DynamicInvoke();
            }
            else if (type == typeof (RapDateRangeViewModel))
            {
                Log.Info("Rap Context Sensitive Help - active date range wizard page");
                contextHelp.ActiveDatesPageHelp.DynamicInvoke();
            }
            else if (type == typeof (RapSummaryViewModel))
            {
                Log.Info("Rap Context Sensitive Help - summary wizard page");
                contextHelp.SummaryPageHelp();
            }
        }

        #region Properties

        public Wizard ProfileWizard { get; set; }

        public IList<object> Pages { get; private set; }

        public WizardStyle SelectedStyle
        {
            get { return _selectedStyle; }
            set
            {
                // PropertyChanged is raised only when the style actually changes.
                if (_selectedStyle != value)
                {
                    _selectedStyle = value;
                    RaisePropertyChanged("SelectedStyle");
                }
            }
        }

        public IWizardController WizardController
        {
            get { return _wizardController; }
        }

        public IList<WizardStyle> WizardStyles { get; set; }

        #endregion

        #region Event Handelers

        public void HandleBuildCertificateMessage(BuildCertificateMessage obj)
        {
            // failure starts as true and is cleared only after the certificate is saved, so any
            // exception leaves the summary marked as an error.
            bool failure = true;
            string buildCertificateErrorMessage = string.Empty;
            // The profile type, connection flags and dates are read from the pages at the moment
            // the message arrives.
            CertificateParameters param = new CertificateParameters()
            {
                CertificateType = _profileType.ProfileTypeId,
                Mode2ConnectionUser = _profileType.Mode2ConnectionUser,
                EffectiveDate = _rapDateRange.EffectiveDate,
                ExpirationDate = _rapDateRange.ExpirationDate,
                EnableCloudConnection = _rapConnections.IsCloudConnectionEnabled,
                EnableNetworkConnection = _rapConnections.IsNetworkConnectionEnabled,
                EnableWylessConnection = _rapConnections.IsWylessConnectionEnabled
            };

            // Authorized users are set only when the generic user page exists. With the
            // panel-enabled user page, or outside custom mode, they are left unset.
            if (_rapUsers != null)
            {
                param.AuthorizedPanelUsers = _rapUsers.PotentialUsersList.GetSelectedItems().ToList();
            }

            try
            {
                var response = _builder.CreateCertificate(_panelId, param);
                // The name is built from the builder's response, not from the wizard inputs: its
                // authorized users, panel name and allowed connections.
                var certificateNamer = new CertificateNamer(response);
                var certName = certificateNamer.GenerateCertificateName();
                Console.WriteLine("Handle Message guid: {0} name:{1}", VmGuid.ToString(), certName);
                // The storage folder comes from application settings, and saving moves that
                // folder's earlier files into its archive first.
                var persister = new CertificateFilePersister(Settings.Default.CertificateFolder);
                persister.SaveCertificate(response.Certificate, certName);
                failure = false;
            }
            catch (CreateCertificateException x)
            {
               
                // Not-found errors are mapped by entity type to readable messages; any other inner
                // error supplies its own message.
                if (x.InnerException is EntityNotFoundException)
                {
                    var notFoundEx = x.InnerException as EntityNotFoundException;
                    if (notFoundEx.EntityType == typeof(DealerInfo))
                    {
                        buildCertificateErrorMessage = "No Dealer information found";
                    }
                    else if (notFoundEx.EntityType == typeof (PanelSummary))
                    {
                        buildCertificateErrorMessage = String.Format("Panel not found for ID={0}. ", _panelId);
                    }
                    else
                    {
                        buildCertificateErrorMessage = "entity not found" + notFoundEx.StackTrace;
                    }
                }
                else
                {
                    buildCertificateErrorMessage = x.InnerException.Message;
                }
                Log.Error(buildCertificateErrorMessage, x);
            }
            catch (PersistCertificateException e)
            {
                // For save failures, advice about closing programs that may lock the file is
                // appended to the underlying error.
                buildCertificateErrorMessage = e.InnerException.Message +
                                               Environment.NewLine + Environment.NewLine +
                                               "Please close all applications that might currently access this file.  Another application can lock this file, such as when you attach the file to a web email client and the client remains open.";
                Log.Error("Error saving profile", e);
            }
            finally
            {
                // Runs on success and on every failure, including exceptions not caught here, so
                // the summary page always receives the parameters, panel name and outcome.
                _rapSummary.CertificateSummaryInfo = new CertificateSummaryInfo()
                {
                    CertificateParameters = param,
                    PanelAccountName = _panelName,
                    IsBuildError = failure,
                    BuildErrorsMessage = buildCertificateErrorMessage
                };

            }
        }

        #endregion

        #region Helper Methods
        public override void Cleanup()
        {
            Log.Info(
                string.Format("Start WizardViewModel Cleanup: WizardWizardViewModel IsRegistered?: {0}",
                    SimpleIoc.Default.IsRegistered<ProfileWizardViewModel>()));
            // Removes this view model, the resource manager and the help service from the
            // container; they can no longer be resolved until registered again.
            SimpleIoc.Default.Unregister<ProfileWizardViewModel>();
            SimpleIoc.Default.Unregister<IResourceManager>();
            Log.Info(
                string.Format("End Wizard Window Cleanup: IResourceManager IsRegistered?: {0}",
                    SimpleIoc.Default.IsRegistered<IResourceManager>()));
            SimpleIoc.Default.Unregister<IRapContextHelp>();
            Log.Info(
                string.Format("End Wizard Window Cleanup: IRapContextHelp IsRegistered?: {0}",
                    SimpleIoc.Default.IsRegistered<IRapContextHelp>()));
            
            // Stops build messages from reaching this instance before the exit message goes out.
            Messenger.Default.Unregister<BuildCertificateMessage>(this);
            
            Log.Info(
                string.Format("End Wizard Window Cleanup: WizardWizardViewModel IsRegistered?: {0}",
                    SimpleIoc.Default.IsRegistered<ProfileWizardViewModel>()));
            // Announces that the component should exit, with this view model as the sender.
            Messenger.Default.Send(new ContentResults() {ExitComponent = true, Sender = this});
            

            base.Cleanup();
        }

        #endregion
    }
}
