// Job 2: the main menu: each button reaches its screen, the back key asks to quit, "no" stays, "yes" quits and the
// progress is there at the next launch.
using System.Collections.Generic;
using Xunit;

public class MainMenuTests
{
    // How a player reaches the main menu. With the data's tutorials a new player goes from the first launch straight into
    // saga level 1, and the title screen leads to the saga map until the map's home-button hint has been shown (after
    // saga levels 1 and 2); the main menu then opens with its free chest and Saga hints. That road needs the level
    // results, saga map, level intro and free chest screens, which are not in the Player yet.
    const string Road = "the main menu is reached only after the saga onboarding (levels 1 and 2 won, the saga map's home button, "
        + "the free chest): those screens are not in the Player yet";

    static readonly string[] ToMainMenu = { };

    [Fact(Skip = Road)]
    public void EachButtonReachesItsScreenAndTheBackKeyQuitsWithTheProgressSaved()
    {
        TextsData txt = Screens.Texts();
        using (PlayerRun player = new PlayerRun())
        {
            List<string> commands = new List<string>(ToMainMenu)
            {
                "tap Tournaments", "wait 2",
                "tap Survey", "tap Close",
                "tap Sound",
                "key Escape", "tap " + txt.ABANDON_GAME_NO.str,
                "key Escape", "tap " + txt.ABANDON_GAME_YES.str
            };
            string output = player.Run(commands.ToArray());
            List<string> s = Screens.Of(output);
            int main = s.FindIndex(x => x.StartsWith("screen: MENU_SCREEN_MAIN\n"));
            Assert.True(main >= 0);
            Assert.Contains("tap: Saga, Classic, Tournaments (disabled), FreeChest, Survey, Sound (on), HELP, MAZES\n", s[main]);

            Assert.StartsWith("screen: MENU_POPUP_COMING_SOON (over MENU_SCREEN_MAIN)\n", s[main + 1]);
            Assert.Contains("text: " + txt.COMING_SOON_TOURNAMENTS.str + "\n", s[main + 1]);
            Assert.StartsWith("screen: MENU_SCREEN_MAIN\n", s[main + 2]);          // the floating text closes itself
            Assert.StartsWith("screen: MENU_SURVEY_POPUP (over MENU_SCREEN_MAIN)\n", s[main + 3]);
            Assert.Contains("text: " + txt.SURVEY_TITLE.str + "\n", s[main + 3]);
            Assert.StartsWith("screen: MENU_SCREEN_MAIN\n", s[main + 4]);          // X closes the survey
            Assert.Contains("Sound (off)", s[main + 5]);
            Assert.StartsWith("screen: MENU_POPUP_QUIT_CONFIRM (over MENU_SCREEN_MAIN)\n", s[main + 6]);
            Assert.Contains("text: " + txt.QUIT_GAME.str + "\n", s[main + 6]);
            Assert.StartsWith("screen: MENU_SCREEN_MAIN\n", s[main + 7]);          // no
            Assert.StartsWith("screen: MENU_POPUP_QUIT_CONFIRM", s[main + 8]);
            Assert.EndsWith("the game has closed\n", output.Replace("\r\n", "\n"));          // yes

            // the next launch: the title leads to the main menu, the sound is still off
            List<string> again = Screens.Of(player.Run("tap " + txt.TAP_SCREEN_TO_CONTINUE.str));
            Assert.StartsWith("screen: MENU_SCREEN_MAIN\n", again[1]);
            Assert.Contains("Sound (off)", again[1]);
        }
    }
}
