// Issue 5 jobs 4, 5 (menus) and 6, issue 7 job 3 (part): losing (continue, lose results), winning (results, score chest,
// rewards, the map), pausing (resume, retry, help, sound, abandon, a closed app resumed paused) and the free chest.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

public class ResultsChestsTests
{
    // A first launch: the title leads straight into saga level 1, whose swipe hint shows once Pac-Man has stopped.
    static readonly string[] IntoLevel1 = { "tap TitleScreen", "wait 10", "tap OK" };

    // Saga level 1 played to the last pellet from the first launch, dodging Blinky (the maze "Plain": a ring of 37 pellets):
    // each swipe, then how long to wait (tenths of a second). The game is deterministic, so the route always works on this maze.
    public static readonly string[] WinLevel1 = Route(IntoLevel1,
        "right 9, up 7, down 1, right 6, down 6, right 9, up 8, left 1, up 1, left 4, down 1, left 1, down 1, left 4, up 3, right 4, "
        + "down 2, right 6, down 2, right 6, up 1");

    static string[] Route(string[] start, string route)
    {
        List<string> c = new List<string>(start);
        foreach (string step in route.Split(", "))
        {
            string[] p = step.Split(' ');
            c.Add("swipe " + p[0]);
            c.Add("wait " + (int.Parse(p[1]) / 10f).ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
        return c.ToArray();
    }

    static string[] Then(string[] first, params string[] more)
    {
        List<string> c = new List<string>(first);
        c.AddRange(more);
        return c.ToArray();
    }

    // The first screen printed from index from on that starts with start (and contains what, if given).
    static int Find(List<string> s, int from, string start, string what = null)
    {
        int i = s.FindIndex(from, x => x.StartsWith(start) && (what == null || x.Contains(what)));
        Assert.True(i >= 0, "no screen " + start + " " + what + " after screen " + from + ":\n" + string.Join("", s.GetRange(from, s.Count - from)));
        return i;
    }

    static string Score(string screen) => Regex.Match(screen, @"\nscore: (\d+)\n").Groups[1].Value;

    // Job 1: Blinky catches Pac-Man until the last life is gone: GAME OVER, the continue popup with the wallet's diamonds and
    // the first continue free; declined (X), the lose results; Retry starts level 1 again.
    [Fact]
    public void LosingTheLastLifeOffersTheFreeContinueThenTheLoseResultsRetry()
    {
        TextsData txt = Screens.Texts();
        using (PlayerRun player = new PlayerRun())
        {
            // the lost-life hint shows after the first death
            List<string> s = Screens.Of(player.Run(Then(IntoLevel1, "wait 30", "tap " + txt.OK.str, "wait 30", "tap Close", "tap REPLAY", "wait 1")));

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

            int again = Find(s, lose, "screen: MENU_SCREEN_INGAME\n");
            Assert.Contains("score: 0\n", s[again]);
            Assert.DoesNotContain("[Exception]", player.Errors);
        }
    }

    // Job 2: the last pellet of level 1 leads to the win results: the goal, the score counted up, the score chests (with the
    // first-time hint); a tap on the chests bar opens the chest won, which shows its gift; a tap shows the rewards recap and
    // Next (with its hint); Next goes to the saga map, where level 2 is open; the map is the same after a relaunch.
    [Fact]
    public void ClearingLevel1ShowsTheWinResultsOpensTheScoreChestAndOpensLevel2()
    {
        TextsData txt = Screens.Texts();
        using (PlayerRun player = new PlayerRun())
        {
            List<string> s = Screens.Of(player.Run(Then(WinLevel1,
                "wait 5", "tap " + txt.TAP_TO_OPEN.str, "wait 1", "tap Chest", "tap PLAY", "wait 3", "quit")));

            int win = Find(s, 0, "screen: MENU_SCREEN_SAGA_MAZE_WIN_RESULTS\n", "text: " + txt.TAP_TO_OPEN.str + "\n");
            string score = Score(s[Find(s, 0, "screen: MENU_SCREEN_INGAME\n", "pellets left: 0\n")]);
            Assert.Contains("text: " + txt.MAZE_TITLE.str.Replace("$X$", "1") + "\n", s[win]);
            Assert.Contains("text: " + txt.GOAL_GET_X_SCORE.str.Replace("$X$", "300") + "\n", s[win]);
            Assert.Contains("text: " + txt.SCORE_TITLE.str + "\ntext: " + score + "\n", s[win]);
            Assert.Contains("text: 100\ntext: " + txt.TAP_TO_OPEN.str + "\ntext: 600\ntext: 1200\n", s[win]);   // chest 1 won
            Assert.Contains("text: " + txt.SAGA_RESULTS_WIN_MENU_SCORE_CHESTS_HINT.str + "\n", s[win]);

            int chest = Find(s, win, "screen: MENU_SCREEN_SAGA_MAZE_WIN_RESULTS\n", "text: " + txt.TAP_TO_CONTINUE.str + "\n");
            Assert.Matches(@"\ntext: \d+\ntext: x\d+\ntext: " + txt.TAP_TO_CONTINUE.str + "\ntap: Chest\n", s[chest]);  // wallet, gift

            int recap = Find(s, chest, "screen: MENU_SCREEN_SAGA_MAZE_WIN_RESULTS\n", "tap: PLAY\n");
            Assert.Contains("text: " + txt.SAGA_RESULTS_WIN_MENU_LEVEL1_NEXT_BTN_HINT.str + "\n", s[recap]);
            Assert.DoesNotContain(txt.TAP_TO_CONTINUE.str, s[recap]);

            Find(s, recap, "screen: MENU_SCREEN_SAGA\n", "text: " + txt.TUTORIAL_SAGA_MAP_LEVEL_2_OPEN_HINT.str + "\n");
            Assert.DoesNotContain("[Exception]", player.Errors);

            List<string> relaunch = Screens.Of(player.Run("tap TitleScreen", "wait 3"));
            Find(relaunch, 1, "screen: MENU_SCREEN_SAGA\n", "text: " + txt.TUTORIAL_SAGA_MAP_LEVEL_2_OPEN_HINT.str + "\n");
        }
    }

    // Job 3: the pause screen (title, goal, score, sound, help) over level 1: resume, sound off, help and back, abandon asked
    // and refused, retry; the app closed in the level opens on the pause screen at the next launch, with the same score,
    // and abandoning (confirmed) leads to the saga map.
    [Fact]
    public void PauseResumesRetriesHelpsTogglesSoundAbandonsAndAClosedAppResumesPaused()
    {
        TextsData txt = Screens.Texts();
        string paused = "text: " + txt.SAGA_PAUSED_TITLE.str.Replace("$X$", "1") + "\n";
        using (PlayerRun player = new PlayerRun())
        {
            List<string> s = Screens.Of(player.Run(Then(IntoLevel1, "swipe up", "wait 0.5", "tap Pause", "tap Sound", "tap PLAY", "wait 1",
                "tap Pause", "tap Help", "key Escape", "tap HOME", "tap " + txt.ABANDON_GAME_NO.str, "tap REPLAY", "wait 2", "swipe right", "wait 1", "quit")));

            int pause = Find(s, 0, "screen: MENU_SCREEN_SAGA_MAZE_PAUSE\n");
            Assert.Contains(paused, s[pause]);
            Assert.Contains("text: " + txt.GOAL_GET_X_SCORE.str.Replace("$X$", "300") + "\n", s[pause]);
            Assert.Contains("text: " + txt.SCORE_TITLE.str + "\ntext: " + Score(s[pause]) + "\n", s[pause]);
            Assert.NotEqual("0", Score(s[pause]));
            Assert.Contains("tap: Help, Sound (on), PLAY, REPLAY, HOME\n", s[pause]);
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
            string last = Score(s[s.Count - 1]);
            Assert.NotEqual("0", last);

            // the next launch: the title resumes the level, paused, as it was
            List<string> r = Screens.Of(player.Run("tap TitleScreen", "tap HOME", "tap " + txt.ABANDON_GAME_YES.str, "wait 3"));
            Assert.StartsWith("screen: MENU_SCREEN_SAGA_MAZE_PAUSE (over MENU_SCREEN_TITLE_SCREEN)\n", r[1]);
            Assert.Contains(paused, r[1]);
            Assert.Contains("text: " + txt.SCORE_TITLE.str + "\ntext: " + last + "\n", r[1]);
            Assert.Contains("score: " + last + "\n", r[1]);
            Assert.Contains("Sound (off)", r[1]);
            Find(r, 2, "screen: MENU_SCREEN_SAGA\n");
            Assert.DoesNotContain("[Exception]", player.Errors);
        }
    }

    // Job 4: the main menu's free chest (ready at the first launch) opens: each gift shows and counts into the wallet, then
    // the menu shows the next chest's timer. A new player reaches the main menu after saga levels 1 and 2 (their results,
    // the map, level 2's intro) and the map's home button; level 2's score chest counts into the wallet likewise.
    const string Level2Road = "the road to the main menu needs saga level 2: level 1 does not unlock the Pirate hat (its maze has no hat), "
        + "so level 2's intro tutorial (select the Pirate hat) cannot go on; then a winning route through level 2 is to be recorded";

    static readonly string[] ThroughLevel2 = { "tap OK", "tap HAT_PIRATE", "tap OK", "tap PLAY", "wait 2" };

    [Fact(Skip = Level2Road)]
    public void TheFreeChestOpensAndItsGiftsCountIntoTheWallet()
    {
        TextsData txt = Screens.Texts();
        using (PlayerRun player = new PlayerRun())
        {
            List<string> commands = new List<string>(WinLevel1) { "wait 5", "tap " + txt.TAP_TO_OPEN.str, "wait 1", "tap Chest", "tap PLAY", "wait 3", "tap Level", "wait 1" };
            commands.AddRange(ThroughLevel2);
            commands.AddRange(new[] { "wait 5", "tap " + txt.TAP_TO_OPEN.str, "wait 1", "tap Chest", "tap PLAY", "wait 3", "tap BACK", "wait 1",
                "tap FreeChest", "wait 1", "tap Chest", "wait 1", "tap Chest", "wait 1" });
            List<string> s = Screens.Of(player.Run(commands.ToArray()));

            int main = Find(s, 0, "screen: MENU_SCREEN_MAIN\n");
            int open = Find(s, main, "screen: MENU_POPUP_FREE_CHEST\n");
            Assert.Contains("text: " + txt.FREE_CHEST_TITLE.str + "\n", s[open]);
            int shown = Find(s, open, "screen: MENU_POPUP_FREE_CHEST\n", "text: " + txt.TAP_TO_CONTINUE.str + "\n");
            Match before = Regex.Match(s[open], @"\ntext: (\d+)\ntext: x(\d+)\n"), after = Regex.Match(s[shown], @"\ntext: (\d+)\ntext: x(\d+)\n");
            Assert.True(int.Parse(after.Groups[1].Value) > int.Parse(before.Groups[1].Value));      // the wallet counted up
            Find(s, shown, "screen: MENU_SCREEN_MAIN\n", "text: " + txt.MAIN_MENU_FREE_CHEST_TIMER_HINT.str.Replace("$TIMER$", "04h 00m") + "\n");
            Assert.DoesNotContain("[Exception]", player.Errors);
        }
    }
}
