// Issue 7 job 2 (the wallet), issue 7 job 4 (help part), issue 6 job 4 (classic intro part): played from the main menu.
using System.Collections.Generic;
using Xunit;

public class WalletHelpClassicTests
{
    // A new player reaches the main menu through the saga onboarding: saga level 1 at the first launch, its results, the saga
    // map, level 2's intro (Play: one saga energy), level 2, its results, the map's home button, the main menu's free chest
    // and saga hints. Then the app is closed; the next launch's title leads to the main menu.
    const string Road = "the main menu is reached only after the saga onboarding (levels 1 and 2 won, their results, the saga map, "
        + "level 2's intro, the main menu's free chest): those screens are not in the Player yet";

    static readonly string[] Onboarding = { "quit" };

    // The screens shown from the relaunch's main menu (s[1]) on.
    static List<string> FromMainMenu(PlayerRun player, params string[] commands)
    {
        player.Run(Onboarding);
        List<string> all = new List<string> { "tap TitleScreen" };
        all.AddRange(commands);
        List<string> s = Screens.Of(player.Run(all.ToArray()));
        Assert.DoesNotContain("[Exception]", player.Errors);
        Assert.StartsWith("screen: MENU_SCREEN_MAIN\n", s[1]);
        return s;
    }

    // The wallet top bar (classic intro): energy with its recharge timer and a paid refill, then full; tournament energy
    // full; quarters bought with diamonds until the diamonds run out; the diamonds.
    [Fact(Skip = Road)]
    public void TheTopBarOpensEachWalletPopupRefillsAndRunsOutOfDiamonds()
    {
        TextsData txt = Screens.Texts();
        using (PlayerRun player = new PlayerRun())
        {
            List<string> commands = new List<string> { "tap Classic", "tap STAMINA_SAGA", "tap Refill", "wait 2", "tap STAMINA_TOURNAMENT", "wait 2" };
            for (int i = 0; i < 20; i++)
            {
                commands.AddRange(new[] { "tap QUARTERS", "tap Refill", "wait 2", "tap Close" });
            }
            commands.AddRange(new[] { "tap DIAMONDS", "show" });
            string output = string.Join("", FromMainMenu(player, commands.ToArray()));

            Assert.Contains("screen: MENU_POPUP_STAMINA (over MENU_SCREEN_CLASSIC_INTRO)\n", output);
            Assert.Matches("text: " + txt.TITLE_AVAILABLE_STAMINA_SAGA.str + "\ntext: 4/5\ntext: " + txt.TIME_TO_NEXT_STAMINA_UNIT.str + "\ntext: [0-2][0-9]:[0-5][0-9]\n", output);
            Assert.Contains("text: " + txt.TITLE_FULL_STAMINA_SAGA.str + "\n", output);
            Assert.Contains("text: " + txt.TITLE_FULL_STAMINA_TOURNAMENT.str + "\n", output);
            Assert.Contains("screen: MENU_POPUP_QUARTERS (over MENU_SCREEN_CLASSIC_INTRO)\n", output);
            Assert.Contains("screen: MENU_POPUP_OUT_OF_DIAMONDS (over MENU_SCREEN_CLASSIC_INTRO, MENU_POPUP_QUARTERS)\n", output);
            Assert.Contains("text: " + txt.OUT_OF_DIAMONDS_QUARTERS.str + "\n", output);
            Assert.Contains("screen: MENU_POPUP_DIAMONDS (over MENU_SCREEN_CLASSIC_INTRO)\n", output);
            Assert.Matches("text: " + txt.TITILE_AVAILABLE_DIAMONDS.str + "\ntext: [0-4]\ntap: Close\n", output);     // less than a pack's price
        }
    }

    // Help: the page with the version and player id, a maze variation's explanation, then the tutorial level from Help.
    [Fact(Skip = Road)]
    public void TheHelpShowsItsPagesAVariationAndPlaysTheTutorial()
    {
        TextsData txt = Screens.Texts();
        using (PlayerRun player = new PlayerRun())
        {
            List<string> s = FromMainMenu(player, "tap HELP", "tap ButtonHelpVariation", "tap " + txt.OK.str, "tap PlayTutorial");

            Assert.StartsWith("screen: MENU_SCREEN_HELP\n", s[2]);
            Assert.Contains("text: " + txt.HELP_SAGA_BASICS_CLEAR_MAZE.str + "\n", s[2]);
            Assert.Contains("text: " + txt.HELP_CLIENT_VERSION.str + " 1.0\ntext: PID: ", s[2]);
            Assert.Contains("tap: PlayTutorial, HAT_PIRATE, HAT_ZEUS, HAT_MAGICIAN, HAT_ALIEN, ButtonHelpVariation, ", s[2]);
            Assert.StartsWith("screen: MENU_POPUP_HELP_VARIATION (over MENU_SCREEN_HELP)\n", s[3]);
            Assert.Contains("text: " + txt.TUTORIAL_DESC_GAMEPLAY_VAR_TIMED_LEVEL.str + "\n", s[3]);
            Assert.StartsWith("screen: MENU_SCREEN_HELP\n", s[4]);
            Assert.StartsWith("screen: MENU_SCREEN_INGAME\n", s[5]);
            Assert.Contains("pellets left: ", s[5]);
        }
    }

    // Classic intro: the next tier chest and the checkpoints unlocked so far; the tiers list; Play spends a quarter and starts
    // stage 1; once the quarters are spent, Play offers a pack of quarters.
    [Fact(Skip = Road)]
    public void TheClassicIntroListsTheTiersAndPlayCostsAQuarter()
    {
        TextsData txt = Screens.Texts();
        using (PlayerRun player = new PlayerRun())
        {
            List<string> s = FromMainMenu(player, "tap Classic", "tap Right", "tap NextChest", "tap Close", "tap PLAY", "wait 1");

            Assert.StartsWith("screen: MENU_SCREEN_CLASSIC_INTRO\n", s[2]);
            Assert.Contains("text: " + txt.STAGE_NO.str.Replace("$X$", "1") + "\ntext: 1\ntext: x1\n", s[2]);
            Assert.Contains("text: " + txt.CLASSIC_INTRO_PLAY_HINT.str + "\n", s[2]);
            Assert.StartsWith("screen: MENU_POPUP_CLASSIC_CHESTS_INFO (over MENU_SCREEN_CLASSIC_INTRO)\n", s[3]);
            Assert.Contains("text: Complete stage 3\ntext: Complete stage 2\ntext: Complete stage 1\ntap: Close\n", s[3]);
            Assert.StartsWith("screen: MENU_SCREEN_CLASSIC_INTRO\n", s[4]);
            Assert.StartsWith("screen: MENU_SCREEN_INGAME\n", s[5]);
            Assert.Contains("text: " + txt.GAMEPLAY_STAGE.str.Replace("$X$", "1").Replace("$Y$", "4") + "\n", s[5]);
        }
    }
}
