// What Silverlight's build generates from MainPage.xaml.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace AFTest
{
    public partial class MainPage
    {
        internal Canvas LayoutRoot;
        internal Rectangle rect1;
        internal Rectangle rect2;
        internal Rectangle rect3;
        internal Rectangle rect4;
        internal Rectangle user;
        internal TextBlock textBlock1;

        public void InitializeComponent()
        {
            Application.LoadComponent(this, new Uri("/AFTest;component/MainPage.xaml", UriKind.Relative));
            this.LayoutRoot = (Canvas)this.FindName("LayoutRoot");
            this.rect1 = (Rectangle)this.FindName("rect1");
            this.rect2 = (Rectangle)this.FindName("rect2");
            this.rect3 = (Rectangle)this.FindName("rect3");
            this.rect4 = (Rectangle)this.FindName("rect4");
            this.user = (Rectangle)this.FindName("user");
            this.textBlock1 = (TextBlock)this.FindName("textBlock1");
        }
    }
}
