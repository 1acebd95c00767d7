/*
 * Builds the "Skeleton" battle enemy: its sprite sits at grid (X, Y), starts on six Idle frames
 * and holds five-frame Attack and Death animations at 160 ms.
 */
using System;

namespace LAEngine
{
    public class SkeletonEnemy : BattleEntity
    {
        public SkeletonEnemy(int X, int Y)
        {
            name = "Skeleton";
            Console.WriteLine("{0}{1,10}", X, Y);
            Sprite = new LSprite(X, Y, "Idle", LAEngine.LoadSprites("enemy\\Skeleton_Seeker\\idle", 6));
            Sprite.AddAnim("Attack", LAEngine.LoadSprites("enemy\\Skeleton_Seeker\\death", 5), 160, false);
            Sprite.AddAnim("Death", LAEngine.LoadSprites("enemy\\Skeleton_Seeker\\death", 5), 160, false);
            Sprite.PlayAnim("Idle");
        }
    }
}
