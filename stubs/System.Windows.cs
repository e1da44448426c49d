// Stand-in for Silverlight's System.Windows: only what src/ and its XAML use. It draws nothing;
// Describe and Shown give the plug-in's side a text picture of the visual tree.
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml.Linq;

namespace System.Windows
{
    public class Application
    {
        public event EventHandler<StartupEventArgs> Startup;
        /// <summary>
        /// The plug-in here never unloads the application, so Exit is never raised.
        /// </summary>
        public event EventHandler Exit
        {
            add { }
            remove { }
        }

        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

        public UIElement RootVisual { get; set; }

        /// <summary>
        /// Reads the XAML embedded in the assembly that the locator names, as
        /// "/Assembly;component/File.xaml", and loads it into the component.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            string[] parts = resourceLocator.OriginalString.TrimStart('/').Split(";component/");
            using (Stream xaml = Assembly.Load(parts[0]).GetManifestResourceStream(parts[1]))
            {
                Xaml.Fill(component, XElement.Load(xaml), component);
            }
        }

        internal void OnStartup()
        {
            Startup?.Invoke(this, new StartupEventArgs());
        }

        internal void OnUnhandledException(ApplicationUnhandledExceptionEventArgs e)
        {
            UnhandledException?.Invoke(this, e);
        }
    }

    public class StartupEventArgs : EventArgs
    {
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex)
        {
            ExceptionObject = ex;
        }

        public Exception ExceptionObject { get; }

        public bool Handled { get; set; }
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();

        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    /// <summary>
    /// Callbacks wait here until the plug-in's side runs them, after each input.
    /// </summary>
    public class Dispatcher
    {
        internal readonly Queue<Action> Queue = new Queue<Action>();

        public void BeginInvoke(Action a)
        {
            Queue.Enqueue(a);
        }
    }

    public class DependencyProperty
    {
        public static readonly object UnsetValue = new object();

        internal readonly object DefaultValue;

        internal DependencyProperty(object defaultValue)
        {
            DefaultValue = defaultValue;
        }
    }

    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty dp)
        {
            object value;
            return values.TryGetValue(dp, out value) ? value : dp.DefaultValue;
        }

        /// <summary>
        /// Only a change is stored and heard.
        /// </summary>
        public void SetValue(DependencyProperty dp, object value)
        {
            if (!Equals(GetValue(dp), value))
            {
                values[dp] = value;
                OnValueChanged(dp, value);
            }
        }

        internal virtual void OnValueChanged(DependencyProperty dp, object value)
        {
        }
    }

    public class RoutedEventArgs : EventArgs
    {
    }

    public class RoutedPropertyChangedEventArgs<T> : RoutedEventArgs
    {
        public RoutedPropertyChangedEventArgs(T oldValue, T newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public T OldValue { get; }

        public T NewValue { get; }
    }

    public class UIElement : DependencyObject
    {
        internal UIElement Parent;
        internal readonly List<UIElement> Children = new List<UIElement>();

        public event EventHandler<RoutedEventArgs> GotFocus;
        public event EventHandler<RoutedEventArgs> LostFocus;
        public event EventHandler<KeyEventArgs> KeyDown;
        public event EventHandler<KeyEventArgs> KeyUp;
        public event EventHandler<MouseButtonEventArgs> MouseLeftButtonUp;

        /// <summary>
        /// Raises the named event on this element, then on each parent up to the root.
        /// </summary>
        internal void Raise(string name, RoutedEventArgs e)
        {
            for (UIElement element = this; element != null; element = element.Parent)
            {
                switch (name)
                {
                    case "GotFocus": element.GotFocus?.Invoke(element, e); break;
                    case "LostFocus": element.LostFocus?.Invoke(element, e); break;
                    case "KeyDown": element.KeyDown?.Invoke(element, (KeyEventArgs)e); break;
                    case "KeyUp": element.KeyUp?.Invoke(element, (KeyEventArgs)e); break;
                    default: element.MouseLeftButtonUp?.Invoke(element, (MouseButtonEventArgs)e); break;
                }
            }
        }

        internal void Add(UIElement child)
        {
            child.Parent = this;
            Children.Add(child);
        }

        /// <summary>
        /// The element's line on the screen.
        /// </summary>
        internal virtual string Describe()
        {
            return GetType().Name;
        }

        /// <summary>
        /// The children that the screen shows.
        /// </summary>
        internal virtual IEnumerable<UIElement> Shown()
        {
            return Children;
        }
    }

    public class FrameworkElement : UIElement
    {
        internal readonly Dictionary<string, object> Names = new Dictionary<string, object>();
        private readonly Dictionary<DependencyProperty, Binding> bindings = new Dictionary<DependencyProperty, Binding>();
        private object dataContext;

        public string Name { get; set; }

        /// <summary>
        /// Setting it binds every binding of this element to the new source.
        /// </summary>
        public object DataContext
        {
            get { return dataContext; }
            set
            {
                dataContext = value;
                foreach (KeyValuePair<DependencyProperty, Binding> pair in bindings)
                {
                    Attach(pair.Key, pair.Value);
                }
            }
        }

        public object FindName(string name)
        {
            return Names.GetValueOrDefault(name);
        }

        public void SetBinding(DependencyProperty dp, Binding binding)
        {
            bindings[dp] = binding;
            Attach(dp, binding);
        }

        /// <summary>
        /// Reads the source property now and again on each PropertyChanged that names it.
        /// </summary>
        private void Attach(DependencyProperty dp, Binding binding)
        {
            if (dataContext == null)
            {
                return;
            }
            PropertyInfo source = dataContext.GetType().GetProperty(binding.Path);
            SetValue(dp, source.GetValue(dataContext));
            if (dataContext is INotifyPropertyChanged notifier)
            {
                notifier.PropertyChanged += (sender, e) =>
                {
                    if (e.PropertyName == binding.Path)
                    {
                        SetValue(dp, source.GetValue(sender));
                    }
                };
            }
        }

        /// <summary>
        /// A two-way binding writes the element's change back to its source.
        /// </summary>
        internal override void OnValueChanged(DependencyProperty dp, object value)
        {
            Binding binding;
            if (bindings.TryGetValue(dp, out binding) && binding.Mode == BindingMode.TwoWay && dataContext != null)
            {
                dataContext.GetType().GetProperty(binding.Path).SetValue(dataContext, value);
            }
        }

        internal override string Describe()
        {
            return (base.Describe() + " " + Name).TrimEnd();
        }
    }

    /// <summary>
    /// Keeps its XAML content, made anew for each item.
    /// </summary>
    public class DataTemplate : DependencyObject
    {
        internal XElement Content;
        internal object Component;

        internal DependencyObject LoadContent()
        {
            return (DependencyObject)Xaml.Create(Content, Component);
        }
    }

    public class HierarchicalDataTemplate : DataTemplate
    {
        public Binding ItemsSource { get; set; }
    }
}
