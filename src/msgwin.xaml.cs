/*
 * Shows the end-of-game window. The constructor stores the survived seconds, and once the window
 * loads, the text block gets the time plus a rank and message chosen from fixed ranges. OK closes
 * the window by setting DialogResult.
 */
using System.Windows;
using System.Windows.Controls;

namespace AFTest
{
    public partial class msgwin : ChildWindow
    {
        private int secs = 0;

        public msgwin(int secs)
        {
            InitializeComponent();
            this.secs = secs;
            this.Loaded += new RoutedEventHandler(msgwin_Loaded);

        }

        void msgwin_Loaded(object sender, RoutedEventArgs e)
        {
            lastedhow.Text = "You lasted " + secs + " seconds.";
            // The ranges are half-open and do not overlap, so any non-negative value gets exactly
            // one rank line; for example, 30 falls in 30 to 44, "Awesome". A negative value gets
            // only the time and the refresh line.
            if (secs >= 0 && secs < 5) lastedhow.Text += "\n\nYour rank : " + "Low " + "\n\nYou need to do a lot of work on this.";
            if (secs >= 5 && secs < 10) lastedhow.Text += "\n\nYour rank : " + "Average" + "\n\nNot bad at all for a starter.";
            if (secs >= 10 && secs < 15) lastedhow.Text += "\n\nYour rank : " + "Good" + "\n\nNice work there.Now try and beat 30 seconds";
            if (secs >= 15 && secs < 30) lastedhow.Text += "\n\nYour rank : " + "Excellant" + "\n\nReally good. You've got some skills.";
            if (secs >= 30 && secs < 45) lastedhow.Text += "\n\nYour rank : " + "Awesome" + "\n\nPretty cool. You are now among the top scorers.";
            if (secs >= 45 && secs < 60) lastedhow.Text += "\n\nYour rank : " + "Ultra Super" + "\n\nGreat. You've got super reflexes.";
            if (secs >= 60 && secs < 120) lastedhow.Text += "\n\nYour rank : " + "God like" + "\n\nLightening fast moves there.";
            if (secs >= 120) lastedhow.Text += "\n\nOk Ok, you win... I give up.." + "\n\nYou are fit to be an Air-Force Pilot";
            // MainPage never clears isgameover, so a reload is the only way to play again.
            lastedhow.Text +="\n\n( Please \"Refresh\" your page to play again )";


        }

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes the ChildWindow.
            this.DialogResult = true;
        }
    }
}
