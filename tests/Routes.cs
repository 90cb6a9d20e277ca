// Routes through the game as a user plays it, for the Player's standard input (commands separated by newlines; the
// Player reads one per line). Each was recorded by playing the level and is replayed exactly: the game is deterministic
// (fixed 1/60 s frames, Random seeded at launch), so the same commands on a fresh profile give the same game.
// A route goes stale when the level's data (src/Data: its mazes, ProgressInfoData, GameplayGlobalsData) or the frames
// spent before it change; re-record it then.
using System.Linq;
using System.Text.RegularExpressions;

public static class Routes
{
    // The same commands with every wait cut into tenths of a second (the same frames), so that the Player prints each change.
    public static string Fine(string route)
    {
        return string.Join("\n", route.Split('\n').SelectMany(c =>
        {
            Match wait = Regex.Match(c, @"^wait ([\d.]+)$");
            int tenths = wait.Success ? (int)System.Math.Round(double.Parse(wait.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) * 10) : 0;
            return wait.Success && tenths > 1 ? Enumerable.Repeat("wait 0.1", tenths) : new[] { c };
        }));
    }

    // First launch to saga level 1 won (its three stages: eat all, power pellets, find the pirate hat): the title, the
    // level (the stage-2 power-pellet hint closed with OK, the pirate hat's "unlocked" popup with OK), and the wait until
    // the win results (MENU_SCREEN_SAGA_MAZE_WIN_RESULTS) show the score. About 1960 points; the cherry of stage 1 eaten.
    public static readonly string WinSagaLevel1 =
        "tap TitleScreen\nwait 1\nswipe up\nwait 1.1\nswipe right\nwait 0.3\nswipe left\nwait 0.2\n"
        + "swipe right\nswipe down\nwait 0.5\nswipe left\nwait 0.4\nswipe down\nwait 0.2\nswipe up\n"
        + "wait 0.2\nswipe right\nwait 0.4\nswipe up\nwait 0.3\nswipe right\nwait 0.4\nswipe down\n"
        + "wait 1.1\nswipe left\nwait 1\nswipe up\nwait 0.8\nswipe right\nswipe down\nwait 0.1\n"
        + "swipe right\nwait 0.1\nswipe up\nwait 0.2\nswipe right\nswipe down\nwait 0.1\nswipe right\n"
        + "wait 0.1\nswipe up\nwait 0.2\nswipe right\nwait 0.5\nswipe down\nwait 0.2\nswipe right\n"
        + "wait 3.5\ntap HintOk\nswipe up\nwait 0.8\nswipe right\nwait 1.4\nswipe up\nwait 0.2\n"
        + "swipe left\nwait 0.4\nswipe down\nwait 0.1\nswipe up\nwait 0.1\nswipe right\nwait 0.3\n"
        + "swipe down\nwait 0.2\nswipe up\nwait 1.1\nswipe right\nwait 0.1\nswipe up\nwait 0.1\n"
        + "swipe right\nwait 0.4\nswipe down\nwait 0.4\nswipe up\nwait 0.1\nswipe left\nwait 1.4\n"
        + "swipe right\nwait 0.4\nswipe down\nwait 0.7\nswipe left\nwait 3.5\nswipe up\nwait 1.2\n"
        + "swipe right\nwait 0.2\nswipe left\nwait 0.2\nswipe down\nwait 0.2\nswipe right\nwait 0.4\n"
        + "swipe up\nwait 0.3\ntap OK\nswipe left\nswipe left\nswipe left\nswipe left\nswipe left\n"
        + "wait 0.4\nswipe down\nswipe right\nwait 0.1\nswipe up\nwait 0.2\nswipe right\nwait 0.9\n"
        + "swipe down\nwait 1.2\nswipe left\nwait 0.9\nswipe up\nwait 0.8\nswipe right\nwait 0.1\n"
        + "swipe down\nwait 0.2\nswipe right\nswipe up\nwait 0.1\nswipe right\nwait 0.1\nswipe down\n"
        + "wait 0.2\nswipe right\nswipe up\nwait 0.1\nswipe right\nwait 0.1\nswipe down\nswipe up\n"
        + "wait 0.1\nswipe right\nwait 0.4\nswipe down\nwait 0.3\nswipe right\nwait 2.5\n";

    // The start of WinSagaLevel1: first launch, stage 1 cleared; ends as stage 2 starts, Pac-Man has run into the power
    // pellet on his left and the power-pellet hint (MENU_POPUP_TUTORIAL_GAMEPLAY, button HintOk) pauses the game.
    public static readonly string SagaLevel1ToStage2 =
        "tap TitleScreen\nwait 1\nswipe up\nwait 1.1\nswipe right\nwait 0.3\nswipe left\nwait 0.2\n"
        + "swipe right\nswipe down\nwait 0.5\nswipe left\nwait 0.4\nswipe down\nwait 0.2\nswipe up\n"
        + "wait 0.2\nswipe right\nwait 0.4\nswipe up\nwait 0.3\nswipe right\nwait 0.4\nswipe down\n"
        + "wait 1.1\nswipe left\nwait 1\nswipe up\nwait 0.8\nswipe right\nswipe down\nwait 0.1\n"
        + "swipe right\nwait 0.1\nswipe up\nwait 0.2\nswipe right\nswipe down\nwait 0.1\nswipe right\n"
        + "wait 0.1\nswipe up\nwait 0.2\nswipe right\nwait 0.5\nswipe down\nwait 0.2\nswipe right\n"
        + "wait 3.5\n";

    // First launch to saga level 1 lost: Pac-Man never steered (he runs left and waits); the swipe hint and the lose-a-life
    // hint closed; Blinky takes the three lives, GAME OVER, the continue popup (first continue free) closed with Close:
    // the lose results (MENU_SCREEN_SAGA_MAZE_LOSE_RESULTS).
    public static readonly string LoseSagaLevel1 =
        "tap TitleScreen\nwait 6.1\ntap HintOk\nwait 15.5\ntap HintOk\nwait 13.7\ntap Close\nwait 1\n";
}
