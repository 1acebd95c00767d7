/*
 * Pairs the text shown at the end of a transition with the TransitionPic that displays it.
 */
namespace LAEngine
{
    public class TransitionMessage
    {
        public TransitionMessage(string _message)
        {
            message = _message;
        }
        public TransitionPic Owner;
        public string message;
    }
}
