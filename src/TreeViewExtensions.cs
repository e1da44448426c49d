/*
 * Maps between data items and their tree containers across nesting levels, since each TreeViewItem
 * has its own generator that knows only its direct children. The public methods ask the tree's
 * top-level generator first. If that fails, they fall back to a depth-first walk that fetches the
 * container of each item at a level and asks that container's generator. MainPage uses
 * ContainerFromItem to find the row of the selected node.
 */
using System.Windows;
using System.Windows.Controls;

namespace AutoCompleteTextBox
{
    public static class TreeViewExtensions
    {
        /// <summary>
        /// The quick first try covers top-level items; nested items need the walk below.
        /// </summary>
        public static TreeViewItem ContainerFromItem(this TreeView treeView, object item)
        {
            TreeViewItem containerThatMightWork =
                    (TreeViewItem)treeView.ItemContainerGenerator.ContainerFromItem(item);

            if (containerThatMightWork != null)
                return containerThatMightWork;
            else
                return ContainerFromItem(treeView.ItemContainerGenerator,
                                         treeView.Items,
                                         item);
        }

        /// <summary>
        /// Returns the first container found. Null means the item wasn't found, or that a container
        /// at this level hasn't been generated yet; a missing parent container ends this level's
        /// scan, and the caller moves on to the next sibling.
        /// </summary>
        private static TreeViewItem ContainerFromItem(ItemContainerGenerator parentItemContainerGenerator,
                                               ItemCollection itemCollection,
                                               object item)
        {
            foreach (object curChildItem in itemCollection)
            {
                TreeViewItem parentContainer =
                        (TreeViewItem)parentItemContainerGenerator.ContainerFromItem(curChildItem);

                if (parentContainer == null) return null;

                TreeViewItem containerThatMightWork =
                        (TreeViewItem)parentContainer.ItemContainerGenerator.ContainerFromItem(item);

                if (containerThatMightWork != null)
                    return containerThatMightWork;
                else
                {
                    // Descends into the child's own items only after its generator held no direct
                    // match.
                    TreeViewItem recursionContainer =
                        ContainerFromItem(parentContainer.ItemContainerGenerator, parentContainer.Items, item);

                    if (recursionContainer != null)
                        return recursionContainer;
                }
            }

            return null;
        }

        /// <summary>
        /// Mirrors ContainerFromItem, asking each level's generator which item a container belongs
        /// to; a generator that doesn't hold the container answers DependencyProperty.UnsetValue.
        /// </summary>
        public static object ItemFromContainer(this TreeView treeView, TreeViewItem container)
        {
            object itemThatMightWork =
                    treeView.ItemContainerGenerator.ItemFromContainer(container);

            if (itemThatMightWork != DependencyProperty.UnsetValue)
                return itemThatMightWork;
            else
                return ItemFromContainer(treeView.ItemContainerGenerator,
                                         treeView.Items,
                                         container);
        }

        /// <summary>
        /// Same walk as the container search. A container that hasn't been generated ends that
        /// level's scan with null, which the caller treats as not found before moving on to the
        /// next sibling.
        /// </summary>
        private static object ItemFromContainer(ItemContainerGenerator parentItemContainerGenerator,
                                               ItemCollection itemCollection,
                                               TreeViewItem container)
        {
            foreach (object curChildItem in itemCollection)
            {
                TreeViewItem parentContainer =
                        (TreeViewItem)parentItemContainerGenerator.ContainerFromItem(curChildItem);

                if (parentContainer == null) return null;

                object itemThatMightWork =
                        parentContainer.ItemContainerGenerator.ItemFromContainer(container);

                if (itemThatMightWork != DependencyProperty.UnsetValue)
                    return itemThatMightWork;
                else
                {
                    object recursionItem =
                        ItemFromContainer(parentContainer.ItemContainerGenerator, parentContainer.Items, container);

                    if (recursionItem != null)
                        return recursionItem;
                }
            }

            return null;
        }

    }
}
