// What Silverlight's build generates from msgwin.xaml.
using System;
using System.Windows;
using System.Windows.Controls;

namespace AFTest
{
    public partial class msgwin
    {
        internal TextBlock lastedhow;
        internal Button OKButton;

        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/AFTest;component/msgwin.xaml", UriKind.Relative));
            this.lastedhow = (TextBlock)this.FindName("lastedhow");
            this.OKButton = (Button)this.FindName("OKButton");
        }
    }
}
