/*
 * Window that hosts the certificate profile wizard. Its constructor registers a resource-string
 * manager and the F1 help callbacks in the MvvmLight default container, but only if none is
 * registered yet. It then creates a WizardWindowViewModel as the data context and wires that view
 * model's close action to this window's Close.
 */
using System;
using Ixdalin.CertMakerComponent.Api;
using Ixdalin.CertMakerComponent.CustomControl.Help;
using Ixdalin.CertMakerComponent.CustomControl.ViewModel;
using Ixdalin.CertMakerComponent.CustomControl.Views;
using Ixdalin.Core.Enumerations;
using GalaSoft.MvvmLight.Ioc;

#pragma warning disable 1591

namespace Ixdalin.CertMakerComponent.CustomControl
{
    /// <summary>
    /// Interaction logic for WizardWindow.xaml
    /// </summary>
    public partial class WizardWindow
    {
        #region Logger
        static readonly ServiceStack.Logging.ILog Log = ServiceStack.Logging.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        /// <summary>
        /// Uses a fresh RapContextHelp as the F1 help handler.
        /// </summary>
        public WizardWindow(IBuilder builder, object panelId, string certificateType, Mode2ConnectionUsers mode2ConnectionUser)
            : this(builder, panelId, certificateType, mode2ConnectionUser, new RapContextHelp())
        {
        }

        /// <summary>
        /// helpCallbacks answers F1 on the wizard pages.
        /// </summary>
        public WizardWindow(IBuilder builder, object panelId, string certificateType, Mode2ConnectionUsers mode2ConnectionUser, RapContextHelp helpCallbacks)
        {
            Log.Info(String.Format("Ctor ProfileWizard, panelId:{0} certificateType:{1} mode2ConnectionUser:{2}", panelId, certificateType, mode2ConnectionUser));
            InitializeComponent();

            // Register the callback to return resource strings to the core component
            if (!SimpleIoc.Default.IsRegistered<IResourceManager>())
            {
                // Strings come from the Properties.Resources set embedded in the assembly that
                // contains RapConnectionsViewModel.
                SimpleIoc.Default.Register<IResourceManager>(() => new IxdalinResourceManager("Ixdalin.CertMakerComponent.CustomControl.Properties.Resources", typeof(RapConnectionsViewModel).Assembly));
            }
            // Because of this guard, the first registered helpCallbacks stays in the container; a
            // later window's helpCallbacks argument is not registered.
            if (!SimpleIoc.Default.IsRegistered<IRapContextHelp>())
            {
                SimpleIoc.Default.Register<IRapContextHelp>(() => helpCallbacks);
            }

            var viewModel = new WizardWindowViewModel(builder, panelId, certificateType, mode2ConnectionUser);
            DataContext = viewModel;

            // Set the exit behaviour
            if (viewModel.CloseAction == null)
            {
                // Closing this window is how the view model ends the wizard when it receives an
                // exit request.
                viewModel.CloseAction = Close;
            }
        }
    }
}
