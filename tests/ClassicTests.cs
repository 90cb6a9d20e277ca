// Issue 6, job 4 (the classic mode, its play): from the main menu (a new player gets there after saga levels 1 and 2,
// the map's home button, the free chest, and the map's main-menu hint),
// Classic, Play: stage after stage, the tier chest shown on the HUD as a chest stage is cleared, the pause menu and back,
// then game over: the continue popup, declined, and the classic results with the score (the HUD's high score) and
// the tier chests won.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class ClassicTests
{
    [Fact]
    public void ClassicStagesFollowWithTheirTierChestsUntilGameOver()
    {
        TextsData txt = Screens.Texts();
        using (PlayerRun run = new PlayerRun())
        using (LivePlayer p = new LivePlayer(run.DataPath))
        {
            p.Do(Routes.WinSagaLevel1);
            MazeBot.StartSagaLevel(p, 2);
            MazeBot.Play(p, MazeBot.SagaGame(0, 1));
            SagaRoad.Next(p);
            p.Do("wait 3");
            string s = p.Do("tap BACK");
            s = p.Do("tap FreeChest");
            for (int i = 0; i < 5 && !s.Contains("tap: Saga"); i++)
            {
                s = p.Do(s.Contains("tap: HintOk") ? "tap HintOk" : "tap Chest");
            }
            p.Do("tap Saga");
            p.Do("wait 3");
            p.Do("tap BACK");
            Assert.StartsWith("screen: MENU_SCREEN_CLASSIC_INTRO\n", p.Do("tap Classic"));

            // stage 1: the classic HUD (high score, score, the stage), the four ghosts of the arcade
            string game = p.Do("tap PLAY");
            Assert.StartsWith("screen: MENU_SCREEN_INGAME\ntext: 0\ntext: 0\n", game);
            Assert.Contains("text: " + txt.GAMEPLAY_STAGE.str.Replace("$X$", "1").Replace("$Y$", "255") + "\n", game);
            Assert.Equal(4, Regex.Matches(game, @"\nghost \w+: ").Count);

            // the pause menu, and back to the game
            p.Do("wait 2");
            Assert.StartsWith("screen: MENU_SCREEN_CLASSIC_PAUSE\n", p.Do("tap Pause"));
            Assert.StartsWith("screen: MENU_SCREEN_INGAME\n", p.Do("tap PLAY"));

            // stages 1 and 2 cleared: each a tier chest (stages 1-3 are chest stages), shown as the maze blinks
            int from = p.Output.Length;
            MazeBot.Play(p, "Classic", x => x.Contains("text: " + txt.GAMEPLAY_STAGE.str.Replace("$X$", "3").Replace("$Y$", "255") + "\n"));
            List<string> played = Screens.Of(p.Output.ToString(from, p.Output.Length - from));
            foreach (string stage in new[] { "1", "2" })
            {
                string stageText = "text: " + txt.GAMEPLAY_STAGE.str.Replace("$X$", stage).Replace("$Y$", "255") + "\n";
                Assert.Contains(played, x => x.Contains(stageText) && x.Contains("\npellets left: 0\n") && x.Contains("\nclassic tier chest\n"));
            }
            Assert.DoesNotContain(played, x => x.Contains("\nclassic tier chest\n") && !x.Contains("\npellets left: 0\n"));

            // stage 3, left to the ghosts: game over, the continue popup declined, the results with the score as high score
            string over = p.Do("wait 1");
            for (int i = 0; i < 60 && !over.StartsWith("screen: MENU_POPUP_CONTINUE"); i++)
            {
                over = p.Do("wait 1");
            }
            Assert.StartsWith("screen: MENU_POPUP_CONTINUE (over MENU_SCREEN_INGAME)\n", over);
            Assert.Contains("\nmaze text: GAME OVER\n", over);
            string score = Regex.Match(over, @"\nscore: (\d+)\n").Groups[1].Value;
            Assert.StartsWith("screen: MENU_SCREEN_INGAME\ntext: " + score + "\ntext: " + score + "\n", over.Replace("MENU_POPUP_CONTINUE (over MENU_SCREEN_INGAME)", "MENU_SCREEN_INGAME"));
            string results = p.Do("tap Close");
            Assert.StartsWith("screen: MENU_SCREEN_CLASSIC_RESULTS\n", results);
            for (int i = 0; i < 10 && !results.Contains("text: " + score + "\n"); i++)
            {
                results = p.Do("wait 1");                                       // the score counts up
            }
            Assert.Contains("text: " + score + "\n", results);
            Assert.Contains("text: " + txt.STAGE_NO_COMPLETED.str.Replace("$X$", "2") + "\ntext: x2\n", results);   // two tier chests won
            Assert.DoesNotContain("[Exception]", p.Errors.ToString());
        }
    }
}
