// Stand-in for Silverlight's System.Windows.Controls and the SDK's TreeView and AutoCompleteBox:
// only what src/ and its XAML use.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        /// <summary>
        /// The new element is already the focused one when the old one hears LostFocus. Focusing the
        /// focused element raises nothing.
        /// </summary>
        public bool Focus()
        {
            UIElement old = FocusManager.Focused;
            if (old != this)
            {
                FocusManager.Focused = this;
                if (old != null)
                {
                    old.Raise("LostFocus", new RoutedEventArgs());
                }
                Raise("GotFocus", new RoutedEventArgs());
            }
            return true;
        }
    }

    public class UserControl : Control
    {
    }

    public class Grid : FrameworkElement
    {
    }

    public class TextBlock : FrameworkElement
    {
        public static readonly DependencyProperty TextProperty = new DependencyProperty("");

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
    }

    public class TextChangedEventArgs : RoutedEventArgs
    {
    }

    public class TextBox : Control
    {
        private string text = "";

        public event EventHandler<TextChangedEventArgs> TextChanged;

        /// <summary>
        /// TextChanged comes after the assignment has returned, from the Dispatcher's queue.
        /// </summary>
        public string Text
        {
            get { return text; }
            set
            {
                if (text != value)
                {
                    text = value;
                    Deployment.Current.Dispatcher.BeginInvoke(() => TextChanged?.Invoke(this, new TextChangedEventArgs()));
                }
            }
        }

        internal override string Describe()
        {
            return base.Describe() + " \"" + Text + "\"";
        }
    }

    public class AutoCompleteBox : Control
    {
        public IEnumerable ItemsSource { get; set; }

        public string Text { get; set; } = "";

        /// <summary>
        /// While the text isn't empty, the suggestions follow it: the entries that start with it,
        /// ignoring case.
        /// </summary>
        internal override string Describe()
        {
            IEnumerable<object> suggestions = ItemsSource.Cast<object>().Where(item => Convert.ToString(item).StartsWith(Text, StringComparison.CurrentCultureIgnoreCase));
            return base.Describe() + " \"" + Text + "\"" + (Text == "" ? "" : " suggests " + string.Join(", ", suggestions));
        }
    }

    public sealed class ItemCollection : List<object>
    {
    }

    /// <summary>
    /// Answers for the containers of its own level only.
    /// </summary>
    public sealed class ItemContainerGenerator
    {
        internal readonly Dictionary<object, DependencyObject> Containers = new Dictionary<object, DependencyObject>();

        public DependencyObject ContainerFromItem(object item)
        {
            return Containers.GetValueOrDefault(item);
        }

        /// <summary>
        /// A container of another level, or of none, gives DependencyProperty.UnsetValue.
        /// </summary>
        public object ItemFromContainer(DependencyObject container)
        {
            return Containers.FirstOrDefault(pair => pair.Value == container).Key ?? DependencyProperty.UnsetValue;
        }
    }

    public class ItemsControl : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = new DependencyProperty(null);

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate { get; set; }

        public ItemCollection Items { get; } = new ItemCollection();

        public ItemContainerGenerator ItemContainerGenerator { get; } = new ItemContainerGenerator();

        /// <summary>
        /// A tree row is the only container that this page's controls make.
        /// </summary>
        protected virtual DependencyObject GetContainerForItemOverride()
        {
            return new TreeViewItem();
        }

        /// <summary>
        /// Setting ItemsSource makes a row for each item: the item as its DataContext, a header from
        /// ItemTemplate, and with a HierarchicalDataTemplate, the same template and its ItemsSource
        /// binding, so that every level gets rows.
        /// </summary>
        internal override void OnValueChanged(DependencyProperty dp, object value)
        {
            base.OnValueChanged(dp, value);
            if (dp != ItemsSourceProperty)
            {
                return;
            }
            foreach (object item in ItemsSource)
            {
                TreeViewItem row = (TreeViewItem)GetContainerForItemOverride();
                Items.Add(item);
                Add(row);
                ItemContainerGenerator.Containers[item] = row;
                row.DataContext = item;
                FrameworkElement header = (FrameworkElement)ItemTemplate.LoadContent();
                header.DataContext = item;
                row.Header = header;
                if (ItemTemplate is HierarchicalDataTemplate template)
                {
                    row.ItemTemplate = template;
                    row.SetBinding(ItemsSourceProperty, template.ItemsSource);
                }
            }
        }
    }

    public class TreeView : ItemsControl
    {
        private TreeViewItem selectedRow;

        public event EventHandler<RoutedPropertyChangedEventArgs<object>> SelectedItemChanged;

        public object SelectedItem { get; private set; }

        /// <summary>
        /// One row is selected at a time: a row that becomes selected deselects the one before.
        /// </summary>
        internal void Select(TreeViewItem row, bool isSelected)
        {
            if (!isSelected && row != selectedRow)
            {
                return;
            }
            TreeViewItem before = selectedRow;
            selectedRow = isSelected ? row : null;
            if (isSelected && before != null)
            {
                before.IsSelected = false;
            }
            object oldItem = SelectedItem;
            SelectedItem = selectedRow?.DataContext;
            SelectedItemChanged?.Invoke(this, new RoutedPropertyChangedEventArgs<object>(oldItem, SelectedItem));
        }
    }

    public class TreeViewItem : ItemsControl
    {
        public static readonly DependencyProperty IsExpandedProperty = new DependencyProperty(false);
        public static readonly DependencyProperty IsSelectedProperty = new DependencyProperty(false);

        public object Header { get; set; }

        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        internal override void OnValueChanged(DependencyProperty dp, object value)
        {
            base.OnValueChanged(dp, value);
            if (dp == IsSelectedProperty)
            {
                UIElement tree = Parent;
                while (!(tree is TreeView))
                {
                    tree = tree.Parent;
                }
                ((TreeView)tree).Select(this, (bool)value);
            }
        }

        internal override string Describe()
        {
            return (Items.Count == 0 ? "  " : IsExpanded ? "- " : "+ ") + ((TextBlock)Header).Text + (IsSelected ? " (selected)" : "");
        }

        internal override IEnumerable<UIElement> Shown()
        {
            return IsExpanded ? Children : new List<UIElement>();
        }
    }
}
