/*
 * Models one usable grid object whose kind is set by CreateMessage, CreateNextLevel or
 * CreateEnemyPoint. Message objects share one static dialog banner. NextMessage opens, advances or
 * closes the dialogue, and a 16 ms timer types each line one character at a time through
 * TypeNextCharacter. Enemy points record their cell in a static list that CalculateEnemyPoint
 * measures against the player, and StartBattle fills BattleProcessor.EnemyList from the object's
 * enemy names.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;

namespace LAEngine
{
    public class UseObject : IUseObject
    {
        internal string typeObject;
        /// <summary>
        /// Shared by every message object; CreateMessage builds it through Redraw only while it is
        /// still null.
        /// </summary>
        internal static WPFObjects.RectangleWPF dialogBanner;
        internal string[] messages;
        internal int messageNum;
        internal int messageCount;
        internal string levelName;
        internal Timers.Timer messageTimer;
        internal string[] enemyNames;
        /// <summary>
        /// Shared across all objects; it grows with each CreateEnemyPoint until
        /// ClearEnemyPointsList empties it.
        /// </summary>
        internal static List<System.Windows.Point> enemyPoints = new List<System.Windows.Point>();

        public UseObject()
        {
            if (string.IsNullOrEmpty(typeObject))
            {
                typeObject = "";
            }

            if (string.IsNullOrEmpty(levelName))
            {
                levelName = "";
            }
        }


        public string objType { get { return typeObject; } }
        public string NextLevelName { get { return levelName; } }

        public string ObjectKind { get => typeObject; set => typeObject = value; }
        public static WPFObjects.RectangleWPF DialogBanner { get => dialogBanner; set => dialogBanner = value; }

        public void CreateEnemyPoint(string[] ArrayEnemy, int X, int Y)
        {
            Console.WriteLine(ArrayEnemy);
            typeObject = "EnemyPoint";

            enemyNames = ArrayEnemy;

            enemyPoints.Add(new System.Windows.Point(X, Y));

        }

        /// <summary>
        /// Returns the distance to the nearest point, rounded to whole grid units; smallestDistance
        /// starts at 100, so farther points never register as smallest and no points give 100.
        /// </summary>
        public static int CalculateEnemyPoint()
        {
            int DistancePlayerEnemy = 0;
            int smallestDistance = 100;

            if (enemyPoints.Count > 0)
            {
                for (int index = 0; index < enemyPoints.Count; index++)
                {
                    // Euclidean distance in cells, rounded: an enemy at (5,3) and the player at
                    // (2,7) give sqrt(9 + 16) = 5.
                    DistancePlayerEnemy = PABCSystem.PABCSystem.Round(PABCSystem.PABCSystem.Sqrt(Math.Pow(enemyPoints[index].X - LAGD.Player.GetX, 2) + Math.Pow(enemyPoints[index].Y - LAGD.Player.GetY, 2)));
                    if (DistancePlayerEnemy < smallestDistance)
                    {
                        smallestDistance = DistancePlayerEnemy;
                    }
                }
                Console.WriteLine(smallestDistance);
            }

            return smallestDistance;
        }
        public static void ClearEnemyPointsList()
        {
            if(enemyPoints != null) enemyPoints.Clear();
        }

        public void StartBattle()
        {
            // The array is sized to enemyNames, but only indexes 0 to 4 have slots, so a sixth
            // entry stays null.
            BattleProcessor.EnemyList = new IBattleEntity[enemyNames.Length];

            for (int index = 0; index < enemyNames.Length; index++)
            {
                // Each slot has a fixed battle position, e.g. the first enemy at (12,4) and the
                // second at (15,2).
                switch (index + 1)
                {
                    case 1:
                        CreateEnemy(index, 12, 4);
                        break;
                    case 2:
                        CreateEnemy(index, 15, 2);
                        break;
                    case 3:
                        CreateEnemy(index, 9, 2);
                        break;
                    case 4:
                        CreateEnemy(index, 6, 4);
                        break;
                    case 5:
                        CreateEnemy(index, 18, 4);
                        break;
                }

            }
        }

        public void CreateEnemy(int Index, int X, int Y)
        {
            BattleEntity enemy = null;

            // Names other than "Skeleton" and "TreeEnemy" leave enemy null, so that EnemyList slot
            // holds null.
            if (enemyNames[Index] == "Skeleton")
            {
                enemy = new SkeletonEnemy(X, Y);

            }
            else if (enemyNames[Index] == "TreeEnemy")
            {
                enemy = new TreeEnemy(X, Y);
            }

            BattleProcessor.EnemyList[Index] = enemy;
        }

        public void CreateNextLevel(string levelName)
        {
            typeObject = "nextLevel";
            this.levelName = levelName;
        }

        public void CreateMessage(string[] messages)
        {
            typeObject = "message";
            this.messages = messages;

            if (dialogBanner == null) WPFObjects.WPFObjects.Redraw(CreateDialogBanner);
        }

        public void CreateDialogBanner()
        {
            // Covers the bottom strip of the 1296-by-768 screen: 128 pixels high, starting at y =
            // 640.
            dialogBanner = new WPFObjects.RectangleWPF(0, 640, 1296, 128, Colors.Blue);
            dialogBanner.FontSize = 24;
            dialogBanner.FontColor = Colors.Yellow;
            dialogBanner.Visible = false;
        }

        public Timers.Timer MessageTimer { get => messageTimer; set => messageTimer = value; }
        public string[] Messages { get => messages; set => messages = value; }
        public int MessageIndex { get => messageNum; set => messageNum = value; }
        public int MessageCharCount { get => messageCount; set => messageCount = value; }

        public bool NextMessage()
        {
            if(messageTimer != null && messageTimer.Enabled)
            {
                messageTimer.Stop();
                dialogBanner.Text = messages[messageNum];
                return true;
            }

            // not first message -> next message
            if (dialogBanner.Visible)
                messageNum++;
            // first message -> set visible true
            else
            {
                messageNum = 0;
                dialogBanner.Visible = true;
            }

            // messege end
            if(messageNum == messages.Length)
            {
                dialogBanner.Visible = false;
                messageNum = 0;
                return false;
            }

            // start dialog timer
            messageCount = 1;
            dialogBanner.Text = "";
            // messageCount is 1-based: each 16 ms tick appends character messageCount - 1.
            messageTimer = new Timers.Timer(16, TypeNextCharacter);
            messageTimer.Start();

            return true;
        }

        public void TypeNextCharacter()
        {
            // For "Hi": tick one appends 'H' (count 1 of 2) and tick two appends 'i'; the count
            // then equals Length and the timer stops.
            dialogBanner.Text += messages[messageNum][messageCount - 1];

            // end message
            if (messageCount == messages[messageNum].Length)
                messageTimer.Stop();

            messageCount++;
        }
    }
}
