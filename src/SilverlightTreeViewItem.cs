/*
 * Creates child containers bound the same way as the top level. Each child is again this type, so
 * the two-way IsExpanded and IsSelected bindings reach every depth of the tree.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace AutoCompleteTextBox
{
    public class SilverlightTreeViewItem : TreeViewItem
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            var item = new SilverlightTreeViewItem();

            var binding = new Binding("IsExpanded") { Mode = BindingMode.TwoWay };
            item.SetBinding(IsExpandedProperty, binding);

            binding = new Binding("IsSelected") { Mode = BindingMode.TwoWay };
            item.SetBinding(IsSelectedProperty, binding);

            return item;
        }
    }
}
