// Stand-in for Silverlight's System.Windows.Controls.Primitives: only what src/ and its XAML use.
using System.Collections.Generic;

namespace System.Windows.Controls.Primitives
{
    /// <summary>
    /// Its child, set from the XAML's content, is shown only while it is open.
    /// </summary>
    public class Popup : FrameworkElement
    {
        public bool IsOpen { get; set; }

        public double HorizontalOffset { get; set; }

        public double VerticalOffset { get; set; }

        internal override string Describe()
        {
            return base.Describe() + (IsOpen ? " open at " + HorizontalOffset + "," + VerticalOffset : " closed");
        }

        internal override IEnumerable<UIElement> Shown()
        {
            return IsOpen ? Children : new List<UIElement>();
        }
    }
}
