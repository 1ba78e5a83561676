// Stands in for Silverlight's System.Windows.Controls and Shapes so that AFTest runs on .NET;
// it draws nothing: sizes, places and colours are only kept.
using System.Collections.Generic;
using Silverlight;

namespace System.Windows.Controls
{
    public class ContentControl : FrameworkElement
    {
        public object Content { get; set; }
    }

    public class UserControl : ContentControl { }

    public class ChildWindow : ContentControl
    {
        public void Show() { Host.Windows.Add(this); RaiseLoaded(); }
        /// <summary>
        /// Setting DialogResult only drops the window from Host.Windows; the value isn't kept and
        /// no Closing or Closed is raised, unlike Silverlight's ChildWindow.
        /// </summary>
        public bool? DialogResult { set { Host.Windows.Remove(this); } }
    }

    public class Button : ContentControl
    {
        public event RoutedEventHandler Click;
        internal void RaiseClick() => Click?.Invoke(this, new RoutedEventArgs());
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class Panel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
        public string Background { get; set; }
    }

    public class StackPanel : Panel { }

    public class Canvas : Panel
    {
        public static readonly DependencyProperty LeftProperty = new DependencyProperty(0.0);
        public static readonly DependencyProperty TopProperty = new DependencyProperty(0.0);
        public static double GetLeft(UIElement e) => (double)e.GetValue(LeftProperty);
        public static double GetTop(UIElement e) => (double)e.GetValue(TopProperty);
        public static void SetLeft(UIElement e, double value) { e.SetValue(LeftProperty, value); }
        public static void SetTop(UIElement e, double value) { e.SetValue(TopProperty, value); }
    }
}

namespace System.Windows.Shapes
{
    public class Rectangle : FrameworkElement
    {
        public string Fill { get; set; }
    }
}
