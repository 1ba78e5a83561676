// Stands in for Silverlight's System.Windows (and its Input and Threading parts) so that AFTest
// runs on .NET; it draws nothing. Host.cs plays the plug-in that raises these events.
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Threading;
using Silverlight;

namespace System.Windows
{
    public delegate void StartupEventHandler(object sender, StartupEventArgs e);
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
    public class StartupEventArgs : EventArgs { }
    public class RoutedEventArgs : EventArgs { }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
        public ApplicationUnhandledExceptionEventArgs(Exception ex) { ExceptionObject = ex; }
        public Exception ExceptionObject { get; }
        public bool Handled { get; set; }
    }

    public class Application
    {
        public event StartupEventHandler Startup;
        public event EventHandler Exit;
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;
        public UIElement RootVisual { get; set; }
        public static void LoadComponent(object component, Uri resourceLocator) => Host.Load(component, resourceLocator);

        internal void RaiseStartup() => Startup?.Invoke(this, new StartupEventArgs());
        internal void RaiseExit() => Exit?.Invoke(this, EventArgs.Empty);
        internal void RaiseUnhandled(ApplicationUnhandledExceptionEventArgs e) => UnhandledException?.Invoke(this, e);
    }

    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();
        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    public class DependencyProperty
    {
        internal readonly object DefaultValue;
        internal DependencyProperty(object defaultValue) { DefaultValue = defaultValue; }
    }

    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();
        public object GetValue(DependencyProperty dp) => values.TryGetValue(dp, out object v) ? v : dp.DefaultValue;
        public void SetValue(DependencyProperty dp, object value) { values[dp] = value; }
    }

    public class UIElement : DependencyObject
    {
        public event MouseButtonEventHandler MouseLeftButtonDown;
        public event MouseButtonEventHandler MouseLeftButtonUp;
        public event MouseEventHandler MouseMove;

        /// <summary>
        /// Capture is taken every time, even from an element that holds it, and true is returned;
        /// Silverlight's CaptureMouse can return false, as when another element already has
        /// capture.
        /// </summary>
        public bool CaptureMouse() { Host.Captured = this; return true; }
        public void ReleaseMouseCapture() { if (Host.Captured == this) Host.Captured = null; }

        /// <summary>
        /// Only this element's own handlers run; Silverlight's mouse button and move events also
        /// bubble to the element's ancestors.
        /// </summary>
        internal void RaiseMouse(string kind, MouseButtonEventArgs e)
        {
            if (kind == "down") MouseLeftButtonDown?.Invoke(this, e);
            if (kind == "move") MouseMove?.Invoke(this, e);
            if (kind == "up") MouseLeftButtonUp?.Invoke(this, e);
        }
    }

    public class FrameworkElement : UIElement
    {
        internal Dictionary<string, object> names = new Dictionary<string, object>();
        public string Name { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
        public event RoutedEventHandler Loaded;
        public object FindName(string name) => names.TryGetValue(name, out object o) ? o : null;
        internal void RaiseLoaded() => Loaded?.Invoke(this, new RoutedEventArgs());
    }

    public struct Point
    {
        public Point(double x, double y) { X = x; Y = y; }
        public double X { get; }
        public double Y { get; }
    }
}

namespace System.Windows.Input
{
    public delegate void MouseEventHandler(object sender, MouseEventArgs e);
    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public class MouseEventArgs : RoutedEventArgs
    {
        private readonly Point point;
        internal MouseEventArgs(Point point) { this.point = point; }
        // The host knows the pointer in page coordinates only, which is what GetPosition(null) asks for.
        public Point GetPosition(UIElement relativeTo) => point;
    }

    public class MouseButtonEventArgs : MouseEventArgs
    {
        internal MouseButtonEventArgs(Point point) : base(point) { }
    }
}

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        /// <summary>
        /// Returns nothing here, where Silverlight's BeginInvoke returns a DispatcherOperation; the
        /// action waits for the next Host.Frame.
        /// </summary>
        public void BeginInvoke(Action a) { Host.Queue.Add(a); }
    }

    public class DispatcherTimer
    {
        internal DateTime due;
        public TimeSpan Interval { get; set; }
        public event EventHandler Tick;
        public void Start() { due = DateTime.Now + Interval; if (!Host.Timers.Contains(this)) Host.Timers.Add(this); }
        public void Stop() { Host.Timers.Remove(this); }
        internal void RaiseTick() => Tick?.Invoke(this, EventArgs.Empty);
    }
}
