using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using AFTest;
using Silverlight;
using Xunit;

// The stand-in host's state is static, so the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Host.Start clears the host's lists and raises Startup then Loaded, so the page comes back
    /// set up but before any frame.
    /// </summary>
    static MainPage Start(App app = null)
    {
        app = app ?? new App();
        Host.Start(app);
        return (MainPage)app.RootVisual;
    }

    static (double, double)[] Places(MainPage page) =>
        new[] { page.rect1, page.rect2, page.rect3, page.rect4 }.Select(r => (Canvas.GetLeft(r), Canvas.GetTop(r))).ToArray();

    [Fact]
    public void RectanglesMoveEveryFrame()
    {
        MainPage page = Start();
        var first = Places(page);
        Host.Frame();
        var second = Places(page);
        Host.Frame();
        for (int i = 0; i < 4; i++)
        {
            Assert.NotEqual(first[i], second[i]);
            Assert.NotEqual(second[i], Places(page)[i]);
        }
    }

    [Fact]
    public void RectanglesMoveEachAtItsOwnSpeed()
    {
        MainPage page = Start();
        var first = Places(page);
        Host.Frame();
        var second = Places(page);
        // Rounding each step to 9 decimals stops floating-point noise from splitting equal steps;
        // four distinct pairs mean no two rectangles share a velocity.
        Assert.Equal(4, first.Zip(second, (a, b) => (Math.Round(b.Item1 - a.Item1, 9), Math.Round(b.Item2 - a.Item2, 9))).Distinct().Count());
    }

    [Fact]
    public void DraggingMovesTheSquareByThePointersDelta()
    {
        Start();
        // A pointer delta of (15, 5); the expected (220, 210) means the square starts at (205,
        // 205).
        Host.Input("down 225 225");
        Host.Input("move 240 230");
        Assert.Contains("user 220 210", Host.Screen());
    }

    [Fact]
    public void LeavingTheWhiteAreaEndsTheRound()
    {
        Start();
        Host.Input("down 225 225");
        Host.Input("move 225 40");
        Assert.Contains("You Hit a wall !\n[dialog]\nYou lasted 0 seconds.", Host.Screen());
    }

    [Fact]
    public void ARectangleReachingTheSquareEndsTheRound()
    {
        Start();
        Host.Input("down 225 225");
        Host.Input("move 75 225");
        // Up to 300 frames for a dialog; mouse lines are dropped while one is open, so the release
        // only counts after OK closes it.
        for (int i = 0; i < 300 && !Host.Screen().Contains("[dialog]"); i++) Host.Frame();
        Assert.Matches(@"You were hit by : rect\d\n\[dialog\]\nYou lasted \d+ seconds\.", Host.Screen());
        Host.Input("click OKButton");
        Host.Input("up 75 225");
        Assert.DoesNotContain("[dialog]", Host.Screen());
    }

    [Fact]
    public void TwoRectanglesHittingInOneTickOpenOneDialog()
    {
        App app = new App();
        // Handlers run in the order added, so this one follows any the App constructor added; it
        // overlaps rect1 and rect2, at (200, 200) and (210, 210), before any frame.
        app.Startup += (s, e) =>
        {
            MainPage page = (MainPage)app.RootVisual;
            Canvas.SetLeft(page.rect1, 200);
            Canvas.SetTop(page.rect1, 200);
            Canvas.SetLeft(page.rect2, 210);
            Canvas.SetTop(page.rect2, 210);
        };
        Start(app);
        Host.Frame();
        Assert.Contains("You were hit by : rect1", Host.Screen());
        Assert.Single(Regex.Matches(Host.Screen(), @"\[dialog\]"));
    }

    [Fact]
    public void LettingGoShowsTheScoreAndOkClosesIt()
    {
        Start();
        Host.Input("down 225 225");
        Host.Input("up 225 225");
        Assert.Contains("[dialog]\nYou lasted 0 seconds.", Host.Screen());
        Host.Input("click OKButton");
        Assert.DoesNotContain("[dialog]", Host.Screen());
    }

    /// <summary>
    /// Each band is checked at both ends: 0-4, 5-9, 10-14, 15-29, 30-44, 45-59, 60-119 and 120 up.
    /// </summary>
    [Theory]
    [InlineData(0, "Your rank : Low")]
    [InlineData(4, "Your rank : Low")]
    [InlineData(5, "Your rank : Average")]
    [InlineData(9, "Your rank : Average")]
    [InlineData(10, "Your rank : Good")]
    [InlineData(14, "Your rank : Good")]
    [InlineData(15, "Your rank : Excellant")]
    [InlineData(29, "Your rank : Excellant")]
    [InlineData(30, "Your rank : Awesome")]
    [InlineData(44, "Your rank : Awesome")]
    [InlineData(45, "Your rank : Ultra Super")]
    [InlineData(59, "Your rank : Ultra Super")]
    [InlineData(60, "Your rank : God like")]
    [InlineData(119, "Your rank : God like")]
    [InlineData(120, "Ok Ok, you win... I give up..")]
    public void EachScoreGetsOneRank(int secs, string rank)
    {
        Start();
        msgwin win = new msgwin(secs);
        win.Show();
        Assert.Equal(rank, win.lastedhow.Text.Split("\n\n")[1].Trim());
    }

    [Fact]
    public void SpeedUpGrowsEachSpeedKeepingItsDirection()
    {
        MyRectangle r = new MyRectangle(new Rectangle()) { _vy = -3, _vx = 2 };
        // The expected values fit adding 1.5 to each speed's size with its sign kept: 2 becomes
        // 3.5 and -3 becomes -4.5, where multiplying would give 3 for the first.
        r.ChangeLevel(1.5);
        Assert.Equal(-4.5, r._vy);
        Assert.Equal(3.5, r._vx);
    }

    [Fact]
    public void BouncesWallsAndHits()
    {
        Rectangle shape = new Rectangle { Width = 40, Height = 40 };
        Canvas.SetLeft(shape, 420);
        Canvas.SetTop(shape, 50);
        MyRectangle r = new MyRectangle(shape) { WTop = 50, WLeft = 50, WRight = 460, WBottom = 450, _vy = 2, _vx = 3 };
        Assert.False(r.IsUserColliding()); // on the bound exactly is inside
        // One Move by (3, 2) takes the right edge from 420 + 40 = 460 to 463, past WRight at 460,
        // so the next check reports a collision.
        r.Move();
        Assert.True(r.IsUserColliding());
        r.Move(); // past the right bound: turns left
        Assert.Equal(-3, r._vx);
        Rectangle other = new Rectangle { Width = 10, Height = 10 };
        Canvas.SetLeft(other, Canvas.GetLeft(shape) + 40);
        Canvas.SetTop(other, Canvas.GetTop(shape) + 40);
        Assert.True(r.IsColliding(new MyRectangle(other))); // touching corners count as a hit
    }

    [Fact]
    public void AnUnhandledErrorIsThrownInThePageAndTheGameGoesOn()
    {
        MainPage page = Start();
        TextWriter console = Console.Error;
        StringWriter script = new StringWriter();
        Console.SetError(script);
        Deployment.Current.Dispatcher.BeginInvoke(() => throw new InvalidOperationException("a\\b\"c\r\nd"));
        // Host.Frame would rethrow this unless an UnhandledException handler set Handled; the next
        // frame still moving the rectangles shows the game going on.
        Host.Frame();
        var before = Places(page);
        Host.Frame();
        Console.SetError(console);
        Assert.NotEqual(before, Places(page));
        // The message is expected escaped for the script: each backslash doubled, the double quote
        // turned to a single quote and CR LF to the two characters \n.
        Assert.StartsWith("throw new Error(\"Unhandled Error in Silverlight Application a\\\\b'c\\nd", script.ToString());
    }
}
