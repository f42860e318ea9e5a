// Stand-in for AvalonWizard (not served): a wizard control with only the members this project
// uses. Its pages are its items; it shows one page at a time with Back, Next, Finish and Cancel,
// honouring the page view model's Show* and Allow* flags.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AvalonWizard.Mvvm;

namespace AvalonWizard
{
    public enum WizardStyle
    {
        Blank
    }

    /// <summary>
    /// Drives a wizard from outside.
    /// </summary>
    public interface IWizardController
    {
    }

    /// <summary>
    /// One page of a wizard: its header and content are the page view model.
    /// </summary>
    public class WizardPage : HeaderedContentControl
    {
        static WizardPage()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WizardPage), new FrameworkPropertyMetadata(typeof(WizardPage)));
        }

        public Wizard Wizard { get; internal set; }
    }

    public class Wizard : ItemsControl
    {
        public static readonly DependencyProperty CurrentPageProperty =
            DependencyProperty.Register("CurrentPage", typeof(WizardPage), typeof(Wizard), new PropertyMetadata(null));

        public static readonly RoutedEvent FinishedEvent =
            EventManager.RegisterRoutedEvent("Finished", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Wizard));

        public static readonly RoutedEvent CancelledEvent =
            EventManager.RegisterRoutedEvent("Cancelled", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(Wizard));

        private readonly List<WizardPage> _pages = new List<WizardPage>();

        static Wizard()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Wizard), new FrameworkPropertyMetadata(typeof(Wizard)));
        }

        public Wizard()
        {
            BackCommand = new WizardCommand(() => Move(-1), () => Page != null && Page.AllowBack && Index > 0);
            NextCommand = new WizardCommand(() => Move(1), () => Page != null && Page.AllowNext && Index < _pages.Count - 1);
            FinishCommand = new WizardCommand(Finish, () => Page != null && Page.AllowFinish);
            CancelCommand = new WizardCommand(() => RaiseEvent(new RoutedEventArgs(CancelledEvent, this)), () => Page == null || Page.AllowCancel);
        }

        public event RoutedEventHandler Finished
        {
            add { AddHandler(FinishedEvent, value); }
            remove { RemoveHandler(FinishedEvent, value); }
        }

        public event RoutedEventHandler Cancelled
        {
            add { AddHandler(CancelledEvent, value); }
            remove { RemoveHandler(CancelledEvent, value); }
        }

        public WizardPage CurrentPage
        {
            get { return (WizardPage)GetValue(CurrentPageProperty); }
            private set { SetValue(CurrentPageProperty, value); }
        }

        public ICommand BackCommand { get; private set; }
        public ICommand NextCommand { get; private set; }
        public ICommand FinishCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }

        private int Index
        {
            get { return _pages.IndexOf(CurrentPage); }
        }

        private WizardPageViewModelBase Page
        {
            get { return CurrentPage == null ? null : CurrentPage.Content as WizardPageViewModelBase; }
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            _pages.Clear();
            _pages.AddRange(Items.Cast<object>().Select(item => new WizardPage { Wizard = this, Content = item, DataContext = item }));
            if (!_pages.Contains(CurrentPage))
            {
                Enter(_pages.FirstOrDefault());
            }
        }

        private void Move(int step)
        {
            if (step > 0)
            {
                Run(Page.CommitCommand);
            }
            Enter(_pages[Index + step]);
        }

        private void Finish()
        {
            Run(Page.CommitCommand);
            RaiseEvent(new RoutedEventArgs(FinishedEvent, this));
        }

        private void Enter(WizardPage page)
        {
            if (Page != null)
            {
                Page.PropertyChanged -= OnPagePropertyChanged;
            }
            CurrentPage = page;
            if (Page != null)
            {
                Page.PropertyChanged += OnPagePropertyChanged;
                Run(Page.InitializeCommand);
            }
            CommandManager.InvalidateRequerySuggested();
        }

        private void OnPagePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            CommandManager.InvalidateRequerySuggested();
        }

        private static void Run(ICommand command)
        {
            if (command != null && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }

        private class WizardCommand : ICommand
        {
            private readonly Action _execute;
            private readonly Func<bool> _canExecute;

            public WizardCommand(Action execute, Func<bool> canExecute)
            {
                _execute = execute;
                _canExecute = canExecute;
            }

            public event EventHandler CanExecuteChanged
            {
                add { CommandManager.RequerySuggested += value; }
                remove { CommandManager.RequerySuggested -= value; }
            }

            public bool CanExecute(object parameter)
            {
                return _canExecute();
            }

            public void Execute(object parameter)
            {
                _execute();
            }
        }
    }
}
