/*
 * Wraps each item in a SelectionItem and keeps the wrappers as a List, turning an item's
 * IsSelected change into a PropertyChanged for SelectionCount so bound views can refresh the
 * count. SelectionCount is recounted on each read, and SelectAll and UnselectAll set the flag on
 * every item.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Ixdalin.CertMakerComponent.CustomControl.Support
{
    /// <summary>
    /// Items with a selection check box each. Raises PropertyChanged for SelectionCount whenever an
    /// item's selection changes.
    /// </summary>
    public class SelectionList<T> : List<SelectionItem<T>>, INotifyPropertyChanged
    {
        public SelectionList(IEnumerable<T> items)
            : base(items.Select(i => new SelectionItem<T>(i)))
        {
            // Subscription happens only here, so items added later through List methods raise no
            // SelectionCount notification.
            foreach (var item in this)
            {
                item.PropertyChanged += OnItemPropertyChanged;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public int SelectionCount
        {
            get { return this.Count(i => i.IsSelected); }
        }

        public void SelectAll()
        {
            ForEach(i => i.IsSelected = true);
        }

        public void UnselectAll()
        {
            ForEach(i => i.IsSelected = false);
        }

        public IEnumerable<T> GetSelectedItems()
        {
            return this.Where(i => i.IsSelected).Select(i => i.Item);
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The handler is copied first so an unsubscribe between the check and the call cannot
            // leave it null.
            var handler = PropertyChanged;
            if (e.PropertyName == "IsSelected" && handler != null)
            {
                handler(this, new PropertyChangedEventArgs("SelectionCount"));
            }
        }
    }
}
