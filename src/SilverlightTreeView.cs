/*
 * Creates top-level tree containers whose IsExpanded and IsSelected are bound two-way to the same
 * properties of the data item. Setting them on a HierarchicalCity therefore expands or selects its
 * row, and user clicks write back to the node.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace AutoCompleteTextBox
{
    public class SilverlightTreeView : TreeView
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            var item = new SilverlightTreeViewItem();

            var binding = new Binding("IsExpanded") { Mode = BindingMode.TwoWay };
            item.SetBinding(TreeViewItem.IsExpandedProperty, binding);

            binding = new Binding("IsSelected") { Mode = BindingMode.TwoWay };
            item.SetBinding(TreeViewItem.IsSelectedProperty, binding);

            return item;
        }
    }
}
