using System.ComponentModel;

namespace Ixdalin.CertMakerComponent.CustomControl.Support
{
    /// <remarks>
    /// Allows us to use a standard Data Grid for our data
    /// By adding a check box
    /// 
    /// If we use T as a Dto, we can post our selected objects
    /// right back to our server
    /// </remarks>
    public class SelectionItem<T> : INotifyPropertyChanged
    {
        /// <summary>
        /// Notifies only on a real change.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (value == _isSelected) return;
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public T Item
        {
            get { return _item; }
            set
            {
                // Equals is called on the new value, so a null reference-type value throws here.
                if (value.Equals(_item)) return;
                _item = value;
                OnPropertyChanged("Item");
            }
        }

        /// <summary>
        /// Sets through the properties, but no handler is attached yet, so no event is observed.
        /// </summary>
        public SelectionItem(T item, bool isSelected)
        {
            Item = item;
            IsSelected = isSelected;
        }

        public SelectionItem(T item) : this(item, false) { }

        private bool _isSelected;
        private T _item;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied to a local so that an unsubscribe between the check and the call
        /// cannot null it.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

}
