/*
 * Drives a city picker: a city list read from City.xml feeds inputBox, and a place tree from Model
 * feeds tvData inside a popup under txtCity. Typing in txtCity opens the popup and searches the
 * tree by case-insensitive prefix, expanding the match's ancestors and selecting it. Enter, a
 * double-click or Escape closes it, and the first two copy the selected name into txtCity. The
 * handlers share SelectedClass (the current match), tv (its container, used to move focus into the
 * tree) and selectedText, which stops a name written by code from starting a new search.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Xml.Linq;
using System.Windows.Input;

namespace AutoCompleteTextBox
{
    public partial class MainPage : UserControl
    {
        /// <summary>
        /// While true, selection changes caused by searching don't overwrite what the user is
        /// typing.
        /// </summary>
        bool IsTextboxFocus = false;

        public MainPage()
        {
            InitializeComponent();
            XDocument xmlcity = XDocument.Load("City.xml");
            inputBox.ItemsSource = from x in xmlcity.Descendants("Row") select (string)x.Attribute("CityName");
            tvData.ItemsSource = Model.GetData();

        }
        TreeViewItem tv = null;
        HierarchicalCity selectedTV;
        HierarchicalCity SelectedClass = null;

        private void tvData_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (tvData.SelectedItem != null)
            {
                // Nodes are recognised by full type name; the else branch handles a selected item
                // that is itself a container.
                if (tvData.SelectedItem.GetType().ToString() == "AutoCompleteTextBox.HierarchicalCity")
                {
                    tv = tvData.ContainerFromItem(tvData.SelectedItem);
                    if (!IsTextboxFocus)
                    {
                        txtCity.Text = ((HierarchicalCity)tvData.SelectedItem).CityName;
                        selectedText = true;
                    }
                    SelectedClass = (HierarchicalCity)tvData.SelectedItem;
                    
                }
                else
                    if (tvData.SelectedItem.GetType().ToString() == "AutoCompleteTextBox.SilverlightTreeViewItem")
                        tv = (TreeViewItem)tvData.SelectedItem;

            }
        }

        private void tvData_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape || e.Key == Key.Enter)
            {
                if (e.Key == Key.Enter && SelectedClass != null)
                {
                    txtCity.Text = SelectedClass.CityName;
                    selectedText = true;
                }
                txtCity.Focus();
                HideTreeview();
            }
        }

        private void tvData_GotFocus(object sender, RoutedEventArgs e)
        {
            GoToItem();
        }

        private void tvData_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Ticks are 100 ns, so two releases within 2,310,000 ticks (231 ms) count as a
            // double-click that commits the selection.
            if (DateTime.Now.Ticks - LastTicks < 2310000)
            {
                if (SelectedClass != null)
                {
                    selectedText = true;
                    txtCity.Text = SelectedClass.CityName;
                }
                txtCity.Focus();
                HideTreeview();
            }
            LastTicks = DateTime.Now.Ticks;
        }

        private void tvData_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckFocus();
        }
        /// <summary>
        /// Keeps the popup open while focus stays in txtCity or the tree, and hides it otherwise,
        /// including when nothing has focus.
        /// </summary>
        private void CheckFocus()
        {
            DependencyObject FocusElement = (DependencyObject)FocusManager.GetFocusedElement();
            if (FocusElement != null)
            {

                if (((Control)FocusElement).Name == "txtCity" || FocusElement.GetType().Name == "SilverlightTreeViewItem" || FocusElement.GetType().Name == "SilverlightTreeView")
                {

                }
                else
                {
                    HideTreeview();
                }
            }
            else
            {
                HideTreeview();
            }
        }

        /// <summary>
        /// Besides closing the popup, clears the match and collapses and deselects every node, so
        /// the next search starts from a folded tree.
        /// </summary>
        private void HideTreeview()
        {
            PopupControl.IsOpen = false;
            tv = null;
            SelectedClass = null;
            foreach (HierarchicalCity cls in tvData.Items)
            {
                cls.CollapseAll();
            }
        }

        /// <summary>
        /// Searches every root and its subtree. Within one child list the first match ends that
        /// list's scan, but the outer loops go on, so later matches replace the earlier selectedTV
        /// and each one also expands its ancestors. Example with B: Bhavnagar matches under
        /// Gujarat, then Bombay under Maharastra, leaving Bombay selected and both branches
        /// expanded. No match hides the popup.
        /// </summary>
        private void ReturnConditions(String val)
        {
            selectedTV = null;

            for (int i = 0; i < Model.GetCurrentData().Count; i++)
            {
                if (Model.GetCurrentData()[i].CityName.StartsWith(val, StringComparison.CurrentCultureIgnoreCase))
                {
                    selectedTV = Model.GetCurrentData()[i];
                    ExpandAllParents(Model.GetCurrentData()[i]);
                }
                else
                {
                    if (Model.GetCurrentData()[i].SubClass != null)
                        ReturnChildconditionsRecursively(Model.GetCurrentData()[i].SubClass, val);
                }
            }
            if (selectedTV == null)
            {
                HideTreeview();
            }
        }

        private void ReturnChildconditionsRecursively(System.Collections.ObjectModel.ObservableCollection<HierarchicalCity> lst, String val)
        {
            for (int i = 0; i < lst.Count; i++)
            {
                if (lst[i].CityName.StartsWith(val, StringComparison.CurrentCultureIgnoreCase))
                {
                    selectedTV = lst[i];
                    ExpandAllParents(lst[i]);
                    return;
                }
                else
                {
                    if (lst[i].SubClass != null)
                        ReturnChildconditionsRecursively(lst[i].SubClass, val);
                }
            }
        }

        /// <summary>
        /// Sets the match as SelectedClass, expands its ancestors under the root that holds it,
        /// then marks it selected; the two-way container bindings turn this into a tree selection.
        /// </summary>
        private void ExpandAllParents(HierarchicalCity t)
        {
            SelectedClass = t;
            foreach (HierarchicalCity rootItem in tvData.Items)
            {
                if (rootItem.ExpandSuperclasses(t))
                {
                    t.IsSelected = true;
                    break;
                }
            }
        }

        /// <summary>
        /// Reopens the popup at a fixed offset and searches with the current text; this also runs
        /// when the tree gains focus.
        /// </summary>
        void GoToItem()
        {
            PopupControl.HorizontalOffset = 31;
            PopupControl.VerticalOffset = 49;
            PopupControl.IsOpen = true;
            ReturnConditions(txtCity.Text);
        }


        private void txtCity_GotFocus(object sender, RoutedEventArgs e)
        {
            IsTextboxFocus = true;
        }

        private void txtCity_LostFocus(object sender, RoutedEventArgs e)
        {
            CheckFocus();
            IsTextboxFocus = false;
        }

        /// <summary>
        /// An emptied box hides the tree. Other changes search only when selectedText is false, and
        /// code that copies a name into the box also sets it.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (txtCity.Text == "")
            {
                HideTreeview();
            }
            else
            {
                if (selectedText == false)
                    GoToItem();
            }
        }

        /// <summary>
        /// Up or Down moves focus to the selected container, so the arrow keys then walk the tree.
        /// </summary>
        private void txtCity_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter && SelectedClass != null)
            {
                txtCity.Text = SelectedClass.CityName;
                selectedText = true;
                HideTreeview();
            }
            else
                if ((e.Key == Key.Down || e.Key == Key.Up) && tv != null)
                    tv.Focus();
                else
                    if (e.Key == Key.Escape)
                    {
                        HideTreeview();
                    }
        }

        bool selectedText = false;

        /// <summary>
        /// Any key press marks the coming text change as typed, which re-enables the search.
        /// </summary>
        private void txtCity_KeyDown(object sender, KeyEventArgs e)
        {
            selectedText = false;
        }

        /// <summary>
        /// Ticks of the previous left-button release in the tree.
        /// </summary>
        long LastTicks = 0;


    }
}
