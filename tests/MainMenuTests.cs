// Menus jobs 2 and 13, from the main menu (a new player's, played once: MazeBot.MainMenuProfile): each button reaches its
// screen, the back key asks to quit, "no" stays, "yes" quits and the progress is there at the next launch; the help.
using System.Collections.Generic;
using Xunit;

public class MainMenuTests
{
    [Fact]
    public void EachButtonReachesItsScreenAndTheBackKeyQuitsWithTheProgressSaved()
    {
        TextsData txt = Screens.Texts();
        // The test plays a copy of the saved profile, so what it changes does not reach other
        // tests.
        using (PlayerRun run = new PlayerRun(MazeBot.MainMenuProfile))
        {
            using (LivePlayer p = new LivePlayer(run))
            {
                string main = MazeBot.ToMainMenu(p);
                Assert.StartsWith("screen: MENU_SCREEN_MAIN\n", main);
                // The tap list shows a button's state next to its label, for example the sound
                // setting and a disabled button.
                foreach (string button in new[] { "Saga", "Classic", "Tournaments (disabled)", "Survey", "Sound (on)", "HELP", "MAZES" })
                {
                    Assert.Contains(button, Screens.Taps(main));
                }

                // The disabled button still answers, with the coming-soon popup.
                string soon = p.Do("tap Tournaments");
                Assert.StartsWith("screen: MENU_POPUP_COMING_SOON (over MENU_SCREEN_MAIN)\n", soon);
                Assert.Contains("text: " + txt.COMING_SOON_TOURNAMENTS.str + "\n", soon);
                Assert.StartsWith("screen: MENU_SCREEN_MAIN\n", p.Do("wait 2"));          // the floating text closes itself
                string survey = p.Do("tap Survey");
                Assert.StartsWith("screen: MENU_SURVEY_POPUP (over MENU_SCREEN_MAIN)\n", survey);
                Assert.Contains("text: " + txt.SURVEY_TITLE.str + "\n", survey);
                Assert.StartsWith("screen: MENU_SCREEN_MAIN\n", p.Do("tap Close"));      // X closes the survey
                p.Do("tap Survey");
                survey = p.Do("tap " + txt.SURVEY_BTN.str);                           // the survey's page opens, the reward waits
                Assert.StartsWith("screen: MENU_SURVEY_POPUP (over MENU_SCREEN_MAIN)\n", survey);
                Assert.Contains("text: " + txt.SURVEY_REWARD_TITLE.str + "\n", survey);
                // The page opening is printed to the output, not on a screen, so the whole output
                // is searched.
                Assert.Contains("\npage opened: https://www.surveymonkey.com/r/SURVEY_ID", p.Output.ToString());
                Assert.StartsWith("screen: MENU_SCREEN_MAIN\n", p.Do("tap " + txt.CLAIM.str));
                Assert.StartsWith("screen: MENU_SCREEN_SAGA\n", p.Do("tap Saga"));
                Assert.StartsWith("screen: MENU_SCREEN_MAIN\n", p.Do("tap BACK"));
                Assert.StartsWith("screen: MENU_SCREEN_CLASSIC_INTRO\n", p.Do("tap Classic"));
                Assert.StartsWith("screen: MENU_SCREEN_MAIN\n", p.Do("tap BACK"));
                // the mazes list (a debug screen) starts any maze of the list
                string mazes = p.Do("tap MAZES");
                Assert.StartsWith("screen: MENU_SCREEN_MAZES\n", mazes);
                Assert.Contains("text: Classic\ntext: Saga 1\n", mazes);
                string maze = p.Do("tap Saga 1");
                Assert.StartsWith("screen: MENU_SCREEN_INGAME\n", maze);
                Assert.Contains("\npellets left: ", maze);
                p.Do("tap Pause");
                p.Do("tap HOME");
                // A game started from the mazes list returns to that list when abandoned, not to
                // the main menu.
                Assert.StartsWith("screen: MENU_SCREEN_MAZES\n", p.Do("tap " + txt.ABANDON_GAME_YES.str));
                // a maze lost, its continue declined (X), or lost again with no continue left: back to the list
                Assert.StartsWith("screen: MENU_POPUP_CONTINUE (over MENU_SCREEN_INGAME)\n", Lose(p, "Saga 1", 0));
                Assert.StartsWith("screen: MENU_SCREEN_MAZES\n", p.Do("tap Close"));
                // After 3 continues are taken and the maze is lost again, no popup is offered and
                // the list comes back.
                Assert.StartsWith("screen: MENU_SCREEN_MAZES\n", Lose(p, "Saga 1", 3));
                Assert.StartsWith("screen: MENU_SCREEN_MAIN\n", p.Do("tap BACK"));
                // The sound is left off so the next launch can show that the setting was saved.
                Assert.Contains("Sound (off)", p.Do("tap Sound"));
                string quit = p.Do("key Escape");
                Assert.StartsWith("screen: MENU_POPUP_QUIT_CONFIRM (over MENU_SCREEN_MAIN)\n", quit);
                Assert.Contains("text: " + txt.QUIT_GAME.str + "\n", quit);
                Assert.StartsWith("screen: MENU_SCREEN_MAIN\n", p.Do("tap " + txt.ABANDON_GAME_NO.str));
                // After "no", the back key asks again.
                Assert.StartsWith("screen: MENU_POPUP_QUIT_CONFIRM", p.Do("key Escape"));
                p.Do("tap " + txt.ABANDON_GAME_YES.str);
                // "Yes" closes the game, and its last output line says so.
                Assert.EndsWith("the game has closed\n", p.Output.ToString());
                Assert.DoesNotContain("[Exception]", p.Errors.ToString());
            }

            // the next launch: the title leads to the main menu, the sound is still off
            List<string> again = Screens.Of(run.Run("tap " + txt.TAP_SCREEN_TO_CONTINUE.str));
            Assert.StartsWith("screen: MENU_SCREEN_MAIN\n", again[1]);
            Assert.Contains("Sound (off)", again[1]);
        }
    }

    // A maze of the mazes list started and left to the ghosts: each continue offered is taken until `continues` are; returns
    // the next continue popup, or where the game ends.
    static string Lose(LivePlayer p, string maze, int continues)
    {
        string s = p.Do("tap " + maze);
        // The loop stops after 600 steps, when the screen is no longer the game or a popup over
        // it, or at a continue popup once none are left to take.
        for (int i = 0; i < 600 && s.Contains("MENU_SCREEN_INGAME") && !(s.StartsWith("screen: MENU_POPUP_CONTINUE") && continues == 0); i++)
        {
            bool more = s.StartsWith("screen: MENU_POPUP_CONTINUE");
            // Tutorial popups are closed so the game goes on.
            s = p.Do(more ? "tap Continue" : s.StartsWith("screen: MENU_POPUP_TUTORIAL") ? "tap HintOk" : "wait 1");
            continues -= more ? 1 : 0;
        }
        return s;
    }

    // Help from the main menu: the page with its tutorial block, the version and player id; a maze variation's explanation;
    // a hat's info; the tutorial level played from Help; Help from that level's pause has no tutorial block.
    [Fact]
    public void TheHelpShowsItsPagesAVariationAHatAndPlaysTheTutorial()
    {
        TextsData txt = Screens.Texts();
        using (PlayerRun run = new PlayerRun(MazeBot.MainMenuProfile))
        using (LivePlayer p = new LivePlayer(run))
        {
            Assert.Contains("HELP", Screens.Taps(MazeBot.ToMainMenu(p)));
            string help = p.Do("tap HELP");
            Assert.StartsWith("screen: MENU_SCREEN_HELP\n", help);
            // The tutorial block comes right after the page's title.
            Assert.Contains("text: " + txt.HELP_MENU_TITLE.str + "\ntext: " + txt.HELP_GAMEPLAY_TUTORIAL.str + "\n", help);
            Assert.Contains("text: " + txt.HELP_SAGA_BASICS_CLEAR_MAZE.str + "\n", help);
            Assert.Contains("text: " + txt.HELP_CLASSIC_CHECK_POINT.str + "\ntext: " + txt.HELP_CLIENT_VERSION.str + " 1.0\ntext: PID: ", help);
            Assert.Contains("tap: PlayTutorial, HAT_PIRATE, HAT_ZEUS, HAT_MAGICIAN, HAT_ALIEN, MOVING_FRUIT, MOVING_BAD_FRUIT, ", help);

            // each variation's page, by the variation's name
            foreach ((string name, string desc) in new[] { ("TIMED_LEVEL", txt.TUTORIAL_DESC_GAMEPLAY_VAR_TIMED_LEVEL.str), ("PORTAL", txt.TUTORIAL_DESC_GAMEPLAY_VAR_PORTAL.str) })
            {
                string variation = p.Do("tap " + name);
                Assert.StartsWith("screen: MENU_POPUP_HELP_VARIATION (over MENU_SCREEN_HELP)\n", variation);
                Assert.Contains("text: " + desc + "\n", variation);
                Assert.StartsWith("screen: MENU_SCREEN_HELP\n", p.Do("tap " + txt.OK.str));
            }
            string hat = p.Do("tap PIRATE");
            Assert.StartsWith("screen: MENU_POPUP_HAT_INTRO (over MENU_SCREEN_HELP)\n", hat);
            Assert.Contains("text: " + txt.HAT_DESC_PIRATE.str + "\n", hat);
            Assert.StartsWith("screen: MENU_SCREEN_HELP\n", p.Do("tap " + txt.OK.str));

            string game = p.Do("tap PlayTutorial");
            Assert.StartsWith("screen: MENU_SCREEN_INGAME\n", game);
            // The stage text must show stage 1, with any number of stages.
            Assert.Matches("text: " + txt.GAMEPLAY_STAGE.str.Replace("$X$", "1").Replace("$Y$", "\\d+") + "\n", game);
            p.Do("wait 2");
            p.Do("tap Pause");
            help = p.Do("tap Help");
            Assert.StartsWith("screen: MENU_SCREEN_HELP\n", help);
            // Opened from a level's pause, Help has no tutorial block, and BACK returns to the
            // pause screen.
            Assert.DoesNotContain(txt.HELP_GAMEPLAY_TUTORIAL.str, help);
            Assert.StartsWith("screen: MENU_SCREEN_SAGA_MAZE_PAUSE\n", p.Do("tap BACK"));
            Assert.DoesNotContain("[Exception]", p.Errors.ToString());
        }
    }
}
