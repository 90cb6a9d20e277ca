// Menus jobs 3 (the saga map), 4 (a level's intro and Play), 11 (the intro's hats) and 10 (the wallet, on level 2's intro):
// played from a first launch along the saga road (MazeBot: level 1 played and won, its results, the map).
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

public class SagaTests
{
    /// <summary>
    /// Takes the first "text:" line right after the screen line, which on the saga intro is the
    /// saga energy ("screen: …\ntext: 4\n" gives "4"). It returns "" when the screen does not open
    /// that way.
    /// </summary>
    static string Stamina(string screen) => Regex.Match(screen, @"^screen: [^\n]*\ntext: (\d+)\n").Groups[1].Value;

    // Job 3: level 1 won, the map plays its animations: level 1's goal won and completed, the road to level 2 and level 2
    // unlocked; the levels after are locked, world 2 behind its gate (1 of 3 pizzas), the epic chest at 1/3; level 2's hint.
    // Tapping level 2 opens its intro. After level 2, the home button's hint leads to the main menu, whose Saga button brings
    // the map back with no hint: the epic chest's popup (locked: collect the pizzas), the gate's (1 more pizza). Level 3 won
    // opens the gate and the epic chest (its hint); the chest opens its gifts, then says it was claimed; home.
    [Fact]
    public void TheMapShowsTheLevelsAndOpensALevelTheEpicChestAndTheGate()
    {
        TextsData txt = Screens.Texts();
        using (PlayerRun run = new PlayerRun())
        using (LivePlayer p = new LivePlayer(run))
        {
            // The map comes back before its animations have played, so level 1 still shows as
            // current and level 2 as locked.
            string map = MazeBot.ToMapAfterLevel1(p);
            Assert.StartsWith("screen: MENU_SCREEN_SAGA\n", map);
            Assert.Contains("text: 1\ntext: [current]\n", map);
            Assert.Contains("text: [locked]\ntext: 2\n", map);
            // Polling in 0.2 s steps, up to 4 s in all, catches the frame between the two
            // animations. Level 1 must show completed while level 2 is still locked, or the order
            // was wrong.
            bool completedBeforeUnlock = false;
            for (int i = 0; i < 20 && !map.Contains("\ntap: Level\n"); i++)
            {
                map = p.Do("wait 0.2");
                completedBeforeUnlock |= map.Contains("text: 1\ntext: [completed]\ntext: [goal done]\ntext: [road]\ntext: [locked]\ntext: 2\n");
            }
            Assert.True(completedBeforeUnlock);
            Assert.Contains("text: 1\ntext: [completed]\ntext: [goal done]\ntext: [road]\ntext: 2\ntext: [current]\ntext: [goal]\n", map);
            // The count is exact: one locked marker more or less fails.
            Assert.Equal(4, Regex.Matches(map, @"\ntext: \[locked\]\n").Count);
            Assert.Contains("text: [epic chest]\ntext: 1/3\ntext: [gate closed]\ntext: 1/3\n", map);
            Assert.Contains("text: " + txt.TUTORIAL_SAGA_MAP_LEVEL_2_OPEN_HINT.str + "\ntap: Level\n", map);

            string intro = p.Do("tap 2");
            Assert.StartsWith("screen: MENU_SCREEN_SAGA_MAZE_INTRO\n", intro);
            Assert.Contains("text: " + txt.MAZE_TITLE.str.Replace("$X$", "2") + "\n", intro);
            // The intro's tutorial only lets these taps through, in this order: the goal hint, the
            // pirate hat, then Play.
            p.Do("tap HintOk");
            p.Do("tap PIRATE");
            p.Do("tap PLAY");
            MazeBot.Play(p, MazeBot.SagaGame(2));
            MazeBot.Next(p);
            // The map's animations after level 2's results need these 3 seconds before the
            // counters read 2/3.
            map = p.Do("wait 3");
            Assert.Contains("text: 2\ntext: [completed]\ntext: [goal done]\n", map);
            Assert.Contains("text: [epic chest]\ntext: 2/3\ntext: [gate closed]\ntext: 2/3\n", map);
            Assert.Contains("text: " + txt.TUTORIAL_SAGA_MAP_HOME_BUTTON_HINT.str + "\ntap: BACK\n", map);
            string main = p.Do("tap BACK");
            Assert.StartsWith("screen: MENU_SCREEN_MAIN\n", main);
            MazeBot.OpenFreeChest(p);
            map = p.Do("tap Saga");
            // The full list of buttons shows no hint is up; with a hint the tap line offers only
            // the hinted button, as on the map above.
            Assert.Contains("\ntap: Level, Level, Level, EpicChest1, Gate, EpicChest2, BACK\n", map);

            string chest = p.Do("tap EpicChest1");
            Assert.StartsWith("screen: MENU_POPUP_EPIC_CHEST_INFO (over MENU_SCREEN_SAGA)\n", chest);
            Assert.Contains("text: " + txt.EPIC_CHEST_COLLECT_ALL.str.Replace("$ITEM$", txt.WORLD_0_ITEMS_NAME.str) + "\n", chest);
            Assert.StartsWith("screen: MENU_SCREEN_SAGA\n", p.Do("tap HintOk"));
            string gate = p.Do("tap Gate");
            Assert.StartsWith("screen: MENU_POPUP_TUTORIAL_SAGA_GATE (over MENU_SCREEN_SAGA)\n", gate);
            Assert.Contains("text: " + txt.SAGA_GATE_CLICK_ON_LOCKED_GATE_HINT.str.Replace("$X$", "1").Replace("$ITEMS$", txt.WORLD_0_ITEMS_NAME.str) + "\n", gate);
            Assert.StartsWith("screen: MENU_SCREEN_SAGA\n", p.Do("tap HintOk"));
            // Closing the gate popup is logged under the hint's key.
            Assert.Matches(@"\ndismiss_hint\(.*SAGA_GATE_CLICK_ON_LOCKED_GATE_HINT", File.ReadAllText(Path.Combine(run.DataPath, "analytics.log")));

            // level 3 (the last level open) won: its pizza opens the gate and the epic chest, which then opens, and is claimed
            Assert.StartsWith("screen: MENU_SCREEN_SAGA_MAZE_INTRO\n", p.Do("tap Level"));
            p.Do("tap PLAY");
            MazeBot.Play(p, MazeBot.SagaGame(3));
            MazeBot.Next(p);
            // The pizza, gate and chest animations need these 4 seconds.
            map = p.Do("wait 4");
            Assert.Contains("text: [epic chest ready]\ntext: [gate open]\n", map);
            Assert.Contains("text: " + txt.EPIC_CHEST_COMPLETED.str + "\ntap: EpicChest1\n", map);
            chest = p.Do("tap EpicChest1");
            Assert.Contains("\ntap: Chest\n", chest);
            // Each tap on the chest plays one step of the opening. The popup closes by itself
            // after the last one, so the loop stops at the map; 10 taps bound it.
            for (int i = 0; i < 10 && chest.StartsWith("screen: MENU_POPUP_EPIC_CHEST_INFO"); i++)
            {
                chest = p.Do("tap Chest");
            }
            Assert.StartsWith("screen: MENU_SCREEN_SAGA\n", chest);
            Assert.Contains("text: [epic chest opened]\n", chest);
            Assert.Contains("text: " + txt.EPIC_CHEST_ALREADY_CLAIMED.str + "\n", p.Do("tap EpicChest1"));
            // The already-claimed popup closes on its own, without a tap.
            Assert.StartsWith("screen: MENU_SCREEN_SAGA\n", p.Do("wait 3"));
            Assert.StartsWith("screen: MENU_SCREEN_MAIN\n", p.Do("tap BACK"));
            // Errors are checked only once, at the end, so an exception anywhere along the road
            // fails the test.
            Assert.DoesNotContain("[Exception]", p.Errors.ToString());
        }
    }

    // Job 4: level 2's intro shows its goal and the wallet (5 saga energy); after its tutorial (goal, pirate hat, Play) Play
    // starts the level: PLAYER ONE, then READY. Back on the map (pause, leave), the intro shows one energy less.
    [Fact]
    public void TheIntroShowsTheGoalAndPlaySpendsOneEnergyAndStartsTheLevel()
    {
        TextsData txt = Screens.Texts();
        using (PlayerRun run = new PlayerRun())
        using (LivePlayer p = new LivePlayer(run))
        {
            MazeBot.ToMapAfterLevel1(p);
            // Without this wait level 2 is still locked and the tap would not open its intro.
            p.Do("wait 3");
            string intro = p.Do("tap 2");
            Assert.StartsWith("screen: MENU_SCREEN_SAGA_MAZE_INTRO\n", intro);
            Assert.Contains("text: " + txt.MAZE_TITLE.str.Replace("$X$", "2") + "\ntext: " + txt.GOAL_GET_X_SCORE.str.Replace("$X$", "450") + "\ntext: 0 / 450\n", intro);
            // A full saga energy bar is 5, as the wallet popup's 4/5 shows below.
            Assert.Equal("5", Stamina(intro));
            Assert.Contains("text: " + txt.TUTORIAL_SAGA_INTRO_LEVEL2_GOAL.str + "\n", intro);
            Assert.Contains("text: " + txt.TUTORIAL_SAGA_INTRO_LEVEL2_SELECT_HAT.str + "\n", p.Do("tap HintOk"));
            Assert.Contains("\ntap: HAT_PIRATE, PLAY\n", p.Do("tap PIRATE"));

            string game = p.Do("tap PLAY");
            Assert.StartsWith("screen: MENU_SCREEN_INGAME\n", game);
            Assert.Contains("\nmaze text: PLAYER ONE\n", game);
            // READY follows PLAYER ONE within about 2 seconds.
            for (int i = 0; i < 10 && !game.Contains("\nmaze text: READY!\n"); i++)
            {
                game = p.Do("wait 0.2");
            }
            Assert.Contains("\nmaze text: READY!\n", game);

            // The level is already running: only pause and leave. The call returns "", so level 2
            // is tapped here.
            PlayAndLeave(p, txt, false);
            intro = p.Do("tap 2");
            Assert.StartsWith("screen: MENU_SCREEN_SAGA_MAZE_INTRO\n", intro);
            // Leaving the level does not give back the energy Play spent.
            Assert.Equal("4", Stamina(intro));
        }
    }

    // Job 11: the hats of level 2's intro: a locked hat tells the level that unlocks it; the pirate hat is selected (Play
    // lights up), pressed again it shows its info; out of charges it offers a free recharge the first time, then one for
    // 5 diamonds; with less than 5 diamonds the recharge leads to the out-of-diamonds popup.
    [Fact]
    public void TheIntroHatsLockedSelectedInfoAndRecharge()
    {
        TextsData txt = Screens.Texts();
        using (PlayerRun run = new PlayerRun())
        using (LivePlayer p = new LivePlayer(run))
        {
            MazeBot.ToMapAfterLevel1(p);
            p.Do("wait 3");
            p.Do("tap 2");
            p.Do("tap HintOk");
            p.Do("tap PIRATE");
            // This first play finishes the intro's tutorial, so the hat buttons below answer
            // freely.
            PlayAndLeave(p, txt);

            string locked = p.Do("tap ZEUS");
            Assert.StartsWith("screen: MENU_POPUP_HAT_INTRO (over MENU_SCREEN_SAGA_MAZE_INTRO)\n", locked);
            Assert.Contains("text: " + txt.HAT_UNLOCKS_AT_LEVEL.str.Replace("$X$", "3") + "\n", locked);
            // The hat popup closes on its own after 2 seconds.
            string intro = p.Do("wait 2");
            Assert.StartsWith("screen: MENU_SCREEN_SAGA_MAZE_INTRO\n", intro);
            Assert.Contains("text: ZEUS\ntext: [locked]\n", intro);
            // While the locked hat is chosen, Play stays disabled.
            Assert.Contains("PLAY (disabled)\n", intro);
            intro = p.Do("tap PIRATE");
            Assert.Matches("text: PIRATE\ntext: x\\d+\ntext: \\[selected\\]\n", intro);
            Assert.Contains(", BACK, PLAY\n", intro);
            // A tap on the hat already selected opens its info instead of deselecting it.
            string info = p.Do("tap PIRATE");
            Assert.StartsWith("screen: MENU_POPUP_HAT_INTRO (over MENU_SCREEN_SAGA_MAZE_INTRO)\n", info);
            Assert.Contains("text: " + txt.HAT_INFO_TITLE.str.Replace("$HAT$", txt.HAT_PIRATE.str).ToUpper() + "\n", info);
            Assert.Contains("text: " + txt.HAT_DESC_PIRATE.str + "\n", info);
            intro = p.Do("tap OK");
            Assert.StartsWith("screen: MENU_SCREEN_SAGA_MAZE_INTRO\n", intro);

            // each level played with the pirate hat takes one of its charges
            for (int i = 0; i < 10 && !intro.Contains("text: PIRATE\ntext: x0\n"); i++)
            {
                // PIRATE is tapped again only when the intro does not show it selected, since a
                // tap on the selected hat would open its info popup. The 10 plays bound the loop;
                // PlayAndLeave refills the energy when it runs out.
                if (!Regex.IsMatch(intro, @"text: PIRATE\ntext: x\d+\ntext: \[selected\]\n"))
                {
                    p.Do("tap PIRATE");
                }
                intro = PlayAndLeave(p, txt);
            }
            string free = p.Do("tap PIRATE");
            string title = "text: " + txt.OUT_OF_MAGIC_DUST.str.Replace("$HAT$", txt.HAT_PIRATE.str).ToUpper() + "\n";
            Assert.Contains(title, free);
            Assert.Contains("text: " + txt.RECHARGE_FREE_HINT.str + "\ntext: " + txt.RECHARGE_FREE.str + "\n", free);
            // The recharge gives one charge and selects the hat again.
            Assert.Contains("text: PIRATE\ntext: x1\ntext: [selected]\n", p.Do("tap Recharge"));

            PlayAndLeave(p, txt);
            string paid = p.Do("tap PIRATE");
            Assert.Contains(title, paid);
            // The free recharge is spent, so this one costs 5 diamonds.
            Assert.Contains("text: " + txt.FIND_FUEL.str + "\ntext: " + txt.RECHARGE.str + "\ntext: 5\n", paid);
            Assert.Contains("text: PIRATE\ntext: x1\ntext: [selected]\n", p.Do("tap Recharge"));

            PlayAndLeave(p, txt);
            // the diamonds go on quarters until they run short
            for (int i = 0; i < 40; i++)
            {
                p.Do("tap QUARTERS");
                // Buying stops at the first out-of-diamonds popup. It closes itself back to the
                // quarters popup, which Close then shuts.
                if (p.Do("tap Refill").StartsWith("screen: MENU_POPUP_OUT_OF_DIAMONDS"))
                {
                    p.Do("wait 3");
                    p.Do("tap Close");
                    break;
                }
            }
            // The play above used the one charge, so the hat is empty again.
            Assert.Contains(title, p.Do("tap PIRATE"));
            // This relies on the diamonds left after the quarters run short being under the
            // recharge's 5.
            Assert.StartsWith("screen: MENU_POPUP_OUT_OF_DIAMONDS", p.Do("tap Recharge"));
            // the recharge popup has played its way out: the back key leaves the hat popup
            Assert.StartsWith("screen: MENU_POPUP_HAT_INTRO (over MENU_SCREEN_SAGA_MAZE_INTRO)\n", p.Do("wait 3"));
            Assert.StartsWith("screen: MENU_SCREEN_SAGA_MAZE_INTRO\n", p.Do("key Escape"));
            Assert.DoesNotContain("[Exception]", p.Errors.ToString());
        }
    }

    // Job 10: the wallet on level 2's intro (the saga road: level 1 won, the map): energy spent by Play shows its recharge
    // timer and is refilled for diamonds, then full; tournament energy full; out of energy, Play offers the first refill
    // free; quarters bought with diamonds until the diamonds run short (the out-of-diamonds popup); the diamonds left.
    [Fact]
    public void TheTopBarOpensEachWalletPopupRefillsAndRunsOutOfDiamonds()
    {
        TextsData txt = Screens.Texts();
        using (PlayerRun run = new PlayerRun())
        using (LivePlayer p = new LivePlayer(run))
        {
            MazeBot.ToMapAfterLevel1(p);
            p.Do("wait 3");
            p.Do("tap 2");
            p.Do("tap HintOk");
            p.Do("tap PIRATE");
            string intro = PlayAndLeave(p, txt);
            // The first two numbers are the saga energy (4, one spent) and 5; the two after change
            // with play.
            Assert.Matches("^screen: MENU_SCREEN_SAGA_MAZE_INTRO\ntext: 4\ntext: 5\ntext: \\d+\ntext: \\d+\n", intro);

            string s = p.Do("tap STAMINA_SAGA");
            Assert.StartsWith("screen: MENU_POPUP_STAMINA (over MENU_SCREEN_SAGA_MAZE_INTRO)\n", s);
            // The timer is mm:ss. The 10 before Refill matches the -10 the top bar shows while it
            // counts.
            Assert.Matches("text: " + txt.TITLE_AVAILABLE_STAMINA_SAGA.str + "\ntext: 4/5\ntext: " + txt.TIME_TO_NEXT_STAMINA_UNIT.str
                + "\ntext: \\d\\d:\\d\\d\ntext: 10\ntext: " + txt.REFILL.str + "\ntap: Refill, Close\n", s);
            Assert.Contains("text: " + txt.TITLE_FULL_STAMINA_SAGA.str + "\n", p.Do("tap Refill"));
            // Two seconds let the popup close and the top bar finish counting.
            s = p.Do("wait 2");
            Assert.Matches("^screen: MENU_SCREEN_SAGA_MAZE_INTRO\ntext: 5\n", s);
            Assert.DoesNotContain("text: -10\n", s);                          // the top bar shows the amount spent only while it counts
            Assert.Contains("text: " + txt.TITLE_FULL_STAMINA_TOURNAMENT.str + "\n", p.Do("tap STAMINA_TOURNAMENT"));
            p.Do("wait 2");

            // Five plays empty the 5 energy. With no hat, no pirate charge is spent.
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

            // Reset so the loop's condition starts false.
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
            // A single digit from 0 to 4.
            Assert.Matches("text: " + txt.TITILE_AVAILABLE_DIAMONDS.str + "\ntext: [0-4]\ntap: Close\n", s);     // less than a pack's price
            Assert.DoesNotContain("[Exception]", p.Errors.ToString());
        }
    }

    // Play (with the hat selected; out of energy, refilled), then pause, leave the level and tap level 2 on the map again:
    // its intro.
    static string PlayAndLeave(LivePlayer p, TextsData txt, bool play = true)
    {
        if (play)
        {
            string s = p.Do("tap PLAY");
            // Out of energy, Play opens the stamina popup instead: the free refill when offered,
            // else the paid one. After the wait, Play is tapped again.
            if (s.StartsWith("screen: MENU_POPUP_STAMINA"))
            {
                p.Do(s.Contains("RefillFree") ? "tap RefillFree" : "tap Refill");
                p.Do("wait 1");
                s = p.Do("tap PLAY");
            }
            Assert.StartsWith("screen: MENU_SCREEN_INGAME\n", s);
        }
        // The level must be running before Pause answers.
        p.Do("wait 2");
        p.Do("tap Pause");
        p.Do("tap HOME");
        // The abandon popup's button is named by its text.
        p.Do("tap " + txt.ABANDON_GAME_YES.str);
        // With play false nothing is tapped on the map and "" is returned; the caller taps level
        // 2.
        string intro = play ? p.Do("tap 2") : "";
        Assert.True(!play || intro.StartsWith("screen: MENU_SCREEN_SAGA_MAZE_INTRO\n"));
        return intro;
    }
}
