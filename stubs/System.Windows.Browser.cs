// Stand-in for Silverlight's System.Windows.Browser: only what src/ uses.
namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        public static HtmlWindow Window { get; } = new HtmlWindow();
    }

    public sealed class HtmlWindow
    {
        internal HtmlWindow()
        {
        }

        /// <summary>
        /// No page script runs here: the script goes to standard error, as a browser's error
        /// console would show it.
        /// </summary>
        public object Eval(string code)
        {
            Console.Error.WriteLine(code);
            return null;
        }
    }
}
