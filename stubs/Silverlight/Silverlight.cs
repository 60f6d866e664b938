// Stand-in for the Silverlight plug-in and runtime, which these machines don't have: only the types and members that
// the app calls, plus the host's part (Start, LeftClick, setting the content's size). No rendering, no layout, no animation.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Xml.Linq;

namespace System.Windows
{
    public class Application
    {
        static readonly XNamespace Xaml = "http://schemas.microsoft.com/winfx/2006/xaml";

        public Application() { Current = this; }

        public static Application Current { get; private set; }
        public SilverlightHost Host { get; } = new SilverlightHost();
        public UIElement RootVisual { get; set; }
        public event EventHandler<StartupEventArgs> Startup;

        /// <summary>The host's part: start the app as the plug-in does, then raise Loaded on its root visual.</summary>
        public void Start(IDictionary<string, string> initParams)
        {
            Startup?.Invoke(this, new StartupEventArgs { InitParams = initParams });
            (RootVisual as FrameworkElement)?.OnLoaded();
        }

        /// <summary>Builds the tree of the XAML that "/Assembly;component/Name" names, embedded under that name, into component.</summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            var parts = resourceLocator.OriginalString.TrimStart('/').Split(";component/");
            using var stream = Assembly.Load(parts[0]).GetManifestResourceStream(parts[1]);
            Build(component, XElement.Load(stream), (FrameworkElement)component);
        }

        static void Build(object element, XElement xml, FrameworkElement root)
        {
            var type = element.GetType();
            foreach (var attribute in xml.Attributes())
            {
                var name = attribute.Name.LocalName;
                if (attribute.Name == Xaml + "Name")
                    root.names[attribute.Value] = element;
                else if (attribute.Name.Namespace != XNamespace.None) { }
                else if (type.GetEvent(name) is EventInfo e)
                    e.AddEventHandler(element, Delegate.CreateDelegate(e.EventHandlerType, root, attribute.Value));
                else if (type.GetProperty(name) is PropertyInfo p)
                    p.SetValue(element, p.PropertyType.IsEnum ? Enum.Parse(p.PropertyType, attribute.Value)
                        : Convert.ChangeType(attribute.Value, p.PropertyType, CultureInfo.InvariantCulture));
            }
            foreach (var childXml in xml.Elements().Where(c => !c.Name.LocalName.Contains('.')))
            {
                var clr = childXml.Name.NamespaceName.Replace("clr-namespace:", "").Split(";assembly=");
                var child = (UIElement)Activator.CreateInstance(clr.Length == 2
                    ? Type.GetType(clr[0] + "." + childXml.Name.LocalName + ", " + clr[1], true)
                    : typeof(Control).Assembly.GetType("System.Windows.Controls." + childXml.Name.LocalName, true));
                Build(child, childXml, root);
                if (element is Panel panel) panel.Children.Add(child);
                else ((UserControl)element).Content = child;
            }
        }
    }

    public class StartupEventArgs : EventArgs
    {
        public IDictionary<string, string> InitParams { get; set; }
    }

    public class RoutedEventArgs : EventArgs { }
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    public enum Visibility { Visible, Collapsed }
    public enum VerticalAlignment { Top, Center, Bottom, Stretch }
    public enum TextAlignment { Center, Left, Right, Justify }
    public enum TextWrapping { Wrap, NoWrap }

    public record struct Point(double X, double Y);

    public class PropertyPath
    {
        public PropertyPath(string path) { }
    }

    public class UIElement
    {
        public double Opacity { get; set; } = 1;
        public Brush OpacityMask { get; set; }
        public Visibility Visibility { get; set; }
        public Transform RenderTransform { get; set; }
        public event MouseButtonEventHandler MouseLeftButtonDown;

        /// <summary>The host's part: a left click on this element.</summary>
        public virtual void LeftClick() => MouseLeftButtonDown?.Invoke(this, new MouseButtonEventArgs());
    }

    public class FrameworkElement : UIElement
    {
        internal readonly Dictionary<string, object> names = new Dictionary<string, object>();
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
        public VerticalAlignment VerticalAlignment { get; set; }
        public Dictionary<object, object> Resources { get; } = new Dictionary<object, object>();
        public event RoutedEventHandler Loaded;
        internal void OnLoaded() => Loaded?.Invoke(this, new RoutedEventArgs());
        public object FindName(string name) => names.GetValueOrDefault(name);
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public Uri Source { get; set; }
        public Content Content { get; } = new Content();
    }

    public class Content
    {
        bool isFullScreen;
        public double ActualWidth { get; set; }
        public double ActualHeight { get; set; }
        public bool IsFullScreen
        {
            get => isFullScreen;
            // Full screen takes effect at once here, on any set; Silverlight allows entering it
            // only inside a user-initiated handler such as a click.
            set { isFullScreen = value; FullScreenChanged?.Invoke(this, EventArgs.Empty); }
        }
        public event EventHandler FullScreenChanged;
        /// <summary>
        /// Handlers are dropped and never raised in this stub, while Silverlight raises Resized
        /// when the plug-in's size changes.
        /// </summary>
        public event EventHandler Resized { add { } remove { } }
    }
}

namespace System.Windows.Input
{
    public class MouseButtonEventArgs : RoutedEventArgs { }
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public static class FocusManager
    {
        internal static object focused;
        public static object GetFocusedElement() => focused;
    }
}

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
        public Brush Background { get; set; }
        public Brush Foreground { get; set; }
        public double FontSize { get; set; }
        public bool IsEnabled { get; set; } = true;
        /// <summary>
        /// This is always true here, even for a disabled or collapsed control, while Silverlight
        /// returns false when the control cannot take focus.
        /// </summary>
        public bool Focus() { FocusManager.focused = this; return true; }
    }

    public class UserControl : Control
    {
        public UIElement Content { get; set; }
    }

    public class TextBox : Control
    {
        public string Text { get; set; } = "";
        public TextAlignment TextAlignment { get; set; }
        public TextWrapping TextWrapping { get; set; }
        public override string ToString() => Text;
    }

    public class Button : Control
    {
        public event RoutedEventHandler Click;
        public override void LeftClick() { base.LeftClick(); Click?.Invoke(this, new RoutedEventArgs()); }
    }

    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Grid : Panel { }
    public class Canvas : Panel { }
    public class StackPanel : Panel { }
}

namespace System.Windows.Media
{
    public record struct Color(byte A, byte R, byte G, byte B);

    public static class Colors
    {
        public static Color Black => new Color(255, 0, 0, 0);
        public static Color White => new Color(255, 255, 255, 255);
    }

    public class Brush { }

    public class SolidColorBrush : Brush
    {
        /// <summary>
        /// The colour is ignored in this stub, while Silverlight keeps it in Color.
        /// </summary>
        public SolidColorBrush(Color color) { }
    }

    public class Transform { }
    public class ScaleTransform : Transform { public double ScaleX { get; set; } = 1; }
    public class TransformGroup : Transform { public List<Transform> Children { get; } = new List<Transform>(); }
}

namespace System.Windows.Media.Animation
{
    public enum ClockState { Active, Filling, Stopped }

    public class Timeline
    {
        public bool AutoReverse { get; set; }
    }

    /// <summary>Records what it is told and the time that it is at; it animates nothing.</summary>
    public class Storyboard : Timeline
    {
        ClockState state = ClockState.Stopped;
        TimeSpan time;
        public List<Timeline> Children { get; } = new List<Timeline>();
        public void Begin() { state = ClockState.Active; time = TimeSpan.Zero; }
        public void Pause() { }
        public void Resume() { }
        public void Seek(TimeSpan offset) { time = offset; }
        public ClockState GetCurrentState() => state;
        public TimeSpan GetCurrentTime() => time;
        /// <summary>
        /// The target is ignored in this stub, while Silverlight binds the timeline to it.
        /// </summary>
        public static void SetTarget(Timeline element, object target) { }
        public static void SetTargetProperty(Timeline element, PropertyPath path) { }
    }

    public class DoubleAnimationUsingKeyFrames : Timeline
    {
        public List<DoubleKeyFrame> KeyFrames { get; } = new List<DoubleKeyFrame>();
    }

    public struct KeyTime
    {
        public TimeSpan TimeSpan { get; private set; }
        public static KeyTime FromTimeSpan(TimeSpan timeSpan) => new KeyTime { TimeSpan = timeSpan };
        public static implicit operator KeyTime(TimeSpan timeSpan) => FromTimeSpan(timeSpan);
    }

    public class KeySpline
    {
        public Point ControlPoint1 { get; set; }
        public Point ControlPoint2 { get; set; }
    }

    public class DoubleKeyFrame
    {
        public double Value { get; set; }
        public KeyTime KeyTime { get; set; }
    }

    public class DiscreteDoubleKeyFrame : DoubleKeyFrame { }
    public class SplineDoubleKeyFrame : DoubleKeyFrame { public KeySpline KeySpline { get; set; } }
}
