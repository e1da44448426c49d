// Stand-in for the Silverlight plug-in, the host that runs the application: it starts it, delivers
// typed keys and clicks, runs the Dispatcher's queue after each event, hands an exception that
// escapes a handler to Application.UnhandledException, and prints the screen as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Silverlight
{
    public class PlugIn
    {
        private readonly Application application;

        /// <summary>
        /// The application's folder stands for its package, so that a relative path such as
        /// "City.xml" is found inside it.
        /// </summary>
        public PlugIn(Application application)
        {
            this.application = application;
            Directory.SetCurrentDirectory(Path.GetDirectoryName(application.GetType().Assembly.Location));
            FocusManager.Focused = null;
            Send(application.OnStartup);
        }

        /// <summary>
        /// Plain text is typed into the focused element; [Enter], [Escape], [Up], [Down] and [Back]
        /// are keys; [click NAME] clicks the shown element with that x:Name or the tree row whose
        /// header reads NAME.
        /// </summary>
        public void Input(string line)
        {
            for (int i = 0; i < line.Length; i++)
            {
                int end = line.IndexOf(']', i);
                if (line[i] == '[' && end > i)
                {
                    string token = line.Substring(i + 1, end - i - 1);
                    i = end;
                    if (token.StartsWith("click "))
                    {
                        Click(token.Substring(6));
                    }
                    else
                    {
                        Press(Enum.Parse<Key>(token), "");
                    }
                }
                else
                {
                    Press(Key.Unknown, line[i].ToString());
                }
            }
        }

        public string Screen()
        {
            StringBuilder screen = new StringBuilder();
            Draw(application.RootVisual, "", screen);
            return screen.ToString();
        }

        private void Draw(UIElement element, string indent, StringBuilder screen)
        {
            if (element == null)
            {
                return;
            }
            screen.Append(indent).Append(element.Describe()).AppendLine(element == FocusManager.Focused ? " <focus>" : "");
            foreach (UIElement child in element.Shown())
            {
                Draw(child, indent + "  ", screen);
            }
        }

        private static IEnumerable<UIElement> Shown(UIElement element)
        {
            return element.Shown().SelectMany(Shown).Prepend(element);
        }

        /// <summary>
        /// KeyDown goes to the focused element, which then takes the character or loses the last
        /// one to Back; KeyUp goes to the element focused by then.
        /// </summary>
        private void Press(Key key, string typed)
        {
            UIElement target = FocusManager.Focused;
            if (target == null)
            {
                return;
            }
            Send(() => target.Raise("KeyDown", new KeyEventArgs(key)));
            Send(() =>
            {
                if (target is TextBox box)
                {
                    box.Text = Edit(box.Text, key, typed);
                }
                else if (target is AutoCompleteBox autoComplete)
                {
                    autoComplete.Text = Edit(autoComplete.Text, key, typed);
                }
            });
            Send(() => FocusManager.Focused.Raise("KeyUp", new KeyEventArgs(key)));
        }

        private static string Edit(string text, Key key, string typed)
        {
            return key == Key.Back && text != "" ? text.Substring(0, text.Length - 1) : text + typed;
        }

        /// <summary>
        /// A click hits a shown element: it focuses it, selects it where it is a tree row, then
        /// raises MouseLeftButtonUp on it. A click where nothing is shown does nothing.
        /// </summary>
        private void Click(string name)
        {
            Control target = application.RootVisual == null ? null : Shown(application.RootVisual).OfType<Control>()
                .FirstOrDefault(element => element.Name == name || element is TreeViewItem row && ((TextBlock)row.Header).Text == name);
            if (target == null)
            {
                return;
            }
            Send(() => target.Focus());
            if (target is TreeViewItem row)
            {
                Send(() => row.IsSelected = true);
            }
            Send(() => target.Raise("MouseLeftButtonUp", new MouseButtonEventArgs()));
        }

        /// <summary>
        /// Runs the event, then the Dispatcher's queue until it is empty.
        /// </summary>
        private void Send(Action action)
        {
            Guard(action);
            Action next;
            while (Deployment.Current.Dispatcher.Queue.TryDequeue(out next))
            {
                Guard(next);
            }
        }

        /// <summary>
        /// An exception that escapes a handler goes to Application.UnhandledException; unless that
        /// marks it handled, it goes on up as before.
        /// </summary>
        private void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                ApplicationUnhandledExceptionEventArgs e = new ApplicationUnhandledExceptionEventArgs(exception);
                application.OnUnhandledException(e);
                if (!e.Handled)
                {
                    throw;
                }
            }
        }
    }
}
