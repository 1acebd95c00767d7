using System.Windows.Input;

namespace LAEngine
{
    /// <summary>
    /// The start: opens the window through StartGame, then turns keys into the calls the overlay
    /// and the player offer. The program ends when the window closes or ExitGame halts it.
    /// </summary>
    public static class LAStart
    {
        public static void Main()
        {
            LAEngine.StartGame();
            WPFObjects.WPFObjects.OnKeyDown += OnKeyDown;
            // Keeps the overlay above what LoadLevel draws after CloseLevel showed it.
            var front = new Timers.Timer(50, LAGD.TransPic.ToFront);
            front.Start();
        }

        public static void OnKeyDown(Key k)
        {
            if (k == Key.Space)
            {
                if (LAGD.TransPic.CanHide) LAGD.TransPic.Hide();
            }
            // With no player yet, or while it is blocked, no other key acts.
            else if (LAGD.Player == null || LAGD.Player.isBlocked) return;
            else if (k == Key.E)
            {
                var cell = LAGD.Grid[LAGD.Player.GetY].NullBasedArray[LAGD.Player.GetX];
                if (cell.GridObject != null && cell.GridObject.objType == "nextLevel")
                    LAEngine.ChangeLevel(cell.GridObject.NextLevelName);
                else LAGD.Player.UseGrid();
            }
            else if (k == Key.Left) LAGD.Player.MoveOn(-1, 0, "left");
            else if (k == Key.Right) LAGD.Player.MoveOn(1, 0, "right");
            else if (k == Key.Up) LAGD.Player.MoveOn(0, -1, "up");
            else if (k == Key.Down) LAGD.Player.MoveOn(0, 1, "down");
        }
    }
}
