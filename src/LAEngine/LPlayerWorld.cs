/*
 * Keeps the player on a grid 27 columns wide with 48-pixel cells. MoveOn and SetPos change the
 * grid position at once and animate a hidden point rectangle toward it, while a 10 ms timer copies
 * the point's position onto the sprite and the use mark. After each move CheckGridUse reads
 * LAGD.Grid to show or hide the use mark, and starts combat when the player's own cell holds an
 * enemy point. UseGrid acts on the faced cell, and isUsing, taken from the dialogue, locks
 * movement until the dialogue ends.
 */
using System.Windows.Media;

namespace LAEngine
{
    public struct GridPoint
    {
        public int x;
        public int y;

        public static bool operator ==(GridPoint a, GridPoint b)
        {
            return a.x == b.x && a.y == b.y;
        }

        public static bool operator !=(GridPoint a, GridPoint b)
        {
            return a.x != b.x || a.y != b.y;
        }
    }

    public class PlayerWorld : IPlayerWorld
    {
        public GridPoint position;
        public LSprite sprite;
        public Timers.Timer moveTimer;
        public Timers.Timer updateSprite;
        /// <summary>
        /// Holds "left", "right", "up" or "down" once MoveOn runs; the empty initial value gives
        /// zero deltas, so the player's own cell is checked.
        /// </summary>
        public string dir;
        public bool isUsing;
        public bool blocked;

        public PlayerWorld(int x, int y)
        {
            if (string.IsNullOrEmpty(dir))
            {
                dir = "";
            }

            position.x = x;
            position.y = y;

            // Pixel position is cell times 48, e.g. cell (3,2) starts at (144,96); the sprite only
            // follows this point.
            point = new WPFObjects.RectangleWPF(x * 48, y * 48, 4, 4, Colors.Black);
            point.Visible = false;

            useRect = new WPFObjects.RectangleWPF(x * 48 + 12, y * 48, 24, 24, Colors.Blue);
            useRect.TextAlignment = GraphWPF.Alignment.Center;
            useRect.FontColor = Colors.Yellow;
            useRect.FontSize = 18;
            useRect.Text = "E";
            useRect.Visible = false;

            sprite = new LSprite(x, y, "idledown", LAEngine.LoadSprite("player/down2"), 160, false);
            sprite.AddAnim("rotateleft", LAEngine.LoadSprite("player/left4"), 100, false);
            sprite.AddAnim("rotateright", LAEngine.LoadSprite("player/right4"), 100, false);
            sprite.AddAnim("rotateup", LAEngine.LoadSprite("player/up2"), 100, false);
            sprite.AddAnim("rotatedown", LAEngine.LoadSprite("player/down2"), 100, false);
            sprite.AddAnim("walkleft", LAEngine.LoadSprites("player/left", 4), 160, false);
            sprite.AddAnim("walkright", LAEngine.LoadSprites("player/right", 4), 160, false);
            sprite.AddAnim("walkup", LAEngine.LoadSprites("player/up", 4), 160, false);
            sprite.AddAnim("walkdown", LAEngine.LoadSprites("player/down", 4), 160, false);
            sprite.PlayAnim("idledown");

            updateSprite = new Timers.Timer(10, SyncSpritePosition);
            updateSprite.Start();
        }

        /// <summary>
        /// Hides the sprite while blocked; the isBlocked setter routes here, so the flag and
        /// visibility stay in step.
        /// </summary>
        public void Blocking(bool blocked)
        {
            this.blocked = blocked;
            sprite.Visible = !blocked;
        }

        /// <summary>
        /// Zeroing the deltas when facing off the grid keeps the Grid lookups in range. When the
        /// faced cell holds a nextLevel object the method returns early, skipping both the use-mark
        /// update and the enemy-point check.
        /// </summary>
        public void CheckGridUse()
        {
            int deltaX = 0;
            int deltaY = 0;

            if (dir == "left") deltaX = -1;
            else if (dir == "right") deltaX = 1;
            else if (dir == "up") deltaY = -1;
            else if (dir == "down") deltaY = 1;

            // next is out of bounds
            if (GetX + deltaX < 0 || GetX + deltaX > 26 || GetY + deltaY < levelGridArr.LowerIndex || GetY + deltaY > levelGridArr.UpperIndex)
            {
                // When facing out of bounds, the mark reflects the player's own cell, and the checks
                // below run on that cell.
                useRect.Visible = LAGD.Grid[GetY].NullBasedArray[GetX].CanUse;
                deltaX = 0;
                deltaY = 0;
            }

            // does not change grid object
            if (LAGD.Grid[GetY + deltaY].NullBasedArray[GetX + deltaX].GridObject != null && LAGD.Grid[GetY + deltaY].NullBasedArray[GetX + deltaX].GridObject.objType == "nextLevel") return;

            // show use mark if next grid is usable
            useRect.Visible = LAGD.Grid[GetY + deltaY].NullBasedArray[GetX + deltaX].CanUse;

            UseObject.CalculateEnemyPoint();

            // Reads the player's own cell, not the faced one, so combat starts when the player
            // steps onto an enemy point.
            IUseObject obj = LAGD.Grid[LAGD.Player.GetY].NullBasedArray[LAGD.Player.GetX].GridObject;
            if (obj != null && obj.objType == "EnemyPoint")
            {
                LAEngine.CombatField();
            }
        }

        internal WPFObjects.RectangleWPF point;
        protected internal WPFObjects.RectangleWPF PointRect
        {
            get => point; set => point = value;
        }
        internal WPFObjects.RectangleWPF useRect;
        protected internal WPFObjects.RectangleWPF UseRectangle
        {
            get => useRect; set => useRect = value;
        }
        // called every 10 ms
        protected internal void SyncSpritePosition()
        {
            // update sprite
            sprite.Pos = point.LeftTop;
            // update useRect
            useRect.MoveTo(point.LeftTop.X + 48 / 4, point.LeftTop.Y - 48);
        }

        internal int GetPositionX()
        {
            return position.x;
        }
        internal int GetPositionY()
        {
            return position.y;
        }
        public int GetX => GetPositionX();
        public int GetY => GetPositionY();
        public bool isBlocked
        {
            get => blocked;
            set => Blocking(value);
        }

        /// <summary>
        /// Places the player on a cell with a move duration of 0, resets to idle-down and refreshes
        /// the use mark; dir is left as it was.
        /// </summary>
        public void SetPos(int x, int y)
        {
            position.x = x;
            position.y = y;
            point.AnimMoveTo(x * 48, y * 48, 0);

            sprite.PlayAnim("idledown");
            CheckGridUse();
        }

        public void MoveOn(int x, int y, string dir)
        {
            // Input during a dialogue is dropped before dir is stored. dir is stored before the
            // running-move check, though, so a key pressed mid-step still changes the dir that
            // UseGrid reads.
            if (isUsing) return;

            // remember direction
            this.dir = dir;

            // check movement is complete
            if (moveTimer != null && moveTimer.Enabled) return;

            // check wall
            if (GetX + x < 0 || GetX + x > 26 || GetY + y < levelGridArr.LowerIndex || GetY + y > levelGridArr.UpperIndex || LAGD.Grid[GetY + y].NullBasedArray[GetX + x].CantGet)
            {
                // The grid edge or a CantGet cell blocks the step, so only the facing animation
                // plays: "rotate" + "left" gives the constructor's "rotateleft". The edge tests
                // come first, so Grid is never indexed out of range.
                sprite.PlayAnim("rotate" + dir);
            }
            else
            {
                sprite.PlayAnim("walk" + dir);

                // The grid position changes at once, so grid checks already see the destination
                // while the point spends 0.64 s animating there.
                position.x += x;
                position.y += y;
                point.AnimMoveTo(GetX * 48, GetY * 48, 0.64);


                // block movement for 0.64s
                moveTimer = new Timers.Timer(640, () =>
                {
                    // The timer stops itself after one 640 ms tick; once Enabled is false MoveOn
                    // accepts the next step. Every step creates a new timer.
                    moveTimer.Stop();
                });
                moveTimer.Start();
            }

            CheckGridUse();
        }

        protected internal void StopMoveTimer()
        {
            // moveTimer is null until the first move.
            if (moveTimer != null) moveTimer.Stop();
        }

        /// <summary>
        /// Returns without effect when the faced cell is off the grid or not usable.
        /// </summary>
        public void UseGrid()
        {
            int deltaX = 0;
            int deltaY = 0;

            if (dir == "left") deltaX = -1;
            else if (dir == "right") deltaX = 1;
            else if (dir == "up") deltaY = -1;
            else if (dir == "down") deltaY = 1;

            // next is out of bounds
            if (GetX + deltaX < 0 || GetX + deltaX > 26 || GetY + deltaY < levelGridArr.LowerIndex || GetY + deltaY > levelGridArr.UpperIndex) return;
            // no object to use
            if (!LAGD.Grid[GetY + deltaY].NullBasedArray[GetX + deltaX].CanUse) return;

            IUseObject obj = LAGD.Grid[GetY + deltaY].NullBasedArray[GetX + deltaX].GridObject;
            // Only message objects act here; isUsing takes NextMessage's result: true while lines
            // remain, false when the dialogue closes.
            if (obj.objType == "message")
            {
                 //start dialog
                 isUsing = obj.NextMessage();
                 
            }
        }

        public void Destroy()
        {
            // Timers stop first, so the 10 ms sync no longer moves visuals that are being
            // destroyed.
            StopMoveTimer();
            updateSprite.Stop();
            point.Destroy();
            useRect.Destroy();
            sprite.Destroy();
        }

    }
}
