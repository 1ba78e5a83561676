/*
 * Runs a dodge game. Four rectangles bounce inside a 450 by 450 field while the player drags a
 * fifth one. The game ends when the dragged rectangle touches a bouncing one, leaves its own box,
 * or the mouse button is released. MainPage_Loaded wraps the canvas rectangles in MyRectangle
 * objects, hooks the mouse handlers and starts two timers: moveTimer moves and hit-tests each
 * frame, and secondTimer counts seconds for speed steps. Every end path goes through ReleaseUser,
 * which sets isgameover, stops both timers and shows msgwin with the whole seconds survived.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.Collections.Generic;

namespace AFTest
{
    public partial class MainPage : UserControl
    {
        #region Basic Control Variables
        /// <summary>
        /// Last pointer position seen while dragging, in root coordinates. Each MouseMove shifts
        /// the shape by the difference from these and then updates them; ReleaseUser sets both to
        /// -1.
        /// </summary>
        private double mouseVerticalPosition;
        private double mouseHorizontalPosition;
        /// <summary>
        /// isstart gates moveTimer_Tick. isgameover, once set by ReleaseUser, is never cleared, so
        /// mouse-down, mouse-up and secondTimer ticks do nothing until the page is reloaded.
        /// </summary>
        private bool isstart = false;
        private bool isgameover = false;
        #endregion

        #region Object Rectangle Collections
        /// <summary>
        /// Holds only the four bouncing rectangles, so the player's rectangle is never moved by
        /// Move or tested against itself.
        /// </summary>
        private List<MyRectangle> rects = new List<MyRectangle>();
        
        private MyRectangle my1 = null;
        private MyRectangle my2 = null;
        private MyRectangle my3 = null;
        private MyRectangle my4 = null;
        private MyRectangle userect = null;
        /// <summary>
        /// moveTimer drives movement and collision checks; secondTimer counts elapsed seconds for the
        /// speed-ups.
        /// </summary>
        private DispatcherTimer moveTimer = new DispatcherTimer();
        private DispatcherTimer secondTimer = new DispatcherTimer();
        /// <summary>
        /// dtfrom is taken when play starts and dtto when it ends; their difference is the score
        /// passed to msgwin.
        /// </summary>
        private DateTime dtfrom = new DateTime();
        private DateTime dtto = new DateTime();
        /// <summary>
        /// Seconds counted by secondTimer, which drives the speed steps at 15, 30, 45 and 60.
        /// </summary>
        private int sec_cnt = 0;
        /// <summary>
        /// Bounce limits for the four obstacles; their top and left limits stay at the default 0.
        /// </summary>
        private int FieldHeight = 450;
        private int FieldWidth = 450;
        /// <summary>
        /// True only between a mouse-down on the player's rectangle and ReleaseUser; MouseMove
        /// drags only while it is set.
        /// </summary>
        private bool isgrabbed = false;
        #endregion


        #region MainPage Constructors
        public MainPage()
        {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(MainPage_Loaded);
        }
        #endregion


        #region MainPage Methods....
        #region Loaded Event.... 
        void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            // Must run first, because the handlers and timer ticks hooked below use my1 to my4,
            // userect and rects, which it creates.
            InitializeRects();

            user.MouseLeftButtonDown += new MouseButtonEventHandler(user_MouseLeftButtonDown);
            user.MouseLeftButtonUp += new MouseButtonEventHandler(user_MouseLeftButtonUp);
            user.MouseMove += new MouseEventHandler(user_MouseMove);

            secondTimer.Tick+=new EventHandler(secondTimer_Tick);
            secondTimer.Interval = new TimeSpan(0, 0, 0, 1);

            // moveTimer was already started in InitializeRects, so this Start call leaves it running.
            isstart = true;
            moveTimer.Start();

            dtfrom=DateTime.Now;
            secondTimer.Start();

        }
        #endregion


        #region Initialize Rectangle Objects
        private void InitializeRects()
        {

            // A zero interval makes moveTimer tick as often as the dispatcher allows, so the
            // rectangles' speed depends on the frame rate, not wall time.
            moveTimer.Interval = new TimeSpan(0, 0, 0);
            moveTimer.Tick+=new EventHandler(moveTimer_Tick);
            moveTimer.Start();

            my1 = new MyRectangle(rect1);
            my1.WRight = FieldWidth;
            my1.WBottom = FieldHeight;

            my2 = new MyRectangle(rect2);
            my2.WRight = FieldWidth;
            my2.WBottom = FieldHeight;

            my3 = new MyRectangle(rect3);
            my3.WRight = FieldWidth;
            my3.WBottom = FieldHeight;

            my4 = new MyRectangle(rect4);
            my4.WRight = FieldWidth;
            my4.WBottom = FieldHeight;

            // The player's rectangle gets its own box, offset 50 from the canvas origin and sized
            // by LayoutRoot; IsUserColliding ends the game when the rectangle leaves it.
            userect = new MyRectangle(user);
            userect.WTop = 50;
            userect.WLeft = 50;
            userect.WRight = userect.WLeft + LayoutRoot.Width;
            userect.WBottom = userect.WTop + LayoutRoot.Height;

            rects.Add(my1);
            rects.Add(my2);
            rects.Add(my3);
            rects.Add(my4);

        }
        #endregion


        #region Stars Tick and Collision Logic
        /// <summary>
        /// Each obstacle is moved one step and then checked against the player's rectangle right
        /// away, so obstacles later in the list are not moved on the tick of a hit.
        /// </summary>
        private void moveTimer_Tick(object sender, EventArgs e)
        {
            if (isstart)
            {
                foreach(MyRectangle mm in rects)
                {
                    mm.Move();

                    if(userect.IsColliding(mm))
                    {
                        // ReleaseUser already stops moveTimer; the tick ends at the first hit.
                        ReleaseUser(user);
                        moveTimer.Stop();
                        textBlock1.Text = "You were hit by : " + mm.GetName;
                        break;
                    }

                }
            }   
        }


        #region Increase Speed every 15 secs
        private void secondTimer_Tick(object sender, EventArgs e)
        {
            if (!isgameover)
            {
                sec_cnt++;

                // Each step adds to every speed's magnitude, so after 60 seconds every speed is 5
                // larger. For example, a _vy of 3.0 becomes 4.5, 5.5, 7.0 and then 8.0; no steps
                // follow after 60.
                if (sec_cnt == 15) foreach (MyRectangle mm in rects) mm.ChangeLevel(1.5);
                if (sec_cnt == 30) foreach (MyRectangle mm in rects) mm.ChangeLevel(1);
                if (sec_cnt == 45) foreach (MyRectangle mm in rects) mm.ChangeLevel(1.5);
                if (sec_cnt == 60) foreach (MyRectangle mm in rects) mm.ChangeLevel(1);

            }

        }
        #endregion


        #endregion


        #region Object User Grabbing logic
        #region Left Mouse down to Hold_Object
        private void user_MouseLeftButtonDown(object sender, MouseButtonEventArgs args)
        {
            if (!isgameover)
            {
                // GetPosition(null) gives coordinates relative to the root, matching the reads in
                // MouseMove. Capturing the mouse keeps move and up events arriving even if the
                // pointer slips off the rectangle.
                Rectangle rect = sender as Rectangle;
                mouseVerticalPosition = args.GetPosition(null).Y;
                mouseHorizontalPosition = args.GetPosition(null).X;
                isgrabbed = true;
                rect.CaptureMouse();
            }
        }
        #endregion
        #region Left Mouse up to give-up_Object
        private void user_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Letting go of the button ends the game, so the player must keep holding it while
            // dodging.
            if (!isgameover) ReleaseUser(sender);
        }
        #endregion
        /// <summary>
        /// Shared end-of-game path for mouse-up, obstacle hits and wall hits; callers set
        /// textBlock1 after it returns. The sender must be a Rectangle, since its mouse capture is
        /// released here.
        /// </summary>
        private void ReleaseUser(object sender)
        {
            Rectangle rect = sender as Rectangle;
            isgrabbed = false;
            isgameover = true;
            rect.ReleaseMouseCapture();
            mouseVerticalPosition = -1;
            mouseHorizontalPosition = -1;
            secondTimer.Stop();
            moveTimer.Stop();

            dtto = DateTime.Now;

            // Elapsed time is truncated to whole seconds; for example, 17.8 s gives 17 and the
            // "Excellant" rank.
            new msgwin((int)dtto.Subtract(dtfrom).TotalSeconds).Show();
        }
        #region Logic of the moving_Object
        void user_MouseMove(object sender, MouseEventArgs args)
        {
            Rectangle rect = sender as Rectangle;
            if (isgrabbed)
            {
                // Example: with the last position at (100,100) and the pointer now at (104,97),
                // the shape moves 4 right and 3 up, and (104,97) becomes the new last position.
                double verticalchange = args.GetPosition(null).Y - mouseVerticalPosition;
                double horizontalchange = args.GetPosition(null).X - mouseHorizontalPosition;
                double newTop = verticalchange + (double)rect.GetValue(Canvas.TopProperty);
                double newLeft = horizontalchange + (double)rect.GetValue(Canvas.LeftProperty);

                rect.SetValue(Canvas.TopProperty, newTop);
                rect.SetValue(Canvas.LeftProperty, newLeft);
                mouseVerticalPosition = args.GetPosition(null).Y;
                mouseHorizontalPosition = args.GetPosition(null).X;

                // Checked after the shape has moved, so crossing the box on any side ends the game
                // even without an obstacle hit.
                if(userect.IsUserColliding())
                {
                    ReleaseUser(user); 
                    textBlock1.Text = "You Hit a wall !";
                }

            }
        }
        #endregion
        #endregion
        #endregion


    }

    #region MyRectangle class
    /// <summary>
    /// Wraps one canvas Rectangle. Move keeps the position in y and x and writes it back to the
    /// canvas, while Left, Top, Right and Bottom read the canvas, so both agree after each Move.
    /// </summary>
    class MyRectangle : MainPage
    {
        internal double y, x;
        private Rectangle _r = new Rectangle();
        internal double WTop = 0;
        internal double WRight = 0;
        internal double WLeft = 0;
        internal double WBottom = 0;
        internal double _vy = 1.5;
        internal double _vx = -1;
        private static Random rnd = new Random();

        internal MyRectangle(Rectangle r)
        {
            _r = r;
            y = Canvas.GetTop(_r);
            x = Canvas.GetLeft(_r);
            // All rectangles share one Random, so each gets its own speeds.
            // Starting speeds come out as _vy in 2.5 to 3.5 and _vx in 0 to 1.
            _vy = _vy + 1 + rnd.NextDouble();
            _vx = _vx + 1 + rnd.NextDouble();
        }

        /// <summary>
        /// Example: a _vx of -0.6 with val 1.5 becomes -2.1, and 0.6 becomes 2.1.
        /// </summary>
        internal void ChangeLevel(double val)
        {
            // The step is added to each speed's magnitude, keeping its direction.
            _vy = _vy < 0 ? _vy - val : _vy + val;
            _vx = _vx < 0 ? _vx - val : _vx + val;
        }
        internal double Left
        {
            get { return Canvas.GetLeft(_r); }
        }
        internal double Right
        {
            get { return Left + _r.Width; }
        }
        internal double Top
        {
            get { return Canvas.GetTop(_r); }
        }
        internal double Bottom
        {
            get { return Top + _r.Height; }
        }
        public override string ToString()
        {
            return "Name : " + _r.Name + "\nTop : " + Top + "\nBottom : " + Bottom + "\nLeft : " + Left + "\nRight : " + Right;
        }

        #region movingobject
        /// <summary>
        /// Edges are tested before the step, so a shape can pass a bound by up to one step before
        /// its velocity flips. For example, Bottom 449 with _vy 3 moves to 452, and the next call
        /// flips _vy to -3.
        /// </summary>
        internal void Move()
        {
            if (Top < WTop)
            {
                _vy = -_vy;
            }
            if (Bottom > WBottom)
            {
                _vy = -_vy;
            }
            if (Left < WLeft)
            {
                _vx = -_vx;
            }
            if (Right > WRight)
            {
                _vx = -_vx;
            }
            y = y + _vy;
            x = x + _vx;

            Canvas.SetTop(_r, y);
            Canvas.SetLeft(_r, x);
        }
        #endregion

        #region mycircle - is colliding with wall logic
        /// <summary>
        /// Uses the same bounds as Move, but reports a crossing instead of bouncing; only the
        /// player's rectangle calls it.
        /// </summary>
        internal bool IsUserColliding()
        {
            if (Top < WTop)
            {
                return true;
            }
            if (Bottom > WBottom)
            {
                return true;
            }
            if (Left < WLeft)
            {
                return true;
            }
            if (Right > WRight)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region Get Name

        internal string GetName
        {
            get { return _r.Name; }
        }
        #endregion

        #region Crossing Logic
        // Returns true if this rectangle overlaps another rectangle.
        internal bool IsColliding(MyRectangle mr)
        {
            // Comparisons are inclusive, so rectangles that only share an edge count as a hit, for
            // example when one's Right is 100 and the other's Left is 100.
            if ((Right >= mr.Left) && (Left <= mr.Right) && (Top <= mr.Bottom) && (Bottom >= mr.Top))
            {
                return true;
            }
            return false;
        }
        #endregion
        ~MyRectangle()
        {
        }
    }
    #endregion
}
