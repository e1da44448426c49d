// Stand-in for Silverlight's System.Windows.Input: only what src/ uses and the keys that the
// plug-in's side delivers; a typed character comes as Unknown.
namespace System.Windows.Input
{
    public enum Key
    {
        Unknown,
        Back,
        Enter,
        Escape,
        Up,
        Down
    }

    public class KeyEventArgs : RoutedEventArgs
    {
        internal KeyEventArgs(Key key)
        {
            Key = key;
        }

        public Key Key { get; }
    }

    public class MouseButtonEventArgs : RoutedEventArgs
    {
    }

    public static class FocusManager
    {
        internal static UIElement Focused;

        public static object GetFocusedElement()
        {
            return Focused;
        }
    }
}
