// Menus jobs 8 (continue), 7 (results), 6 (pause) and 12 (the free chest): losing (continue, lose results), winning
// (results, score chest, rewards, the map), pausing (resume, retry, help, sound, abandon, a closed app resumed paused) and
// the main menu's free chest.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class ResultsChestsTests
{
    // A first launch: the title leads straight into saga level 1, whose swipe hint shows once Pac-Man has stopped.
    static readonly string[] IntoLevel1 = { "tap TitleScreen", "wait 10", "tap OK" };

    static string[] Then(string[] first, params string[] more)
    {
        List<string> c = new List<string>(first);
        c.AddRange(more);
        return c.ToArray();
    }

    // The first screen printed from index from on that starts with start (and contains what, if given).
    static int Find(List<string> s, int from, string start, string what = null)
    {
        // Asserts the screen exists and prints every screen from "from" on, so a failure shows
        // where the flow went instead.
        int i = s.FindIndex(from, x => x.StartsWith(start) && (what == null || x.Contains(what)));
        Assert.True(i >= 0, "no screen " + start + " " + what + " after screen " + from + ":\n" + string.Join("", s.GetRange(from, s.Count - from)));
        return i;
    }

    static string Score(string screen) => Regex.Match(screen, @"\nscore: (\d+)\n").Groups[1].Value;

    // Job 8: Blinky catches Pac-Man until the last life is gone: GAME OVER, the continue popup with the wallet's diamonds and
    // the first continue free; declined (X), the lose results; Retry starts level 1 again.
    [Fact]
    public void LosingTheLastLifeOffersTheFreeContinueThenTheLoseResultsRetry()
    {
        TextsData txt = Screens.Texts();
        using (PlayerRun player = new PlayerRun())
        {
            // the lost-life hint shows after the first death
            List<string> s = Screens.Of(player.Run(Then(IntoLevel1, "wait 30", "tap " + txt.OK.str, "wait 30", "tap Close", "tap REPLAY", "wait 1")));

            // The popup must show 0 lives, a free continue with $LIVES$ as 1, and the taps for
            // diamonds, continue and close.
            int popup = Find(s, 0, "screen: MENU_POPUP_CONTINUE (over MENU_SCREEN_INGAME)\n");
            Assert.Contains("text: " + txt.CONTINUE_TITLE_POPUP.str + "\n", s[popup]);
            Assert.Contains("text: " + txt.FREE_LIVE_CONTINUE_HINT.str.Replace("$LIVES$", "1") + "\n", s[popup]);
            Assert.Contains("text: " + txt.CONTINUE_BUTTON_FREE.str + "\n", s[popup]);
            Assert.Contains("tap: DIAMONDS, Continue, Close\n", s[popup]);
            Assert.Contains("lives: 0\n", s[popup]);

            int lose = Find(s, popup, "screen: MENU_SCREEN_SAGA_MAZE_LOSE_RESULTS\n");
            Assert.Contains("text: " + txt.MAZE_TITLE.str.Replace("$X$", "1") + "\n", s[lose]);
            Assert.Contains("text: " + txt.BLINKY_WINS.str + "\ntext: " + txt.TRY_AGAIN.str + "\n", s[lose]);
            Assert.Contains("tap: BACK, REPLAY\n", s[lose]);

            // Retry starts level 1 again from a score of 0.
            int again = Find(s, lose, "screen: MENU_SCREEN_INGAME\n");
            Assert.Contains("score: 0\n", s[again]);
            Assert.DoesNotContain("[Exception]", player.Errors);
        }
    }

    // Job 7: the last pellet of level 1 (played by MazeBot) leads to the win results: the goal, the score counted up, the
    // score chests (with the first-time hint); a tap on the chests bar opens the best chest the score reached, which shows
    // its gifts one tap at a time, then the rewards recap and Next (with its hint); Next goes to the saga map, where level 2
    // is open; the map is the same after a relaunch.
    [Fact]
    public void ClearingLevel1ShowsTheWinResultsOpensTheScoreChestAndOpensLevel2()
    {
        TextsData txt = Screens.Texts();
        using (PlayerRun run = new PlayerRun())
        {
            List<string> s;
            string errors;
            using (LivePlayer p = new LivePlayer(run))
            {
                MazeBot.StartSagaLevel(p, 1);
                MazeBot.Play(p, MazeBot.SagaGame(1));
                p.Do("wait 5");
                p.Do("tap " + txt.TAP_TO_OPEN.str);
                string gift = p.Do("wait 1");
                // At most 6 taps on the chest, stopping as soon as the rewards recap offers PLAY.
                for (int i = 0; i < 6 && !gift.Contains("\ntap: PLAY\n"); i++)
                {
                    gift = p.Do("tap Chest");                                   // each gift, then the rewards recap
                }
                p.Do("tap PLAY");
                p.Do("wait 3");
                s = Screens.Of(p.Output.ToString());
                errors = p.Errors.ToString();
            }

            // The win screen that offers a chest to open, not the ones before it while the score
            // counts up.
            int win = Find(s, 0, "screen: MENU_SCREEN_SAGA_MAZE_WIN_RESULTS\n", "text: " + txt.TAP_TO_OPEN.str + "\n");
            // The final score is taken from the last in-game screen with no pellet left.
            string score = Score(s.Last(x => x.StartsWith("screen: MENU_SCREEN_INGAME\n") && x.Contains("pellets left: 0\n")));
            Assert.Contains("text: " + txt.MAZE_TITLE.str.Replace("$X$", "1") + "\n", s[win]);
            Assert.Contains("text: " + txt.GOAL_GET_X_SCORE.str.Replace("$X$", "300") + "\ntext: " + score + " / 300\n", s[win]);
            Assert.Contains("text: " + txt.SCORE_TITLE.str + "\ntext: " + score + "\n", s[win]);
            // The chest rows at 100, 600 and 1200 points, with "tap to open" only under the
            // highest one the score reached; a score of 700 marks the 600 chest. A score under 100
            // makes Last throw.
            string chests = string.Join("", new[] { 100, 600, 1200 }.Select(c => "text: " + c + "\n" + (c == new[] { 100, 600, 1200 }.Last(x => x <= int.Parse(score)) ? "text: " + txt.TAP_TO_OPEN.str + "\n" : "")));
            Assert.Contains(chests, s[win]);                                    // the best chest the score reached is won
            Assert.Contains("text: " + txt.SAGA_RESULTS_WIN_MENU_SCORE_CHESTS_HINT.str + "\n", s[win]);

            int chest = Find(s, win, "screen: MENU_SCREEN_SAGA_MAZE_WIN_RESULTS\n", "text: " + txt.TAP_TO_CONTINUE.str + "\n");
            Assert.Matches(@"\ntext: \d+\ntext: x\d+\ntext: " + txt.TAP_TO_CONTINUE.str + "\ntap: Chest\n", s[chest]);  // wallet, gift

            int recap = Find(s, chest, "screen: MENU_SCREEN_SAGA_MAZE_WIN_RESULTS\n", "tap: PLAY\n");
            Assert.Contains("text: " + txt.SAGA_RESULTS_WIN_MENU_LEVEL1_NEXT_BTN_HINT.str + "\n", s[recap]);
            Assert.DoesNotContain(txt.TAP_TO_CONTINUE.str, s[recap]);

            Find(s, recap, "screen: MENU_SCREEN_SAGA\n", "text: " + txt.TUTORIAL_SAGA_MAP_LEVEL_2_OPEN_HINT.str + "\n");
            Assert.DoesNotContain("[Exception]", errors);

            // A relaunch must reach the same map with the level 2 hint. The search starts at 1,
            // past the title screen.
            List<string> relaunch = Screens.Of(run.Run("tap TitleScreen", "wait 3"));
            Find(relaunch, 1, "screen: MENU_SCREEN_SAGA\n", "text: " + txt.TUTORIAL_SAGA_MAP_LEVEL_2_OPEN_HINT.str + "\n");
        }
    }

    // Job 6: the pause screen (title, goal, score, sound, help) over level 1: resume, sound off, help and back, abandon asked
    // and refused, retry; the app closed in the level opens on the pause screen at the next launch, with the same score,
    // and abandoning (confirmed) leads to the saga map.
    [Fact]
    public void PauseResumesRetriesHelpsTogglesSoundAbandonsAndAClosedAppResumesPaused()
    {
        TextsData txt = Screens.Texts();
        string paused = "text: " + txt.SAGA_PAUSED_TITLE.str.Replace("$X$", "1") + "\n";
        using (PlayerRun player = new PlayerRun())
        {
            // Escape leaves the help screen. Refusing the abandon returns to pause, and REPLAY
            // then restarts the level. The quit leaves the app closed mid-level.
            List<string> s = Screens.Of(player.Run(Then(IntoLevel1, "swipe up", "wait 0.5", "tap Pause", "tap Sound", "tap PLAY", "wait 1",
                "tap Pause", "tap Help", "key Escape", "tap HOME", "tap " + txt.ABANDON_GAME_NO.str, "tap REPLAY", "wait 2", "swipe right", "wait 1", "quit")));

            int pause = Find(s, 0, "screen: MENU_SCREEN_SAGA_MAZE_PAUSE\n");
            Assert.Contains(paused, s[pause]);
            Assert.Contains("text: " + txt.GOAL_GET_X_SCORE.str.Replace("$X$", "300") + "\n", s[pause]);
            Assert.Contains("text: " + txt.SCORE_TITLE.str + "\ntext: " + Score(s[pause]) + "\n", s[pause]);
            Assert.NotEqual("0", Score(s[pause]));
            Assert.Contains("tap: Help, Sound (on), PLAY, REPLAY, HOME\n", s[pause]);
            // The screen right after the Sound tap shows it off.
            Assert.Contains("Sound (off)", s[pause + 1]);
            int resumed = Find(s, pause, "screen: MENU_SCREEN_INGAME\n");

            int pause2 = Find(s, resumed, "screen: MENU_SCREEN_SAGA_MAZE_PAUSE\n");
            Assert.Contains("text: " + txt.SCORE_TITLE.str + "\ntext: " + Score(s[pause2]) + "\n", s[pause2]);
            int help = Find(s, pause2, "screen: MENU_SCREEN_HELP\n");
            int back = Find(s, help, "screen: MENU_SCREEN_SAGA_MAZE_PAUSE\n");
            Assert.Contains("text: " + txt.SCORE_TITLE.str + "\ntext: " + Score(s[pause2]) + "\n", s[back]);
            int abandon = Find(s, back, "screen: MENU_POPUP_ABANDON_GAME (over MENU_SCREEN_SAGA_MAZE_PAUSE)\n");
            Assert.Contains("text: " + txt.ABANDON_GAME.str + "\ntext: " + txt.ABANDON_GAME_YES.str + "\ntext: " + txt.ABANDON_GAME_NO.str + "\n", s[abandon]);
            int no = Find(s, abandon, "screen: MENU_SCREEN_SAGA_MAZE_PAUSE\n");
            int retry = Find(s, no, "screen: MENU_SCREEN_INGAME\n");
            Assert.Contains("score: 0\n", s[retry]);
            // The score when the app was closed; it was scored after the retry, so it is not 0.
            string last = Score(s[s.Count - 1]);
            Assert.NotEqual("0", last);

            // the next launch: the title resumes the level, paused, as it was
            List<string> r = Screens.Of(player.Run("tap TitleScreen", "tap HOME", "tap " + txt.ABANDON_GAME_YES.str, "wait 3"));
            // r[0] is the title screen; the next one must already be the paused level, with the
            // score and the sound setting it had when closed.
            Assert.StartsWith("screen: MENU_SCREEN_SAGA_MAZE_PAUSE (over MENU_SCREEN_TITLE_SCREEN)\n", r[1]);
            Assert.Contains(paused, r[1]);
            Assert.Contains("text: " + txt.SCORE_TITLE.str + "\ntext: " + last + "\n", r[1]);
            Assert.Contains("score: " + last + "\n", r[1]);
            Assert.Contains("Sound (off)", r[1]);
            Find(r, 2, "screen: MENU_SCREEN_SAGA\n");
            Assert.DoesNotContain("[Exception]", player.Errors);
        }
    }

    // Job 12: the main menu's free chest, ready for a new player who reaches the main menu (MazeBot.MainMenuProfile), opens:
    // each gift shows and counts into the wallet (the top bar), then the menu shows the next chest's timer.
    [Fact]
    public void TheFreeChestOpensAndItsGiftsCountIntoTheWallet()
    {
        TextsData txt = Screens.Texts();
        using (PlayerRun run = new PlayerRun(MazeBot.MainMenuProfile))
        using (LivePlayer p = new LivePlayer(run))
        {
            string main = p.Do("tap TitleScreen");
            Assert.StartsWith("screen: MENU_SCREEN_MAIN\n", main);
            Assert.Contains("FreeChest", Screens.Taps(main));
            int[] before = Wallet(main);
            List<string> s = new List<string> { p.Do("tap FreeChest") };
            // At most 5 gifts; the loop ends once the popup is gone.
            for (int i = 0; i < 5 && s[s.Count - 1].StartsWith("screen: MENU_POPUP_FREE_CHEST"); i++)
            {
                p.Do("wait 1");
                s.Add(p.Do("tap Chest"));
            }
            s.Add(p.Do("wait 1"));

            int open = Find(s, 0, "screen: MENU_POPUP_FREE_CHEST\n");
            Assert.Contains("text: " + txt.FREE_CHEST_TITLE.str + "\n", s[open]);
            int shown = Find(s, open, "screen: MENU_POPUP_FREE_CHEST\n", "text: " + txt.TAP_TO_CONTINUE.str + "\n");
            Assert.Matches(@"\ntext: \d+\ntext: x\d+\ntext: " + txt.TAP_TO_CONTINUE.str + "\n", s[shown]);     // the wallet, the gift
            int back = Find(s, shown, "screen: MENU_SCREEN_MAIN\n");
            // Regex.Escape turns $ into \$, hence the escaped placeholder. The timer reads 04h
            // 00m, or 03h 59m if a minute went by.
            Assert.Matches("text: " + Regex.Escape(txt.MAIN_MENU_FREE_CHEST_TIMER_HINT.str).Replace(@"\$TIMER\$", @"0(4h 00|3h 59)m") + "\n", s[back]);
            int[] after = Wallet(s[back]);
            // The total must grow while no single currency goes down.
            Assert.True(after.Sum() > before.Sum() && after.Zip(before, (a, b) => a >= b).All(x => x), "the wallet counted up: " + string.Join(" ", before) + " -> " + string.Join(" ", after));
            Assert.DoesNotContain("[Exception]", p.Errors.ToString());
        }
    }

    // The wallet on the main menu's top bar: saga energy, tournament energy, quarters, diamonds.
    static int[] Wallet(string main) => Regex.Match(main, @"^screen: [^\n]*\ntext: (\d+)\ntext: (\d+)\ntext: (\d+)\ntext: (\d+)\n").Groups.Values.Skip(1).Select(g => int.Parse(g.Value)).ToArray();
}
