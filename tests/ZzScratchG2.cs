// TEMPORARY exploration (g2), deleted before the end.
using Xunit;
public class ZzScratchG2
{
    [Fact]
    public void Explore()
    {
        using (PlayerRun run = new PlayerRun())
        using (LivePlayer p = new LivePlayer(run.DataPath))
        {
            p.Do(Routes.WinSagaLevel1);
            SagaRoad.Next(p); p.Do("wait 3"); p.Do("tap 2"); p.Do("tap HintOk"); p.Do("tap PIRATE"); p.Do("tap PLAY");
            MazeBot.Play(p, MazeBot.SagaGame(0, 1));
            SagaRoad.Next(p); p.Do("wait 3");
            string main = p.Do("tap BACK"); main = p.Do("tap FreeChest");
            for (int i = 0; i < 5 && !main.Contains("tap: Saga"); i++) main = p.Do(main.Contains("tap: HintOk") ? "tap HintOk" : "tap Chest");
            p.Do("tap Saga"); p.Do("wait 3"); p.Do("tap [variation]"); p.Do("tap PLAY");
            MazeBot.Play(p, MazeBot.SagaGame(0, 2));
            SagaRoad.Next(p);
            for (int i = 0; i < 6; i++) p.Do("wait 1");
            string s = p.Do("tap EpicChest1");
            for (int i = 0; i < 12 && !s.StartsWith("screen: MENU_SCREEN_SAGA\n"); i++) { s = p.Do("wait 1"); if (!s.StartsWith("screen: MENU_SCREEN_SAGA\n")) s = p.Do(s.Contains("tap: HintOk") ? "tap HintOk" : s.Contains("TAP TO OPEN") ? "tap TAP TO OPEN" : "tap Chest"); }
            p.Do("wait 2");
            s = p.Do("tap 4");
            s = p.Do("tap PLAY");
            MazeBot.Play(p, MazeBot.SagaGame(1, 0));
            SagaRoad.Next(p); p.Do("wait 3");
            s = p.Do("tap 5"); s = p.Do("tap PLAY");
            MazeBot.Play(p, MazeBot.SagaGame(1, 1));
            SagaRoad.Next(p); p.Do("wait 3");
            s = p.Do("tap 6"); s = p.Do("tap PLAY");
            MazeBot.Play(p, MazeBot.SagaGame(1, 2));
            for (int i = 0; i < 4; i++) p.Do("wait 1");
            System.IO.File.WriteAllText("/tmp/g2scratch/out.log", p.Output.ToString());
        }
    }
}
