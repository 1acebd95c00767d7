/*
 * Static game flow built on the WPF drawing layer. StartGame configures the window, creates the
 * shared transition picture and draws the main menu, whose buttons lead on to the other screens.
 * LoadLevel reads the .ldtk JSON file, finds a level by identifier, writes its walls, spawn point,
 * messages, exits, enemy points and label into the shared LAGD grid, and then puts the level
 * backdrop behind them. ChangeLevel runs CloseLevel first, so the old picture, label, enemy points
 * and grid are gone before the new level fills a fresh grid. CombatField, Escape and
 * DefeatAllEnemies set and clear the player block and tear down the combat picture and the enemies
 * in BattleProcessor.EnemyList.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WPFObjects;
using GraphWPF;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;


namespace LAEngine
{
  [EngineMarker]
  public partial class LAEngine
  {
    /// <summary>
    /// Blocks player movement, draws the combat backdrop and starts the battle on the player's
    /// current cell; Escape clears the block again and removes the battle.
    /// </summary>
    public static void CombatField()
    {
      LAGD.Player.isBlocked = true;
      LAGD.CombatPic = new PictureWPF(0, 0, "data\\levels\\LALevels\\png\\CombatField.png");
      // The battle starts on whatever object sits in the player's current cell; the grid is
      // indexed by row Y first, then by column X.
      LAGD.Grid[LAGD.Player.GetY].NullBasedArray[LAGD.Player.GetX].GridObject.StartBattle();
      // Both buttons share the same position and images; only the first wires a handler that ends
      // the battle and removes both.
      var b_play = new LAButton(576, 480, "play.png", "playpress.png");
      b_play.OnClick += DefeatAllEnemies;
      var b_back = new LAButton(576, 480, "play.png", "playpress.png");
      b_back.OnClick += IgnoreClick;
      // The two Destroy handlers are added after DefeatAllEnemies, so both buttons are removed
      // only after the battle has ended.
      b_play.OnClick += b_play.Destroy;
      b_play.OnClick += b_back.Destroy;
    }

    public static bool PtInside(double x, double y, ObjectWPF obj)
    {
      // The comparisons are strict, so a point exactly on an edge counts as outside: for a box
      // spanning x 10..50 and y 20..60, the point (10,30) gives false and (11,30) gives true.
      return (x > obj.LeftTop.X) && (x < obj.RightTop.X) && (y > obj.LeftTop.Y) && (y < obj.RightBottom.Y);
    }
    
    /// <summary>
    /// The new picture is created at the old one's LeftTop before the old one is destroyed, and the
    /// ref parameter makes the caller's variable point at the new picture.
    /// </summary>
    public static void ChangePicture(ref PictureWPF from, string fname)
    {
      var old = from;
      from = new PictureWPF(old.LeftTop, fname);
      old.Destroy();
    }
  
    /// <summary>
    /// Each RGB channel is multiplied by mult, rounded and clamped to 0..255, and alpha is forced
    /// to 255. For example, R=200 with mult 1.5 gives 300, which is clamped to 255, and any
    /// negative mult gives 0.
    /// </summary>
    public static void Tint(ref ObjectWPF obj, double mult) 
    {
      var col = obj.Color;
      int R = PABCSystem.PABCSystem.Round(col.R * mult);
      if (R > 255) R = 255; else if (R < 0) R = 0;
      int G = PABCSystem.PABCSystem.Round(col.G * mult);
      if (G > 255) G = 255; else if (G < 0) G = 0;
      int B = PABCSystem.PABCSystem.Round(col.B * mult);
      if (B > 255) B = 255; else if (B < 0) B = 0;
      obj.Color = WPFObjects.WPFObjects.ARGB(255, (byte)R, (byte)G, (byte)B);
    }
      
    /// <summary>
    /// Returns a one-element array holding img/&lt;name&gt;.png, the same shape that LoadSprites
    /// returns.
    /// </summary>
    public static string[] LoadSprite(string sname)
    {
      return new[] { $"img/{sname}.png" };
    }
      
    /// <summary>
    /// Frames are numbered from 1, so LoadSprites("walk", 3) gives img/walk1.png, img/walk2.png and
    /// img/walk3.png; a count of 0 gives an empty array.
    /// </summary>
    public static string[] LoadSprites(string sname, int count)
    {
      string[] fullarr = new string[count];
      for (int i = 0; i < count; i++) fullarr[i] = $"img/{sname}{i + 1}.png";
      return fullarr;
    }
      
    public static void LoadLevel(string lname)
    {
      var loader = new LALoader("data/levels/LALevels.ldtk");
      int i;
      // last is the final level's index; if no identifier matches, the loop ends with i == last,
      // so that level loads, picture included.
      int last = loader.GetValue<JToken>("$.levels").Count() - 1;
      for (i = 0; i < last; i++)
        if (loader.GetValue<string>($"$.levels[{i}].identifier") == lname) break;
      // lname is taken again from the chosen index, so the backdrop path below always names a
      // level that exists in the file.
      lname = loader.GetValue<string>($"$.levels[{i}].identifier");
      // Entities are read only from the first layer instance.
      var entities = loader.GetValue<JToken>($"$.levels[{i}].layerInstances[0].entityInstances");
      // countOfObj is the last index, so the loop bound is inclusive; an empty entity list gives
      // -1 and the loop does not run.
      int countOfObj = entities.Count() - 1;
      for (int numGO = 0; numGO <= countOfObj; numGO++)
      {
        // __grid holds the cell coordinates as [column, row].
        int X = (int)entities[numGO]["__grid"][0];
        int Y = (int)entities[numGO]["__grid"][1];
        // cell is a copy of the value-type record, so the changes made below reach the grid only
        // through the write-back after the branches.
        var cell = LAGD.Grid[Y].NullBasedArray[X];
        
        if (entities[numGO]["__identifier"].ToString() == "Wall") cell.CantGet = true;
        else if (entities[numGO]["__identifier"].ToString() == "SpawnPoint")
        {
          // The player is created at the first spawn point ever met; after that, spawn points only
          // move the existing player.
          if (LAGD.Player == null) LAGD.Player = new PlayerWorld(X, Y);
          else LAGD.Player.SetPos(X, Y);
        }
        else if (entities[numGO]["__identifier"].ToString() == "MessageObject")
        {
          var fields = entities[numGO]["fieldInstances"];
          // Only the string "False" in the second field blocks the cell, and the object stays
          // usable either way; the first field is read as the message list.
          if (fields[1]["__value"].ToString() == "False")
            cell.CantGet = true;
          cell.CanUse = true;
          cell.GridObject = new UseObject();
          cell.GridObject.CreateMessage(fields[0]["__value"].ToObject<string[]>());
        }
        else if (entities[numGO]["__identifier"].ToString() == "NextLevel")
        {
          cell.CanUse = true;
          cell.GridObject = new UseObject();
          // The first field's value is the name of the target level.
          cell.GridObject.CreateNextLevel(entities[numGO]["fieldInstances"][0]["__value"].ToString());
        }
        else if (entities[numGO]["__identifier"].ToString() == "EnemyPoint")
        {
          // Enemy points are not marked CanUse; the first field's string array is passed along
          // with the cell coordinates.
          cell.GridObject = new UseObject();
          cell.GridObject.CreateEnemyPoint(entities[numGO]["fieldInstances"][0]["__value"].ToObject<string[]>(), X, Y);
        }
        else if (entities[numGO]["__identifier"].ToString() == "TransitionMessage")
        {
          string txt = entities[numGO]["fieldInstances"][0]["__value"].ToString();
          // The label is kept in LAGD so CloseLevel can remove it when the level changes.
          RectangleWPF label = new RectangleWPF(100, 100, 400, 100, Colors.Wheat);
          label.Text = txt;
          label.FontName = "Promocyja";
          label.TextAlignment = Alignment.Center;
          LAGD.LevelLabel = label;
        }
        // This write-back stores the modified copy; without it the record changes above would be
        // lost.
        LAGD.Grid[Y].NullBasedArray[X] = cell;
      }
      LAGD.LevelPic = new PictureWPF(0, 0, $"data/levels/LALevels/png/{lname}.png");
      // ToBack places the backdrop behind the label and any other objects created earlier in this
      // call.
      LAGD.LevelPic.ToBack();
    }
    
    /// <summary>
    /// Shows the transition, then only when a level is loaded destroys its picture and label, clears
    /// enemy points and resets the grid to an empty copy.
    /// </summary>
    public static void CloseLevel()
    {
      LAGD.TransPic.Show();
      if (LAGD.LevelPic != null)
      {
        LAGD.LevelPic.Destroy();
        if (LAGD.LevelLabel != null) LAGD.LevelLabel.Destroy();
        PABCSystem.PABCSystem.Writeln('1');
        UseObject.ClearEnemyPointsList();
        PABCSystem.PABCSystem.Writeln('1');
        // The fresh grid keeps walls, usable cells and objects from the old level out of the next
        // LoadLevel.
        LAGD.Grid = new levelGridArr();
      }
    }

    public static void ChangeLevel(string lname)
    {
      // The order matters: CloseLevel resets the grid before LoadLevel writes into it, and loading
      // first would have the reset wipe out the new level.
      CloseLevel();
      LoadLevel(lname);
    }

    public static void Escape() 
    {
      LAGD.Player.isBlocked = false;
      LAGD.CombatPic.Destroy();
      foreach (var e in BattleProcessor.EnemyList)
        e.Destroy();
    }
    
    public static void DefeatAllEnemies()
    {
      // Death runs on every enemy first, and then Escape destroys them, removes the combat picture
      // and lifts the block.
      foreach (var e in BattleProcessor.EnemyList)
        e.Death();
      Escape();
    }
    
    /// <summary>
    /// An empty handler, so the second combat button does nothing when clicked.
    /// </summary>
    public static void IgnoreClick() 
    {
    }

    public static void DrawMainMenu()
    {
      var menu = new MainMenuController();
      menu.Buttons = new MainMenuButtons(null, null, null, null, null);
      menu.loader = new LALoader("data/userdata.json");
      // All buttons sit on one row at y 694; the wide ones are 313 px apart (32, 345) and the
      // short ones 208 px apart (656, 864, 1072).
      menu.Buttons.b_continue = new LAButton(32, 694, "rect_menu_wide.png", "rect_menu_wide_click.png");
      menu.Buttons.b_continue.Text = "ПРОДОЛЖИТЬ";
      menu.Buttons.b_startNew = new LAButton(345, 694, "rect_menu_wide.png", "rect_menu_wide_click.png");
      menu.Buttons.b_startNew.Text = "НОВАЯ ИГРА";
      menu.Buttons.b_rules = new LAButton(656, 694, "rect_menu_short.png", "rect_menu_short_click.png");
      menu.Buttons.b_rules.Text = "ПРАВИЛА";
      menu.Buttons.b_about = new LAButton(864, 694, "rect_menu_short.png", "rect_menu_short_click.png");
      menu.Buttons.b_about.Text = "О ПРОЕКТЕ";
      menu.Buttons.b_exit = new LAButton(1072, 694, "rect_menu_short.png", "rect_menu_short_click.png");
      menu.Buttons.b_exit.Text = "ВЫХОД";

      menu.delButtons = menu.DestroyButtons;
      // Handlers here are set with =, which replaces any earlier handler, unlike the += chain in
      // CombatField.
      menu.Buttons.b_continue.OnClick = menu.ContinueGame;
      menu.Buttons.b_startNew.OnClick = menu.ConfirmNewGame;
      menu.Buttons.b_rules.OnClick = menu.ShowRules;
      // About is wired to an empty handler, so clicking it does nothing.
      menu.Buttons.b_about.OnClick = OnAboutClick;
      menu.Buttons.b_exit.OnClick = ExitGame;
    }
    
    public static void DrawConfirmMenu(string text, Callback confirm, Callback cancel)
    {
      var menu = new ConfirmMenu();
      // The caller's confirm and cancel callbacks are stored in ConfirmButtons, while the two
      // buttons call the menu's OnConfirm and OnCancel.
      menu.Buttons = new ConfirmButtons(null, null, confirm, cancel);
      menu.r_body = new PictureWPF(384, 280, "img\\ui\\rect_confirm.png");
      menu.r_body.Text = text;
      menu.r_body.FontName = "GranaPadano";
      menu.r_body.FontColor = WPFObjects.WPFObjects.ARGB(255, 255, 214, 0);
      menu.r_body.FontSize = 32;
      menu.r_body.TextAlignment = Alignment.Center;
      // The OK and cancel buttons sit side by side at y 424, 272 px apart.
      menu.Buttons.b_confirm = new LAButton(384, 424, "rect_menu_rules_wide.png", "rect_menu_rules_wide_click.png");
      menu.Buttons.b_confirm.Text = "ОК";
      menu.Buttons.b_cancel = new LAButton(656, 424, "rect_menu_rules_wide.png", "rect_menu_rules_wide_click.png");
      menu.Buttons.b_cancel.Text = "ОТМЕНА";

      menu.Buttons.b_confirm.OnClick = menu.OnConfirm;
      menu.Buttons.b_cancel.OnClick = menu.OnCancel;
    }

    public static void DrawRulesMenu()
    {
      var buttons = new NavigationButtons(null, null, null);
      buttons.b_prev = new LAButton(309, 598, "rect_menu_rules_wide.png", "rect_menu_rules_wide_click.png");
      buttons.b_prev.Text = "ПРЕДЫДУЩИЙ";
      buttons.b_back = new LAButton(581, 598, "rect_menu_rules_short.png", "rect_menu_rules_short_click.png");
      buttons.b_back.Text = "В МЕНЮ";
      buttons.b_next = new LAButton(731, 598, "rect_menu_rules_wide.png", "rect_menu_rules_wide_click.png");
      buttons.b_next.Text = "СЛЕДУЮЩИЙ";
      // Back is the only one of the three buttons that gets a handler here.
      buttons.b_back.OnClick = buttons.ReturnToMainMenu;
    }
    
    public static void OnAboutClick()
    {
    }
    
    public static void ExitGame()
    {
      PABCSystem.PABCSystem.Writeln("Игра закрыта!");
      // Halt ends the program right after the closing message is printed.
      PABCSystem.PABCSystem.Halt();
    }

    public static void StartGame()
    {
      WPFObjects.WPFObjects.Window.Caption = "Little Adventure";
      WPFObjects.WPFObjects.Window.IsFixedSize = true;
      WPFObjects.WPFObjects.Window.SetSize(1296, 768);
      WPFObjects.WPFObjects.Window.CenterOnScreen();
      // The transition picture is created once and reused on later StartGame calls; CloseLevel
      // calls Show on it without checking for null.
      if (LAGD.TransPic == null) LAGD.TransPic = new TransitionPic();
      DrawMainMenu();
    }
  }

  /// <summary>
  /// An empty marker attribute that is applied to LAEngine.
  /// </summary>
  public class EngineMarkerAttribute : Attribute
  {
  }
}
