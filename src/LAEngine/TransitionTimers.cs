/*
 * Holds one Show call's message and delay timer: ShowLoadingText shows the loading text, then
 * OnDelayElapsed swaps in the message and stops the timer.
 */
namespace LAEngine
{
    public class TransitionTimers
    {
        public TransitionMessage Data;
        public Timers.Timer DelayTimer;
        public TransitionTimers()
        {
        }
        public void OnDelayElapsed()
        {
            Data.Owner.isCanHide = true;
            Data.Owner.pic.Text = Data.message;
            DelayTimer.Stop();
        }

        public void ShowLoadingText()
        {
            Data.Owner.pic.Visible = true;
            Data.Owner.pic.Text = "Загрузка уровня...";
        }
    }
}
