// Stand-in for Silverlight's System.Windows.Data: only what src/ and its XAML use.
namespace System.Windows.Data
{
    public enum BindingMode
    {
        OneWay,
        TwoWay
    }

    /// <summary>
    /// Binds to the property that Path names on the element's DataContext.
    /// </summary>
    public class Binding
    {
        public Binding(string path)
        {
            Path = path;
        }

        internal string Path { get; }

        public BindingMode Mode { get; set; }
    }
}
