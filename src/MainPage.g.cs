// The half of MainPage that Silverlight's build generates from MainPage.xaml, written here because
// that build can't run: InitializeComponent loads the embedded XAML, then finds the named elements.
namespace AutoCompleteTextBox
{
    public partial class MainPage : System.Windows.Controls.UserControl
    {
        internal System.Windows.Controls.Grid LayoutRoot;
        internal System.Windows.Controls.Primitives.Popup PopupControl;
        internal AutoCompleteTextBox.SilverlightTreeView tvData;
        internal System.Windows.Controls.TextBox txtCity;
        internal System.Windows.Controls.AutoCompleteBox inputBox;
        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/AutoCompleteTextBox;component/MainPage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.PopupControl = ((System.Windows.Controls.Primitives.Popup)(this.FindName("PopupControl")));
            this.tvData = ((AutoCompleteTextBox.SilverlightTreeView)(this.FindName("tvData")));
            this.txtCity = ((System.Windows.Controls.TextBox)(this.FindName("txtCity")));
            this.inputBox = ((System.Windows.Controls.AutoCompleteBox)(this.FindName("inputBox")));
        }
    }
}
