/*
 * Code-behind for the profile wizard view. Whenever the data context changes, it hands the wizard
 * control to the new ProfileWizardViewModel. On finish, or on a cancel the user confirms, it asks
 * that view model to clean up and logs each step.
 */
namespace Ixdalin.CertMakerComponent.CustomControl.Views
{
    using System.Windows;
    using ViewModel;

    /// <summary>
    /// Interaction logic for ProfileWizard.xaml
    /// </summary>
    // ReSharper disable once InconsistentNaming
    public partial class ProfileWizard
    {
        #region Logger
        static readonly ServiceStack.Logging.ILog Log = ServiceStack.Logging.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        public ProfileWizard()
        {
            InitializeComponent();
            // The view model reads the current page from the Wizard for F1 help.
            DataContextChanged += (sender, e) =>
            {
                // Any other context type, including null when the context is cleared, is ignored,
                // so the handler never sets the wizard on a missing view model.
                var viewModel = e.NewValue as ProfileWizardViewModel;
                if (viewModel != null)
                {
                    viewModel.ProfileWizard = RapWizard;
                }
            };
        }

        private void Wizard_OnCancelled(object sender, RoutedEventArgs e)
        {
            // Cleanup runs only after the user answers Yes; No leaves the wizard and its view
            // model untouched.
            if (System.Windows.MessageBox.Show("Are you sure you want to cancel building the profile?", "Cancel Profile Wizard", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.Yes)
            {
                Cleanup();
            }
        }
        private void Wizard_OnFinished(object sender, RoutedEventArgs e)
        {
            Cleanup();
        }

        private void Cleanup()
        {
            Log.Info("Start Wizard Window Cleanup");
            // Finish and confirmed cancel share this path; if the context is not a
            // ProfileWizardViewModel it only logs.
            var viewModel = DataContext as ProfileWizardViewModel;
            if(viewModel!=null)
            {
                Log.Info("WizardViewModel Cleanup required");
                viewModel.Cleanup();
            }
            Log.Info("End Wizard Window Cleanup");
        }
    }
}
