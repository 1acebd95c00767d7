// Stand-in for the GraphWPFBase runtime unit, which no package registry serves: the WPF
// application, its one window and the canvas everything is drawn on. They live on their own UI
// thread, started the first time the game touches this class; the program ends with that thread,
// when the window closes.
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GraphWPFBase
{
    public static class GraphWPFBase
    {
        internal static Application app;
        internal static Window MainWindow;
        internal static Canvas MainCanvas;

        static GraphWPFBase()
        {
            // The UI thread fills locals, not this class's fields, so it never waits on this
            // constructor.
            var ready = new ManualResetEvent(false);
            Application a = null;
            Window w = null;
            Canvas c = null;
            var ui = new Thread(() =>
            {
                a = new Application();
                c = new Canvas { Background = Brushes.Black, ClipToBounds = true };
                w = new Window { Content = c };
                ready.Set();
                a.Run(w);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            ready.WaitOne();
            app = a;
            MainWindow = w;
            MainCanvas = c;
        }

        /// <summary>
        /// Runs d on the UI thread and returns after it; directly when already there.
        /// </summary>
        public static void Invoke(Delegate d, params object[] args)
        {
            if (app.Dispatcher.CheckAccess()) d.DynamicInvoke(args);
            else app.Dispatcher.Invoke(d, args);
        }

        public static T Invoke<T>(Func<T> f)
        {
            return app.Dispatcher.CheckAccess() ? f() : app.Dispatcher.Invoke(f);
        }

        public static double InvokeReal(Func<double> f)
        {
            return Invoke<double>(f);
        }
    }
}
