// Stand-in for the WPFObjects runtime unit, which no package registry serves: the base object the
// shapes and pictures in src/WPFObjects/Filling.cs build on, the unit's helpers, mouse and key
// events, and the window. Only the members the game calls, written from its callers; the drawing
// is done by WPF on the canvas of GraphWPFBase.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace WPFObjects
{
    /// <summary>
    /// An element ob with its text t on top, placed on the canvas inside the container gr.
    /// </summary>
    public class ObjectWPF
    {
        internal FrameworkElement ob;
        internal TextBlock t;
        internal RotateTransform rot;
        internal ScaleTransform sca;
        internal Grid gr;
        internal static int frontZ, backZ;

        internal void InitOb(double x, double y, double w, double h, FrameworkElement element, bool SetWH, bool hidden)
        {
            ob = element;
            if (SetWH)
            {
                ob.Width = w;
                ob.Height = h;
            }
            t = new TextBlock();
            rot = new RotateTransform();
            sca = new ScaleTransform();
            gr = new Grid { RenderTransform = new TransformGroup { Children = { rot, sca } } };
            gr.Children.Add(ob);
            gr.Children.Add(t);
            Canvas.SetLeft(gr, x);
            Canvas.SetTop(gr, y);
            if (hidden) gr.Visibility = Visibility.Hidden;
            GraphWPFBase.GraphWPFBase.MainCanvas.Children.Add(gr);
        }

        public double Width => GraphWPFBase.GraphWPFBase.InvokeReal(() => ob.Width);
        public double Height => GraphWPFBase.GraphWPFBase.InvokeReal(() => ob.Height);

        public virtual Color Color { get; set; }

        internal virtual Geometry GetInternalGeometry()
        {
            return Geometry.Empty;
        }

        /// <summary>
        /// Read while an AnimMoveTo runs, this is where the object is at that moment.
        /// </summary>
        public Point LeftTop => GraphWPFBase.GraphWPFBase.Invoke(() => new Point(Canvas.GetLeft(gr), Canvas.GetTop(gr)));
        public Point RightTop => LeftTop + new Vector(Width, 0);
        public Point RightBottom => LeftTop + new Vector(Width, Height);

        public Point Center
        {
            get { return LeftTop + new Vector(Width / 2, Height / 2); }
            set { MoveTo(value.X - Width / 2, value.Y - Height / 2); }
        }

        public string Text
        {
            get { return GraphWPFBase.GraphWPFBase.Invoke(() => t.Text); }
            set { WPFObjects.Redraw(() => t.Text = value); }
        }

        public string FontName
        {
            set { WPFObjects.Redraw(new FontFamilySetter(value) { Target = this }.ApplyFontFamily); }
        }

        public Color FontColor
        {
            set { WPFObjects.Redraw(new ForegroundSetter(value) { Target = this }.ApplyForeground); }
        }

        public double FontSize
        {
            set { WPFObjects.Redraw(() => t.FontSize = value); }
        }

        /// <summary>
        /// Alignment lists its places row by row, three to a row, in the order of WPF's
        /// horizontal (left, center, right) and vertical (top, center, bottom) alignments.
        /// </summary>
        public GraphWPF.Alignment TextAlignment
        {
            set
            {
                WPFObjects.Redraw(() =>
                {
                    t.HorizontalAlignment = (HorizontalAlignment)((int)value % 3);
                    t.VerticalAlignment = (VerticalAlignment)((int)value / 3);
                });
            }
        }

        public bool Visible
        {
            get { return GraphWPFBase.GraphWPFBase.Invoke(() => gr.Visibility == Visibility.Visible); }
            set { WPFObjects.Redraw(() => gr.Visibility = value ? Visibility.Visible : Visibility.Hidden); }
        }

        public void MoveTo(double x, double y)
        {
            AnimMoveTo(x, y, 0);
        }

        /// <summary>
        /// Slides the object to x, y over the given seconds; zero moves it at once.
        /// </summary>
        public void AnimMoveTo(double x, double y, double seconds)
        {
            WPFObjects.Redraw(() =>
            {
                Slide(Canvas.LeftProperty, x, seconds);
                Slide(Canvas.TopProperty, y, seconds);
            });
        }

        internal void Slide(DependencyProperty p, double to, double seconds)
        {
            var from = (double)gr.GetValue(p);
            gr.SetValue(p, to);
            gr.BeginAnimation(p, seconds > 0 ? new DoubleAnimation(from, to, TimeSpan.FromSeconds(seconds)) : null);
        }

        public void ToFront()
        {
            WPFObjects.Redraw(() => Panel.SetZIndex(gr, ++frontZ));
        }

        public void ToBack()
        {
            WPFObjects.Redraw(() => Panel.SetZIndex(gr, --backZ));
        }

        public void Destroy()
        {
            WPFObjects.Redraw(() => GraphWPFBase.GraphWPFBase.MainCanvas.Children.Remove(gr));
        }
    }

    /// <summary>
    /// The game's window: caption, size and place of the canvas it shows.
    /// </summary>
    public class WindowWPF
    {
        public string Caption
        {
            set { WPFObjects.Redraw(() => GraphWPFBase.GraphWPFBase.MainWindow.Title = value); }
        }

        public bool IsFixedSize
        {
            set { WPFObjects.Redraw(() => GraphWPFBase.GraphWPFBase.MainWindow.ResizeMode = value ? ResizeMode.NoResize : ResizeMode.CanResize); }
        }

        /// <summary>
        /// Sizes the drawing area, not the frame around it.
        /// </summary>
        public void SetSize(double w, double h)
        {
            WPFObjects.Redraw(() =>
            {
                GraphWPFBase.GraphWPFBase.MainCanvas.Width = w;
                GraphWPFBase.GraphWPFBase.MainCanvas.Height = h;
                GraphWPFBase.GraphWPFBase.MainWindow.SizeToContent = SizeToContent.WidthAndHeight;
            });
        }

        public void CenterOnScreen()
        {
            WPFObjects.Redraw(() =>
            {
                var win = GraphWPFBase.GraphWPFBase.MainWindow;
                win.UpdateLayout();
                win.Left = SystemParameters.WorkArea.Left + (SystemParameters.WorkArea.Width - win.ActualWidth) / 2;
                win.Top = SystemParameters.WorkArea.Top + (SystemParameters.WorkArea.Height - win.ActualHeight) / 2;
            });
        }
    }

    public static class WPFObjects
    {
        /// <summary>
        /// x, y on the canvas and the buttons held: 1 the left, 2 the right, 0 none, so a left
        /// release reports 0.
        /// </summary>
        public static event Action<double, double, int> OnMouseDown, OnMouseUp;
        public static event Action<Key> OnKeyDown;
        public static readonly WindowWPF Window = new WindowWPF();

        static WPFObjects()
        {
            // Hooked on the UI thread; the handlers touch this class only when input comes, so
            // that thread never waits on this constructor.
            WPFObjects.Redraw(() =>
            {
                var c = GraphWPFBase.GraphWPFBase.MainCanvas;
                c.MouseDown += (s, e) => OnMouseDown?.Invoke(e.GetPosition(c).X, e.GetPosition(c).Y, Buttons(e));
                c.MouseUp += (s, e) => OnMouseUp?.Invoke(e.GetPosition(c).X, e.GetPosition(c).Y, Buttons(e));
                GraphWPFBase.GraphWPFBase.MainWindow.KeyDown += (s, e) => OnKeyDown?.Invoke(e.Key);
            });
        }

        internal static int Buttons(MouseEventArgs e)
        {
            return e.LeftButton == MouseButtonState.Pressed ? 1 : e.RightButton == MouseButtonState.Pressed ? 2 : 0;
        }

        public static SolidColorBrush ColorBrush(Color c)
        {
            return new SolidColorBrush(c);
        }

        public static Color ARGB(byte a, byte r, byte g, byte b)
        {
            return Color.FromArgb(a, r, g, b);
        }

        public static Rect Rect(double x, double y, double w, double h)
        {
            return new Rect(x, y, w, h);
        }

        /// <summary>
        /// Runs a on the UI thread and returns after it.
        /// </summary>
        public static void Redraw(Action a)
        {
            GraphWPFBase.GraphWPFBase.Invoke(a);
        }
    }
}
