/*
 * Builds the "TreeEnemy" battle enemy at grid (X, Y), starting on four Idle frames, with six-frame
 * Attack and eight-frame Death at 160 ms.
 */
namespace LAEngine
{
    public class TreeEnemy : BattleEntity
    {
        public TreeEnemy(int X, int Y)
        {
            name = "TreeEnemy";
            Sprite = new LSprite(X, Y, "Idle", LAEngine.LoadSprites("enemy\\Sprout\\idle", 4));
            Sprite.AddAnim("Attack", LAEngine.LoadSprites("enemy\\Sprout\\attack", 6), 160, false);
            Sprite.AddAnim("Death", LAEngine.LoadSprites("enemy\\Sprout\\death", 8), 160, false);
            Sprite.PlayAnim("Idle");
        }
    }
}
