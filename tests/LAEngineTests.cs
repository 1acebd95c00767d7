/*
 * Checks the level loader, the shared grid, cell roles and sprite paths against the data files
 * copied beside the test assembly. LALoader is read and written through JSONPath strings, and
 * every test that saves works on a temporary copy of the save file, so the shipped one keeps the
 * Level_0 that ContinueReadsTheSavedLevel expects. LAGD.Grid and LAGD.Player are static state
 * shared by all tests; the combat test sets the player and puts it back to null.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using LAEngine;
using Newtonsoft.Json.Linq;
using Xunit;

namespace LAEngine.Tests
{
    public class LAEngineTests
    {
        static string Shipped(string path) => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);

        /// <summary>
        /// Copies a shipped file over the empty file GetTempFileName creates and returns that
        /// temporary path.
        /// </summary>
        static string TempCopy(string path)
        {
            var tmp = Path.GetTempFileName();
            File.Copy(Shipped(path), tmp, true);
            return tmp;
        }

        [Fact]
        public void ContinueReadsTheSavedLevel()
        {
            Assert.Equal("Level_0", new LALoader(Shipped("data/userdata.json")).GetValue<string>("$.current_level"));
        }

        [Fact]
        public void NewGameSavePersistsForTheNextLoader()
        {
            var path = TempCopy("data/userdata.json");
            // Starting the copy at Level_1 means the Level_0 read back below can only have come
            // from SaveFile.
            File.WriteAllText(path, "{\"current_level\": \"Level_1\"}");
            var loader = new LALoader(path);
            loader.SetValue<string>("$.current_level", "Level_0");
            loader.SaveFile();
            Assert.Equal("Level_0", new LALoader(path).GetValue<string>("$.current_level"));
        }

        [Fact]
        public void MissingKeyGivesDefaultAndAddsNothing()
        {
            var path = TempCopy("data/userdata.json");
            var loader = new LALoader(path);
            Assert.Null(loader.GetValue<string>("$.no_such_key"));
            // Setting an absent path is expected to add nothing, and the save must still keep the
            // existing current_level.
            loader.SetValue<string>("$.no_such_key", "x");
            loader.SaveFile();
            Assert.Null(new LALoader(path).GetValue<string>("$.no_such_key"));
            Assert.Equal("Level_0", new LALoader(path).GetValue<string>("$.current_level"));
        }

        [Fact]
        public void ShippedLevelsLinkOnlyToLevelsThatExist()
        {
            var loader = new LALoader(Shipped("data/levels/LALevels.ldtk"));
            var names = loader.GetValue<JToken>("$.levels").Select(l => (string)l["identifier"]).ToList();
            Assert.Contains("Level_0", names);
            // A NextLevel entity names its target in its first field; each target must be a listed
            // level, and each level needs its png.
            var exits = loader.GetValue<JToken>("$.levels").SelectTokens("$..entityInstances[?(@.__identifier == 'NextLevel')]").ToList();
            Assert.NotEmpty(exits);
            foreach (var e in exits) Assert.Contains((string)e["fieldInstances"][0]["__value"], names);
            foreach (var n in names) Assert.True(File.Exists(Shipped($"data/levels/LALevels/png/{n}.png")), n);
        }

        [Fact]
        public void ClosedLevelGridIsClearAndClonesAreIndependent()
        {
            var grid = new levelGridArr();
            grid.NullBasedArray[8].NullBasedArray[5].CantGet = true;
            // The test expects the setter to keep its own copy, so clearing the local cell
            // afterwards must leave LAGD.Grid's cell blocked.
            LAGD.Grid = grid;
            grid.NullBasedArray[8].NullBasedArray[5].CantGet = false;
            Assert.True(LAGD.Grid.NullBasedArray[8].NullBasedArray[5].CantGet);
            LAGD.Grid = new levelGridArr().Clone();
            Assert.False(LAGD.Grid.NullBasedArray[8].NullBasedArray[5].CantGet);
        }

        [Fact]
        public void CellRolesAreWhatUseAndCombatCheck()
        {
            var exit = new UseObject();
            exit.CreateNextLevel("Level_1");
            Assert.Equal("nextLevel", exit.objType);
            Assert.Equal("Level_1", exit.NextLevelName);
            var enemies = new UseObject();
            UseObject.ClearEnemyPointsList();
            enemies.CreateEnemyPoint(new[] { "Skeleton", "TreeEnemy" }, 13, 8);
            Assert.Equal("EnemyPoint", enemies.objType);
            new UseObject().CreateEnemyPoint(new[] { "Skeleton" }, 20, 14);
            // Built without running the PlayerWorld constructor, so only the position set below
            // has a value.
            var player = (PlayerWorld)FormatterServices.GetUninitializedObject(typeof(PlayerWorld));
            player.position.x = 11;
            player.position.y = 8;
            LAGD.Player = player;
            // With the player at 11, 8 and points at 13, 8 and 20, 14, the count expected is 2.
            Assert.Equal(2, UseObject.CalculateEnemyPoint());
            LAGD.Player = null;
        }

        [Fact]
        public void SpriteFramesAreNumberedFromOne()
        {
            // Paths are numbered from 1 up to the count under img/, and a count of zero gives
            // none, even though a left4 frame is shipped.
            Assert.Equal(new[] { "img/player/left1.png", "img/player/left2.png", "img/player/left3.png" }, LAEngine.LoadSprites("player/left", 3));
            Assert.Empty(LAEngine.LoadSprites("player/left", 0));
            Assert.True(File.Exists(Shipped("img/player/left4.png")));
        }
    }
}
