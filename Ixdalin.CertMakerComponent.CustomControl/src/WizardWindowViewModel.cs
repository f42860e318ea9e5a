/*
 * View model for the wizard window that swaps the content view model the window displays. It
 * starts on a profile type selector and listens on the MvvmLight messenger for ContentResults. On
 * each message it either closes the window or replaces the content with a profile wizard for the
 * chosen profile type. On construction it also stores the app and certificate folder paths, under
 * the user's Documents folder, in settings and creates the folders if they are absent.
 */
namespace Ixdalin.CertMakerComponent.CustomControl
{
    using System;
    using System.IO;
    using Api;
    using Ixdalin.CertMakerComponent.CustomControl.Help;
    using Core.Enumerations;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.Ioc;
    using GalaSoft.MvvmLight.Messaging;
    using Views;

    /// <summary>
    /// This class contains properties that a View can data bind to.
    /// <para>
    /// See http://www.galasoft.ch/mvvm
    /// </para>
    /// </summary>
    public class WizardWindowViewModel : ViewModelBase
    {
        #region Logger
        static readonly ServiceStack.Logging.ILog Log = ServiceStack.Logging.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        private readonly IBuilder _builder;
        private readonly object _panelId;
        private readonly string _certificateType;
        // ReSharper disable once NotAccessedField.Local
        private readonly Mode2ConnectionUsers _mode2ConnectionUser;

        /// <summary>
        /// Must be assigned before any exit message arrives, because HandleContentResults invokes
        /// it directly.
        /// </summary>
        public Action CloseAction;

        public WizardWindowViewModel(IBuilder builder, object panelId, string certificateType, Mode2ConnectionUsers mode2ConnectionUser)
        {
            _builder = builder;
            _panelId = panelId;
            _certificateType = certificateType;
            _mode2ConnectionUser = mode2ConnectionUser;
            // Every ContentResults sent through the default messenger reaches this instance.
            Messenger.Default.Register<ContentResults>(this, HandleContentResults);

            ContentViewModel = new ViewModel.ProfileTypeSelectorViewModel();

            InitializeDocumentsDirectory();
        }

        private void HandleContentResults(ContentResults results)
        {
            if (results.ExitComponent)
            {
                CloseAction();
                return;
            }
            // Results must be a boxed Api.Enumerations.ProfileType; any other value, including
            // null, makes this cast throw.
            ContentViewModel = new ViewModel.ProfileWizardViewModel(_builder, _panelId, (Api.Enumerations.ProfileType)results.Results);
        }

        public const string ContentViewModelPropertyName = "ContentViewModel";
        private ViewModelBase _contentViewModel = new ViewModel.ProfileTypeSelectorViewModel();
        public ViewModelBase ContentViewModel
        {
            get
            {
                return _contentViewModel;
            }
            set
            {
                // Uses reference comparison, so assigning the same instance again raises no change
                // notification.
                if (_contentViewModel == value)
                {
                    return;
                }
                _contentViewModel = value;
                RaisePropertyChanged(ContentViewModelPropertyName);
            }
        }

        private static void InitializeDocumentsDirectory()
        {
            // Environment.SpecialFolder.Personal resolves to the user's Documents folder on
            // Windows.
            Settings.Default.IxdalinAppFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Ixdalin Security");
            Settings.Default.CertificateFolder = Path.Combine(Settings.Default.IxdalinAppFolder, "Certificates");
            // The paths are saved before the folders are created, so settings are persisted even
            // if directory creation later fails.
            Settings.Default.Save();

            if (!Directory.Exists(Settings.Default.IxdalinAppFolder))
            {
                Directory.CreateDirectory(Settings.Default.IxdalinAppFolder);
            }
            if (!Directory.Exists(Settings.Default.CertificateFolder))
            {
                Directory.CreateDirectory(Settings.Default.CertificateFolder);
            }
        }
    }
}
