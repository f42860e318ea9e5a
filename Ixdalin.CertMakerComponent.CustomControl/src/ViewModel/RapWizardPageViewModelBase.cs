/*
 * Base for each wizard page here: it holds the shared, ordered page list and wires
 * InitializeCommand to set a "Page n of m" subtitle.
 */
using System.Collections.Generic;

using AvalonWizard.Mvvm;
using GalaSoft.MvvmLight.Command;

namespace Ixdalin.CertMakerComponent.CustomControl.ViewModel {
    /// <summary>Utilities: Base class for all wizard pages to use.</summary>
    public class RapWizardPageViewModelBase : WizardPageViewModelBase {

        protected readonly IList<object> Pages;
        protected RapWizardPageViewModelBase(IList<object> pages) {
            Pages = pages;
            InitializeCommand = new RelayCommand(OnPageStartUp);
        }

        protected void OnPageStartUp() {
            // IndexOf is zero-based, hence the +1: the third of five pages shows "Page 3 of 5",
            // and a page absent from the list would show "Page 0 of 5".
            Subtitle = string.Format("Page {0} of {1}", Pages.IndexOf(this)+1, Pages.Count);
        }

    }
}
