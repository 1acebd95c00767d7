/*
 * Contract for the player on the level grid: positioning, directional moves, cell use, removal,
 * coordinates and a movement block flag.
 */
namespace LAEngine
{
    using WPFObjects;

    public interface IPlayerWorld
    {
        void SetPos(int x, int y);
        void MoveOn(int x, int y, string dir);
        void UseGrid();
        void Destroy();
        int GetX { get; }
        int GetY { get; }
        bool isBlocked { get; set; }
    }

} 
