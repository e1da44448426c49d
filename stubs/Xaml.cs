// Stand-in for Silverlight's XAML reader, which LoadComponent runs on the embedded XAML.
using System.Globalization;
using System.Reflection;
using System.Windows.Data;
using System.Xml.Linq;

namespace System.Windows
{
    /// <summary>
    /// Makes the elements that the XAML names (default and sdk namespaces from this assembly,
    /// clr-namespace from the component's), sets x:Name, simple values and {Binding X}, attaches
    /// the component's handlers by name, and keeps a DataTemplate's content to be made per item.
    /// Attributes that no property takes, such as Width or Margin, are passed over.
    /// </summary>
    internal static class Xaml
    {
        private const string X = "http://schemas.microsoft.com/winfx/2006/xaml";
        private const string ClrNamespace = "clr-namespace:";

        internal static object Create(XElement element, object component)
        {
            string ns = element.Name.NamespaceName;
            Type type = ns.StartsWith(ClrNamespace)
                ? component.GetType().Assembly.GetType(ns.Substring(ClrNamespace.Length) + "." + element.Name.LocalName)
                : Array.Find(typeof(Xaml).Assembly.GetTypes(), t => t.Name == element.Name.LocalName);
            return Fill(Activator.CreateInstance(type), element, component);
        }

        internal static object Fill(object target, XElement element, object component)
        {
            Type type = target.GetType();
            foreach (XAttribute attribute in element.Attributes())
            {
                string name = attribute.Name.LocalName, value = attribute.Value;
                PropertyInfo property = type.GetProperty(name);
                EventInfo handler = type.GetEvent(name);
                if (attribute.IsNamespaceDeclaration || attribute.Name.NamespaceName == X && name != "Name")
                {
                    continue;
                }
                if (attribute.Name.NamespaceName == X)
                {
                    ((FrameworkElement)target).Name = value;
                    ((FrameworkElement)component).Names[value] = target;
                }
                else if (handler != null)
                {
                    handler.AddEventHandler(target, Delegate.CreateDelegate(handler.EventHandlerType, component, value));
                }
                else if (value.StartsWith("{Binding "))
                {
                    Binding binding = new Binding(value.Substring(9).TrimEnd('}'));
                    if (property.PropertyType == typeof(Binding))
                    {
                        property.SetValue(target, binding);
                    }
                    else
                    {
                        ((FrameworkElement)target).SetBinding((DependencyProperty)type.GetField(name + "Property").GetValue(null), binding);
                    }
                }
                else if (property != null)
                {
                    property.SetValue(target, Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture));
                }
            }
            foreach (XElement child in element.Elements())
            {
                string[] parts = child.Name.LocalName.Split('.');
                if (parts.Length == 2)
                {
                    // A property element sets the property to its content, where it has any.
                    foreach (XElement value in child.Elements())
                    {
                        type.GetProperty(parts[1]).SetValue(target, Create(value, component));
                    }
                }
                else if (target is DataTemplate template)
                {
                    template.Content = child;
                    template.Component = component;
                }
                else
                {
                    ((UIElement)target).Add((UIElement)Create(child, component));
                }
            }
            return target;
        }
    }
}
