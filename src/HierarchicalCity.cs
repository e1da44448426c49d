/*
 * Holds one node of a place tree. Its name, expansion, selection and child list raise
 * PropertyChanged, so a bound tree control follows changes made in code. Nodes form a tree through
 * SubClass. ExpandSuperclasses recurses down from the node it is called on and expands every
 * ancestor of a target, while CollapseAll walks the whole subtree with an explicit stack, clearing
 * IsExpanded and IsSelected. Both compare nodes by reference.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Generic;

namespace AutoCompleteTextBox
{
    public class HierarchicalCity : INotifyPropertyChanged
    {

        private string _CityName = "";


        public HierarchicalCity(string city)
        {
            this.CityName = city;

            this.SubClass = new ObservableCollection<HierarchicalCity>();
        }

        /// <summary>
        /// Uses the given collection as the child list itself, so nodes added to it later appear
        /// under this node.
        /// </summary>
        public HierarchicalCity(string City, ObservableCollection<HierarchicalCity> sub)
        {
            this.CityName = City;
            this.SubClass = sub;
        }

        public string CityName
        {
            get { return this._CityName; }
            set
            {
                this._CityName = value;
                this.OnPropertyChanged("CityName");
            }
        }



        private bool isExpanded;

        public bool IsExpanded
        {
            get 
            { 
                return isExpanded; 
            }
            set
            {
                isExpanded = value;
                OnPropertyChanged("IsExpanded");
            }
        }

        private bool isSelected;

        public bool IsSelected
        {
            get 
            { 
                return isSelected; 
            }
            set
            {
                isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        private ObservableCollection<HierarchicalCity> _SubClass = new ObservableCollection<HierarchicalCity>();

        public ObservableCollection<HierarchicalCity> SubClass
        {
            get { return _SubClass; }
            set
            {
                _SubClass = value;
                this.OnPropertyChanged("SubClass");
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Reads the handler once into a local so the null check and the call use the same
        /// delegate.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        /// <summary>
        /// Returns true when the target is this node or lies below it; the target itself is left
        /// unchanged. Example: India.ExpandSuperclasses(Thane) expands Bombay, Maharastra and
        /// India.
        /// </summary>
        public bool ExpandSuperclasses(HierarchicalCity itemToLookFor)
        {
            return ApplyActionToSuperclasses(itemToLookFor, (superclass) => superclass.IsExpanded = true);
        }

        public void CollapseAll()
        {
            ApplyActionToAllItems();
        }

        private void ActionCollapse(HierarchicalCity item)
        {
            item.IsExpanded = false;
            item.IsSelected = false;
        }

        /// <summary>
        /// Depth-first over this node and every descendant; visit order doesn't matter since each
        /// node gets the same action.
        /// </summary>
        private void ApplyActionToAllItems()
        {
            var itemsTraversalStack = new Stack<HierarchicalCity>();
            itemsTraversalStack.Push(this);

            while (itemsTraversalStack.Count != 0)
            {
                HierarchicalCity current = itemsTraversalStack.Pop();
                ActionCollapse(current);
                foreach (HierarchicalCity child in current.SubClass)
                {
                    itemsTraversalStack.Push(child);
                }
            }
        }

        /// <summary>
        /// True travels back up the path to the first match found. Each node on that path except
        /// the target runs the action once, and the loop stops at the first child holding the
        /// target, so later branches are not visited.
        /// </summary>
        private bool ApplyActionToSuperclasses(HierarchicalCity itemToLookFor, Action<HierarchicalCity> itemAction)
        {
            if (itemToLookFor == this)
            {
                return true;
            }

            foreach (HierarchicalCity child in SubClass)
            {
                bool expandChild = child.ApplyActionToSuperclasses(itemToLookFor, itemAction);

                if (expandChild)
                {
                    itemAction(this);
                    return true;
                }
            }

            return false;
        }

    }
}
