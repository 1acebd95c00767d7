/*
 * Contract for combat participants: destroy, death, damage and attack calls, plus a lock flag,
 * name and circle picture.
 */
namespace LAEngine
{
    using WPFObjects;

    public interface IBattleEntity
    {
        void Destroy();
        void Death();
        void Damage(int Dmg);
        void Attack(IBattleEntity E);

        bool ThisLock { get; set; }
        
        string Pname { get; set; }
        
        PictureWPF CirclePic { get; set; }
    }
}
