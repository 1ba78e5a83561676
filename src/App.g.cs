// What Silverlight's build generates from App.xaml.
using System;
using System.Windows;

namespace AFTest
{
    public partial class App
    {
        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/AFTest;component/App.xaml", UriKind.Relative));
        }
    }
}
