/*
 * Shows a full-screen black cover between levels. Show blocks the player and displays a loading
 * text. A 1000 ms timer then swaps in the given message and sets CanHide. Hide unblocks the player
 * and hides the cover again.
 */
using System.Windows.Media;

namespace LAEngine
{
    public class TransitionPic: ITransitionPic
    {
        public TransitionPic()
        {
            WPFObjects.WPFObjects.Redraw(CreatePicture);
        }

        public void Show() {
            Show("Для продолжения нажмите SPACE");
        }
        public void Show(string message) {
            // timer message
            TransitionMessage transitionMessage = new TransitionMessage(message);
            transitionMessage.Owner = this;

            // loading message
            TransitionTimers timers = new TransitionTimers();
            timers.Data = transitionMessage;

            // The null check lets a transition run before any player exists.
            if (LAGD.Player != null) LAGD.Player.isBlocked = true;
            
            WPFObjects.WPFObjects.Redraw(timers.ShowLoadingText);
            timers.DelayTimer = new Timers.Timer(1000, timers.OnDelayElapsed);
            timers.DelayTimer.Start();
        }
        public void Hide() {
            LAGD.Player.isBlocked = false;
            isCanHide = false;
            pic.Visible = false;
        }
        public void ToFront() { if (pic != null) pic.ToFront(); }
        internal bool isCanHide;
        public bool CanHide => isCanHide;
        internal WPFObjects.RectangleWPF pic;

        public void CreatePicture()
        {
            pic = new WPFObjects.RectangleWPF(0, 0, 1296, 768, Colors.Black);
            pic.FontColor = Colors.White;
            pic.FontSize = 24;
            pic.TextAlignment = GraphWPF.Alignment.Center;
            pic.Visible = false;
        }
    }
}
