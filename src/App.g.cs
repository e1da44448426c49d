// The half of App that Silverlight's build generates from App.xaml, written here because that
// build can't run: InitializeComponent loads the embedded XAML.
namespace AutoCompleteTextBox
{
    public partial class App : System.Windows.Application
    {
        private bool _contentLoaded;

        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/AutoCompleteTextBox;component/App.xaml", System.UriKind.Relative));
        }
    }
}
