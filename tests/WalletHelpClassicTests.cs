// Issue 7 job 2 (the wallet, on level 2's intro), issue 7 job 4 (help part) and issue 6 job 4 (classic intro part), from the
// main menu: played from a first launch along the saga road (tests/SagaRoad.cs).
using System.Text.RegularExpressions;
using Xunit;

public class WalletHelpClassicTests
{
    // A new player reaches the main menu along the saga road (SagaRoad): saga level 1 won at the first launch, the map,
    // level 2's intro and level 2 won, the map's home button, then the main menu's free chest and saga hints.
    static string ToMainMenu(LivePlayer p)
    {
        SagaRoad.ToMapAfterLevel1(p);
        p.Do("wait 3");
        p.Do("tap 2");
        p.Do("tap HintOk");
        p.Do("tap PIRATE");
        p.Do("tap PLAY");
        SagaRoad.PlayLevel(p, 0, 1);
        SagaRoad.Next(p);
        p.Do("wait 3");
        p.Do("tap BACK");
        string s = p.Do("tap FreeChest");
        for (int i = 0; i < 5 && !s.Contains("tap: Saga"); i++)
        {
            s = p.Do(s.Contains("tap: HintOk") ? "tap HintOk" : "tap Chest");
        }
        p.Do("tap Saga");
        p.Do("wait 3");
        s = p.Do("tap BACK");
        Assert.StartsWith("screen: MENU_SCREEN_MAIN\n", s);
        Assert.Contains("\ntap: Saga, Classic, Tournaments (disabled), ", s);
        return s;
    }

    // The wallet on level 2's intro (the saga road: level 1 won, the map): energy spent by Play shows its recharge timer and
    // is refilled for diamonds, then full; tournament energy full; out of energy, Play offers the first refill free; quarters
    // bought with diamonds until the diamonds run short (the out-of-diamonds popup); the diamonds left.
    [Fact]
    public void TheTopBarOpensEachWalletPopupRefillsAndRunsOutOfDiamonds()
    {
        TextsData txt = Screens.Texts();
        using (PlayerRun run = new PlayerRun())
        using (LivePlayer p = new LivePlayer(run.DataPath))
        {
            SagaRoad.ToMapAfterLevel1(p);
            p.Do("wait 3");
            p.Do("tap 2");
            p.Do("tap HintOk");
            p.Do("tap PIRATE");
            string intro = PlayAndLeave(p, txt);
            Assert.Matches("^screen: MENU_SCREEN_SAGA_MAZE_INTRO\ntext: 4\ntext: 5\ntext: \\d+\ntext: \\d+\n", intro);

            string s = p.Do("tap STAMINA_SAGA");
            Assert.StartsWith("screen: MENU_POPUP_STAMINA (over MENU_SCREEN_SAGA_MAZE_INTRO)\n", s);
            Assert.Matches("text: " + txt.TITLE_AVAILABLE_STAMINA_SAGA.str + "\ntext: 4/5\ntext: " + txt.TIME_TO_NEXT_STAMINA_UNIT.str
                + "\ntext: \\d\\d:\\d\\d\ntext: 10\ntext: " + txt.REFILL.str + "\ntap: Refill, Close\n", s);
            Assert.Contains("text: " + txt.TITLE_FULL_STAMINA_SAGA.str + "\n", p.Do("tap Refill"));
            Assert.Matches("^screen: MENU_SCREEN_SAGA_MAZE_INTRO\ntext: 5\n", p.Do("wait 2"));
            Assert.Contains("text: " + txt.TITLE_FULL_STAMINA_TOURNAMENT.str + "\n", p.Do("tap STAMINA_TOURNAMENT"));
            p.Do("wait 2");

            for (int i = 0; i < 5; i++)
            {
                p.Do("tap HAT_NONE");
                PlayAndLeave(p, txt);
            }
            p.Do("tap HAT_NONE");
            s = p.Do("tap PLAY");
            Assert.StartsWith("screen: MENU_POPUP_STAMINA (over MENU_SCREEN_SAGA_MAZE_INTRO)\n", s);
            Assert.Contains("text: " + txt.TITLE_OUT_OF_STAMINA_SAGA.str + "\ntext: " + txt.FREE_SAGA_STAMINA_CHARGE_HINT.str + "\n", s);
            Assert.Contains("\ntap: RefillFree, Close\n", s);
            Assert.Contains("text: " + txt.TITLE_FULL_STAMINA_SAGA.str + "\n", p.Do("tap RefillFree"));
            Assert.Matches("^screen: MENU_SCREEN_SAGA_MAZE_INTRO\ntext: 5\n", p.Do("wait 2"));

            s = "";
            for (int i = 0; i < 40 && !s.StartsWith("screen: MENU_POPUP_OUT_OF_DIAMONDS"); i++)
            {
                Assert.StartsWith("screen: MENU_POPUP_QUARTERS (over MENU_SCREEN_SAGA_MAZE_INTRO)\n", p.Do("tap QUARTERS"));
                s = p.Do("tap Refill");
            }
            Assert.StartsWith("screen: MENU_POPUP_OUT_OF_DIAMONDS (over MENU_SCREEN_SAGA_MAZE_INTRO, MENU_POPUP_QUARTERS)\n", s);
            Assert.Contains("text: " + txt.OUT_OF_DIAMONDS_QUARTERS.str + "\n", s);
            Assert.StartsWith("screen: MENU_POPUP_QUARTERS (over MENU_SCREEN_SAGA_MAZE_INTRO)\n", p.Do("wait 2"));
            Assert.StartsWith("screen: MENU_SCREEN_SAGA_MAZE_INTRO\n", p.Do("tap Close"));
            s = p.Do("tap DIAMONDS");
            Assert.StartsWith("screen: MENU_POPUP_DIAMONDS (over MENU_SCREEN_SAGA_MAZE_INTRO)\n", s);
            Assert.Matches("text: " + txt.TITILE_AVAILABLE_DIAMONDS.str + "\ntext: [0-4]\ntap: Close\n", s);     // less than a pack's price
            Assert.DoesNotContain("[Exception]", p.Errors.ToString());
        }
    }

    // Play on the intro, then pause, leave the level and tap level 2 on the map again: its intro.
    static string PlayAndLeave(LivePlayer p, TextsData txt)
    {
        Assert.StartsWith("screen: MENU_SCREEN_INGAME\n", p.Do("tap PLAY"));
        p.Do("wait 2");
        p.Do("tap Pause");
        p.Do("tap HOME");
        p.Do("tap " + txt.ABANDON_GAME_YES.str);
        return p.Do("tap 2");
    }

    // Help from the main menu: the page with its tutorial block, the version and player id; a maze variation's explanation;
    // a hat's info; the tutorial level played from Help; Help from that level's pause has no tutorial block.
    [Fact]
    public void TheHelpShowsItsPagesAVariationAHatAndPlaysTheTutorial()
    {
        TextsData txt = Screens.Texts();
        using (PlayerRun run = new PlayerRun())
        using (LivePlayer p = new LivePlayer(run.DataPath))
        {
            ToMainMenu(p);
            string help = p.Do("tap HELP");
            Assert.StartsWith("screen: MENU_SCREEN_HELP\n", help);
            Assert.Contains("text: " + txt.HELP_MENU_TITLE.str + "\ntext: " + txt.HELP_GAMEPLAY_TUTORIAL.str + "\n", help);
            Assert.Contains("text: " + txt.HELP_SAGA_BASICS_CLEAR_MAZE.str + "\n", help);
            Assert.Contains("text: " + txt.HELP_CLASSIC_CHECK_POINT.str + "\ntext: " + txt.HELP_CLIENT_VERSION.str + " 1.0\ntext: PID: ", help);
            Assert.Contains("tap: PlayTutorial, HAT_PIRATE, HAT_ZEUS, HAT_MAGICIAN, HAT_ALIEN, ButtonHelpVariation, ", help);

            string variation = p.Do("tap ButtonHelpVariation");
            Assert.StartsWith("screen: MENU_POPUP_HELP_VARIATION (over MENU_SCREEN_HELP)\n", variation);
            Assert.Contains("text: " + txt.TUTORIAL_DESC_GAMEPLAY_VAR_TIMED_LEVEL.str + "\n", variation);
            Assert.StartsWith("screen: MENU_SCREEN_HELP\n", p.Do("tap " + txt.OK.str));
            string hat = p.Do("tap PIRATE");
            Assert.StartsWith("screen: MENU_POPUP_HAT_INTRO (over MENU_SCREEN_HELP)\n", hat);
            Assert.Contains("text: " + txt.HAT_DESC_PIRATE.str + "\n", hat);
            Assert.StartsWith("screen: MENU_SCREEN_HELP\n", p.Do("tap " + txt.OK.str));

            string game = p.Do("tap PlayTutorial");
            Assert.StartsWith("screen: MENU_SCREEN_INGAME\n", game);
            Assert.Matches("text: " + txt.GAMEPLAY_STAGE.str.Replace("$X$", "1").Replace("$Y$", "\\d+") + "\n", game);
            p.Do("wait 2");
            p.Do("tap Pause");
            help = p.Do("tap Help");
            Assert.StartsWith("screen: MENU_SCREEN_HELP\n", help);
            Assert.DoesNotContain(txt.HELP_GAMEPLAY_TUTORIAL.str, help);
            Assert.StartsWith("screen: MENU_SCREEN_SAGA_MAZE_PAUSE\n", p.Do("tap BACK"));
            Assert.DoesNotContain("[Exception]", p.Errors.ToString());
        }
    }

    // Classic intro from the main menu: the next tier chest (stage 1) and the checkpoints unlocked so far (stage 1 only), the
    // play hint; the tiers list; Play spends a quarter and starts stage 1; once the quarters are spent, Play offers a pack of
    // quarters for diamonds, and the game starts with one of them.
    [Fact]
    public void TheClassicIntroListsTheTiersAndPlayCostsAQuarter()
    {
        TextsData txt = Screens.Texts();
        using (PlayerRun run = new PlayerRun())
        using (LivePlayer p = new LivePlayer(run.DataPath))
        {
            ToMainMenu(p);
            string intro = p.Do("tap Classic");
            Assert.StartsWith("screen: MENU_SCREEN_CLASSIC_INTRO\n", intro);
            Assert.Contains("text: " + txt.NEXT_CHEST.str + "\ntext: " + txt.STAGE_NO.str.Replace("$X$", "1") + "\ntext: 1\ntext: x1\n", intro);
            Assert.Contains("text: " + txt.CLASSIC_INTRO_PLAY_HINT.str + "\n", intro);
            Assert.Contains("tap: ClassicIntroMenu, STAMINA_SAGA, STAMINA_TOURNAMENT, QUARTERS, DIAMONDS, NextChest, Left, Right, BACK, PLAY\n", intro);
            Assert.Contains("text: " + txt.STAGE_NO.str.Replace("$X$", "1") + "\ntext: 1\n", p.Do("tap Right"));

            string tiers = p.Do("tap NextChest");
            Assert.StartsWith("screen: MENU_POPUP_CLASSIC_CHESTS_INFO (over MENU_SCREEN_CLASSIC_INTRO)\n", tiers);
            string complete = "text: " + txt.CLASSIC_CHEST_COMPLETE_INFO.str;
            Assert.Contains("text: " + txt.CLASSIC_CHESTS_INFO_POPUP_TITLE.str + "\n" + complete.Replace("$X$", "3") + "\n" + complete.Replace("$X$", "2") + "\n"
                + complete.Replace("$X$", "1") + "\ntap: Close\n", tiers);
            Assert.StartsWith("screen: MENU_SCREEN_CLASSIC_INTRO\n", p.Do("tap Close"));

            string quarters = Regex.Match(intro, "^screen: [^\n]*\ntext: \\d+\ntext: \\d+\ntext: (\\d+)\n").Groups[1].Value;
            string game = p.Do("tap PLAY");
            Assert.StartsWith("screen: MENU_SCREEN_INGAME\n", game);
            Assert.Matches("text: " + txt.GAMEPLAY_STAGE.str.Replace("$X$", "1").Replace("$Y$", "\\d+") + "\n", game);
            string s = Leave(p, txt);
            Assert.Matches("^screen: MENU_SCREEN_CLASSIC_INTRO\ntext: \\d+\ntext: \\d+\ntext: " + (int.Parse(quarters) - 1) + "\n", s);
            for (int i = 0; i < 30 && s.StartsWith("screen: MENU_SCREEN_CLASSIC_INTRO"); i++)
            {
                s = p.Do("tap PLAY");
                if (s.StartsWith("screen: MENU_SCREEN_INGAME"))
                {
                    s = Leave(p, txt);
                }
            }
            Assert.StartsWith("screen: MENU_POPUP_QUARTERS (over MENU_SCREEN_CLASSIC_INTRO)\n", s);
            Assert.Contains("text: " + txt.TITLE_OUT_OF_QUARTERS.str + "\ntext: " + txt.OUT_OF_QUARTERS_GET_PACK.str.Replace("$X$", "3") + "\n", s);
            Assert.Contains("tap: Refill, Close\n", s);
            Assert.Matches("^screen: MENU_SCREEN_CLASSIC_INTRO\ntext: \\d+\ntext: \\d+\ntext: 3\n", p.Do("tap Refill"));
            Assert.StartsWith("screen: MENU_SCREEN_INGAME\n", p.Do("tap PLAY"));
            Assert.DoesNotContain("[Exception]", p.Errors.ToString());
        }
    }

    // Pause the classic game, leave it (the main menu) and open the classic intro again.
    static string Leave(LivePlayer p, TextsData txt)
    {
        p.Do("wait 1");
        p.Do("tap Pause");
        p.Do("tap HOME");
        p.Do("tap " + txt.ABANDON_GAME_YES.str);
        return p.Do("tap Classic");
    }
}
