/*
 * Contract for a transition overlay that can be shown, hidden and raised, with a read-only CanHide
 * flag.
 */
namespace LAEngine
{
    using WPFObjects;

    public interface ITransitionPic
    {
        void Show();
        void Hide();
        void ToFront();
        
        bool CanHide { get; }
    }

} 
