// Stand-in for the Timers runtime unit, which no package registry serves: a repeating timer
// whose action runs on the window's UI thread, like everything else it draws.
using System;
using System.Windows.Threading;

namespace Timers
{
    public class Timer
    {
        internal DispatcherTimer timer;

        /// <summary>
        /// Runs action every ms milliseconds from Start until Stop.
        /// </summary>
        public Timer(int ms, Action action)
        {
            timer = new DispatcherTimer(DispatcherPriority.Normal, GraphWPFBase.GraphWPFBase.app.Dispatcher);
            timer.Interval = TimeSpan.FromMilliseconds(ms);
            timer.Tick += (s, e) => action();
        }

        public void Start()
        {
            timer.Start();
        }

        public void Stop()
        {
            timer.Stop();
        }

        public bool Enabled => timer.IsEnabled;
    }
}
