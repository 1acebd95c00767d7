/*
 * Wires menu buttons to engine actions. MainMenuController starts, continues or confirms a game
 * through the loader and LAEngine. ConfirmMenu runs the chosen callback, then removes its picture
 * and two buttons. NavigationButtons returns to the main menu. Each menu draws the next screen
 * before destroying its own buttons. The button holders, loader and delegates are assigned from
 * outside, since the parameterless constructors set nothing.
 */
namespace LAEngine
{
    public delegate void Callback();
    public delegate void ClickHandler();
    public delegate void ButtonDeleter();

    public class ConfirmButtons
    {
        public LAButton b_confirm;
        public LAButton b_cancel;
        public Callback confirm;
        public Callback cancel;
        public ConfirmButtons(LAButton _b_confirm, LAButton _b_cancel, Callback _confirm, Callback _cancel)
        {
            b_confirm = _b_confirm;
            b_cancel = _b_cancel;
            confirm = _confirm;
            cancel = _cancel;
        }
    }
    public class ConfirmMenu
    {
        /// <summary>
        /// Buttons and r_body must be assigned before OnCancel or OnConfirm runs, because both
        /// methods dereference them directly.
        /// </summary>
        public ConfirmButtons Buttons;
        public WPFObjects.PictureWPF r_body;
        public ConfirmMenu()
        {
        }
        public void OnCancel()
        {
            // The callback runs first, so the next screen (for example the main menu from
            // ShowMainMenu) is drawn before this dialog's picture and buttons are removed.
            Buttons.cancel.Invoke();
            r_body.Destroy();
            Buttons.b_confirm.Destroy();
            Buttons.b_cancel.Destroy();
        }
        public void OnConfirm()
        {
            Buttons.confirm.Invoke();
            r_body.Destroy();
            Buttons.b_confirm.Destroy();
            Buttons.b_cancel.Destroy();
        }
    }
    public class NavigationButtons
    {
        public LAButton b_prev;
        public LAButton b_back;
        public LAButton b_next;
        public NavigationButtons(LAButton _b_prev, LAButton _b_back, LAButton _b_next)
        {
            b_prev = _b_prev;
            b_back = _b_back;
            b_next = _b_next;
        }
        public void ReturnToMainMenu()
        {
            LAEngine.DrawMainMenu();
            b_prev.Destroy();
            b_back.Destroy();
            b_next.Destroy();
        }
    }
    public class MainMenuButtons
    {
        public LAButton b_continue;
        public LAButton b_startNew;
        public LAButton b_rules;
        public LAButton b_about;
        public LAButton b_exit;
        public MainMenuButtons(LAButton _b_continue, LAButton _b_startNew, LAButton _b_rules, LAButton _b_about, LAButton _b_exit)
        {
            b_continue = _b_continue;
            b_startNew = _b_startNew;
            b_rules = _b_rules;
            b_about = _b_about;
            b_exit = _b_exit;
        }
    }
    public class MainMenuController
    {
        public MainMenuButtons Buttons;
        public LALoader loader;
        public ButtonDeleter delButtons;
        public MainMenuController()
        {
        }
        public void StartNewGame()
        {
            // Writes the starting level under the "$.current_level" key and saves, then reads the
            // same key back, so ChangeLevel receives whatever the loader now holds.
            loader.SetValue<string>("$.current_level", "Level_0");
            loader.SaveFile();
            LAEngine.ChangeLevel(loader.GetValue<string>("$.current_level"));
        }
        public void ShowMainMenu()
        {
            LAEngine.DrawMainMenu();
        }
        public void DestroyButtons()
        {
            Buttons.b_continue.Destroy();
            Buttons.b_startNew.Destroy();
            Buttons.b_rules.Destroy();
            Buttons.b_about.Destroy();
            Buttons.b_exit.Destroy();
        }
        public void ConfirmNewGame()
        {
            // The confirm dialog gets StartNewGame as its confirm action and ShowMainMenu as its
            // cancel action; the main menu buttons are then removed through delButtons.
            LAEngine.DrawConfirmMenu("ВЫ УВЕРЕНЫ?", StartNewGame, ShowMainMenu);
            delButtons.Invoke();
        }
        public void ContinueGame()
        {
            // Resumes the level last saved under "$.current_level" without resetting it.
            LAEngine.ChangeLevel(loader.GetValue<string>("$.current_level"));
            delButtons.Invoke();
        }
        public void ShowRules()
        {
            LAEngine.DrawRulesMenu();
            delButtons.Invoke();
        }
    }
}
