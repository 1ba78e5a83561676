// Stands in for the Silverlight plug-in's runtime; it draws nothing. It reads the embedded XAML,
// runs the frames with their timers and dispatched actions, hands mouse input and clicks to the
// page, and writes the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Xml.Linq;

namespace Silverlight
{
    public static class Host
    {
        internal static Application App;
        internal static UIElement Captured;
        internal static List<Action> Queue = new List<Action>();
        internal static List<DispatcherTimer> Timers = new List<DispatcherTimer>();
        internal static List<ChildWindow> Windows = new List<ChildWindow>();

        // Startup, then the root visual is shown and gets Loaded.
        public static void Start(Application app)
        {
            App = app;
            Captured = null;
            Queue.Clear();
            Timers.Clear();
            Windows.Clear();
            Guard(app.RaiseStartup);
            Guard(((FrameworkElement)app.RootVisual).RaiseLoaded);
        }

        // One frame: the actions begun before it, then each timer that is due; a zero Interval is
        // due every frame.
        public static void Frame()
        {
            Action[] actions = Queue.ToArray();
            Queue.Clear();
            foreach (Action a in actions) Guard(a);
            DateTime now = DateTime.Now;
            foreach (DispatcherTimer t in Timers.ToArray())
            {
                if (Timers.Contains(t) && now >= t.due)
                {
                    t.due = now + t.Interval;
                    Guard(t.RaiseTick);
                }
            }
        }

        // "down X Y", "move X Y", "up X Y": the left button and the pointer at page point (X, Y);
        // "click NAME": that button, in the open dialog while there is one.
        public static void Input(string line)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 2 && w[0] == "click")
            {
                FrameworkElement top = Windows.Count > 0 ? Windows[^1] : (FrameworkElement)App.RootVisual;
                if (top.FindName(w[1]) is Button b) Guard(b.RaiseClick);
            }
            else if (w.Length == 3 && Windows.Count == 0) // an open dialog is modal
            {
                Point p = new Point(double.Parse(w[1], CultureInfo.InvariantCulture), double.Parse(w[2], CultureInfo.InvariantCulture));
                UIElement target = Captured ?? HitTest(App.RootVisual, p.X, p.Y);
                if (target != null) Guard(() => target.RaiseMouse(w[0], new MouseButtonEventArgs(p)));
            }
        }

        public static void Exit() => App.RaiseExit();

        // Each rectangle's name and Left/Top, each TextBlock's text, then the open dialogs.
        public static string Screen()
        {
            StringBuilder sb = new StringBuilder();
            foreach (object o in Tree(App.RootVisual).Concat(Windows.SelectMany(w => Tree(w))))
            {
                if (o is ChildWindow) sb.AppendLine("[dialog]");
                if (o is Rectangle r) sb.AppendLine(FormattableString.Invariant($"{r.Name} {Canvas.GetLeft(r):0.#} {Canvas.GetTop(r):0.#}"));
                if (o is TextBlock t && !string.IsNullOrEmpty(t.Text)) sb.AppendLine(t.Text);
            }
            return sb.ToString();
        }

        // An exception from a handler is raised as Application.UnhandledException; unless a
        // handler sets Handled, the host ends with it.
        static void Guard(Action a)
        {
            try
            {
                a();
            }
            catch (Exception ex)
            {
                ApplicationUnhandledExceptionEventArgs e = new ApplicationUnhandledExceptionEventArgs(ex);
                App.RaiseUnhandled(e);
                if (!e.Handled) throw;
            }
        }

        static IEnumerable<UIElement> Children(object o) =>
            o is Panel p ? p.Children : o is ContentControl c && c.Content is UIElement u ? new[] { u } : new UIElement[0];

        static IEnumerable<object> Tree(object o) => Children(o).SelectMany(c => Tree(c)).Prepend(o);

        // The topmost element under (x, y), which is taken relative to e's parent.
        static UIElement HitTest(UIElement e, double x, double y)
        {
            x -= Canvas.GetLeft(e);
            y -= Canvas.GetTop(e);
            foreach (UIElement c in Children(e).Reverse())
            {
                UIElement hit = HitTest(c, x, y);
                if (hit != null) return hit;
            }
            return e is FrameworkElement f && x >= 0 && y >= 0 && x < f.Width && y < f.Height ? e : null;
        }

        // Reads "/Assembly;component/Path.xaml", embedded in that assembly as "Assembly.Path.xaml",
        // onto the component.
        internal static void Load(object component, Uri uri)
        {
            string[] parts = uri.OriginalString.TrimStart('/').Split(";component/");
            using Stream s = Assembly.Load(parts[0]).GetManifestResourceStream(parts[0] + "." + parts[1].Replace('/', '.'));
            Dictionary<string, object> names = new Dictionary<string, object>();
            Read(XElement.Load(s), component, component, names);
            if (component is FrameworkElement f) f.names = names;
        }

        // Attributes become properties, attached values such as Canvas.Left, or handlers that are
        // the component's methods; child elements become Content or Children.
        static void Read(XElement x, object o, object component, Dictionary<string, object> names)
        {
            foreach (XAttribute a in x.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name.LocalName != "Class"))
            {
                string[] n = a.Name.LocalName.Split('.');
                EventInfo ev = o.GetType().GetEvent(n[0]);
                if (n[0] == "Name") names[a.Value] = o;
                if (n.Length == 2)
                {
                    MethodInfo set = ClassNamed(n[0]).GetMethod("Set" + n[1]);
                    set.Invoke(null, new[] { o, Value(a.Value, set.GetParameters()[1].ParameterType) });
                }
                else if (ev != null) ev.AddEventHandler(o, Delegate.CreateDelegate(ev.EventHandlerType, component, a.Value));
                else
                {
                    PropertyInfo p = o.GetType().GetProperty(n[0]);
                    p.SetValue(o, Value(a.Value, p.PropertyType));
                }
            }
            foreach (XElement c in x.Elements())
            {
                object child = Activator.CreateInstance(ClassNamed(c.Name.LocalName));
                Read(c, child, component, names);
                if (o is Panel p) p.Children.Add((UIElement)child);
                else ((ContentControl)o).Content = child;
            }
        }

        static object Value(string s, Type t) => Convert.ChangeType(s, t, CultureInfo.InvariantCulture);

        static Type ClassNamed(string name) => typeof(Host).Assembly.GetTypes().First(t => t.Name == name);
    }
}
