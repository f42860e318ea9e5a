// Stand-in for AvalonWizard (not served): the page view model base the wizard reads.
// Only the members this project uses; it holds no WPF types.
using System.ComponentModel;
using System.Windows.Input;

namespace AvalonWizard.Mvvm
{
    /// <summary>
    /// What a wizard page shows and allows, and the commands the wizard runs when it enters the
    /// page and when it leaves it forward.
    /// </summary>
    public class WizardPageViewModelBase : INotifyPropertyChanged
    {
        private string _header;
        private string _subtitle;
        private bool _showBack, _showNext, _showCancel, _allowBack, _allowNext, _allowCancel, _allowFinish, _isFinishPage;
        private ICommand _commitCommand, _initializeCommand;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Header { get { return _header; } set { Set(ref _header, value, "Header"); } }
        public string Subtitle { get { return _subtitle; } set { Set(ref _subtitle, value, "Subtitle"); } }
        public bool ShowBack { get { return _showBack; } set { Set(ref _showBack, value, "ShowBack"); } }
        public bool ShowNext { get { return _showNext; } set { Set(ref _showNext, value, "ShowNext"); } }
        public bool ShowCancel { get { return _showCancel; } set { Set(ref _showCancel, value, "ShowCancel"); } }
        public bool AllowBack { get { return _allowBack; } set { Set(ref _allowBack, value, "AllowBack"); } }
        public bool AllowNext { get { return _allowNext; } set { Set(ref _allowNext, value, "AllowNext"); } }
        public bool AllowCancel { get { return _allowCancel; } set { Set(ref _allowCancel, value, "AllowCancel"); } }
        public bool AllowFinish { get { return _allowFinish; } set { Set(ref _allowFinish, value, "AllowFinish"); } }
        public bool IsFinishPage { get { return _isFinishPage; } set { Set(ref _isFinishPage, value, "IsFinishPage"); } }

        /// <summary>Run when the wizard leaves this page forward.</summary>
        public ICommand CommitCommand { get { return _commitCommand; } set { Set(ref _commitCommand, value, "CommitCommand"); } }

        /// <summary>Run when the wizard enters this page.</summary>
        public ICommand InitializeCommand { get { return _initializeCommand; } set { Set(ref _initializeCommand, value, "InitializeCommand"); } }

        protected void NotifyOfPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void Set<T>(ref T field, T value, string propertyName)
        {
            if (Equals(field, value))
            {
                return;
            }
            field = value;
            NotifyOfPropertyChanged(propertyName);
        }
    }
}
