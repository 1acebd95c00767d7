/*
 * Contract for a grid-cell object set up as an enemy point, a level exit or a message list, which
 * can also start a battle.
 */
namespace LAEngine
{
    using WPFObjects;

    public interface IUseObject
    {
        void CreateEnemyPoint(string[] ArrayEnemy, int X, int Y);

        void CreateNextLevel(string levelName);

        void CreateMessage(string[] messages);

        void StartBattle();

        bool NextMessage();

        string NextLevelName { get; }

        string objType { get; }
    }

} 
