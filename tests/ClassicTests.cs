// Menus job 9, the classic mode, from the main menu (a new player's, played once: MazeBot.MainMenuProfile): its intro (the
// tier chests, a quarter a game, the quarters pack), and its play: stage after stage, the tier chest shown on the HUD as a
// chest stage is cleared, the pause menu and back, then game over: the continue popup, declined, and the classic results
// with the score (the HUD's high score) and the tier chests won, then HOME, the score loop stopped.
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
        using (PlayerRun run = new PlayerRun(MazeBot.MainMenuProfile))
        using (LivePlayer p = new LivePlayer(run))
        {
            // Checking that the menu offers Classic first makes a missing button fail here, not as
            // a wrong screen after the tap.
            Assert.Contains("Classic", Screens.Taps(MazeBot.ToMainMenu(p)));
            Assert.StartsWith("screen: MENU_SCREEN_CLASSIC_INTRO\n", p.Do("tap Classic"));

            // stage 1: the classic HUD (high score, score, the stage), the four ghosts of the arcade
            string game = p.Do("tap PLAY");
            Assert.StartsWith("screen: MENU_SCREEN_INGAME\ntext: 0\ntext: 0\n", game);
            // The expected line is the text entry with both placeholders filled, so a change to
            // GAMEPLAY_STAGE needs no change here.
            Assert.Contains("text: " + txt.GAMEPLAY_STAGE.str.Replace("$X$", "1").Replace("$Y$", "255") + "\n", game);
            // Each ghost prints one line starting "ghost <name>: ", so this counts the ghosts.
            Assert.Equal(4, Regex.Matches(game, @"\nghost \w+: ").Count);

            // the pause menu, and back to the game
            p.Do("wait 2");
            Assert.StartsWith("screen: MENU_SCREEN_CLASSIC_PAUSE\n", p.Do("tap Pause"));
            Assert.StartsWith("screen: MENU_SCREEN_INGAME\n", p.Do("tap PLAY"));

            // stages 1 and 2 cleared: each a tier chest (stages 1-3 are chest stages), shown as the maze blinks
            List<string> played = MazeBot.Play(p, "Classic", x => x.Contains("text: " + txt.GAMEPLAY_STAGE.str.Replace("$X$", "3").Replace("$Y$", "255") + "\n"));
            foreach (string stage in new[] { "1", "2" })
            {
                string stageText = "text: " + txt.GAMEPLAY_STAGE.str.Replace("$X$", stage).Replace("$Y$", "255") + "\n";
                // The chest must appear in the same output that has no pellets left.
                Assert.Contains(played, x => x.Contains(stageText) && x.Contains("\npellets left: 0\n") && x.Contains("\nclassic tier chest\n"));
            }
            // No chest may show while pellets remain.
            Assert.DoesNotContain(played, x => x.Contains("\nclassic tier chest\n") && !x.Contains("\npellets left: 0\n"));

            // stage 3, left to the ghosts: game over, the continue popup declined, the results with the score as high score
            string over = p.Do("wait 1");
            // At most 60 more seconds, so a game that never ends fails the assert below instead of
            // hanging.
            for (int i = 0; i < 60 && !over.StartsWith("screen: MENU_POPUP_CONTINUE"); i++)
            {
                over = p.Do("wait 1");
            }
            Assert.StartsWith("screen: MENU_POPUP_CONTINUE (over MENU_SCREEN_INGAME)\n", over);
            Assert.Contains("\nmaze text: GAME OVER\n", over);
            string score = Regex.Match(over, @"\nscore: (\d+)\n").Groups[1].Value;
            // Under the popup the HUD shows this score twice, because a new player's first score
            // is also the high score.
            Assert.StartsWith("screen: MENU_SCREEN_INGAME\ntext: " + score + "\ntext: " + score + "\n", over.Replace("MENU_POPUP_CONTINUE (over MENU_SCREEN_INGAME)", "MENU_SCREEN_INGAME"));
            string results = p.Do("tap Close");
            Assert.StartsWith("screen: MENU_SCREEN_CLASSIC_RESULTS\n", results);
            // At most 10 seconds for the count-up to reach the score.
            for (int i = 0; i < 10 && !results.Contains("text: " + score + "\n"); i++)
            {
                results = p.Do("wait 1");                                       // the score counts up
            }
            Assert.Contains("text: " + score + "\n", results);
            Assert.Contains("text: " + txt.STAGE_NO_COMPLETED.str.Replace("$X$", "2") + "\ntext: x2\n", results);   // two tier chests won
            // The score loop plays on the results, and HOME must stop it (checked below).
            Assert.Contains("soundScoreLoop", results);

            // the chests opened, each gift, then the rewards recap and HOME: the main menu, the score loop stopped with the results
            string gift = p.Do("tap ChestsReceived");
            // Each Chest tap shows the next gift. HOME is offered once all are opened, within at
            // most 10 rounds.
            for (int i = 0; i < 10 && !Screens.Taps(gift).Contains("HOME"); i++)
            {
                p.Do("wait 1");
                gift = p.Do("tap Chest");
            }
            string home = p.Do("tap HOME");
            Assert.StartsWith("screen: MENU_SCREEN_MAIN\n", home);
            Assert.DoesNotContain("soundScoreLoop", home);
            // Exceptions logged by the player fail the test even when every screen was right.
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
        using (PlayerRun run = new PlayerRun(MazeBot.MainMenuProfile))
        using (LivePlayer p = new LivePlayer(run))
        {
            Assert.Contains("Classic", Screens.Taps(MazeBot.ToMainMenu(p)));
            string intro = p.Do("tap Classic");
            Assert.StartsWith("screen: MENU_SCREEN_CLASSIC_INTRO\n", intro);
            Assert.Contains("text: " + txt.NEXT_CHEST.str + "\ntext: " + txt.STAGE_NO.str.Replace("$X$", "1") + "\ntext: 1\ntext: x1\n", intro);
            Assert.Contains("text: " + txt.CLASSIC_INTRO_PLAY_HINT.str + "\n", intro);
            // The whole tap list in order, so any added or moved button changes this line.
            Assert.Contains("tap: ClassicIntroMenu, STAMINA_SAGA, STAMINA_TOURNAMENT, QUARTERS, DIAMONDS, NextChest, Left, Right, BACK, PLAY\n", intro);
            // With only stage 1 unlocked, Right stays on stage 1.
            Assert.Contains("text: " + txt.STAGE_NO.str.Replace("$X$", "1") + "\ntext: 1\n", p.Do("tap Right"));

            string tiers = p.Do("tap NextChest");
            Assert.StartsWith("screen: MENU_POPUP_CLASSIC_CHESTS_INFO (over MENU_SCREEN_CLASSIC_INTRO)\n", tiers);
            string complete = "text: " + txt.CLASSIC_CHEST_COMPLETE_INFO.str;
            // Tiers are listed from 3 down to 1, before the Close button.
            Assert.Contains("text: " + txt.CLASSIC_CHESTS_INFO_POPUP_TITLE.str + "\n" + complete.Replace("$X$", "3") + "\n" + complete.Replace("$X$", "2") + "\n"
                + complete.Replace("$X$", "1") + "\ntap: Close\n", tiers);
            Assert.StartsWith("screen: MENU_SCREEN_CLASSIC_INTRO\n", p.Do("tap Close"));

            // The third number on the intro, read before any play, is the quarter count.
            string quarters = Regex.Match(intro, "^screen: [^\n]*\ntext: \\d+\ntext: \\d+\ntext: (\\d+)\n").Groups[1].Value;
            string game = p.Do("tap PLAY");
            Assert.StartsWith("screen: MENU_SCREEN_INGAME\n", game);
            Assert.Matches("text: " + txt.GAMEPLAY_STAGE.str.Replace("$X$", "1").Replace("$Y$", "\\d+") + "\n", game);
            string s = Leave(p, txt);
            // Play spends one quarter, and abandoning does not give it back.
            Assert.Matches("^screen: MENU_SCREEN_CLASSIC_INTRO\ntext: \\d+\ntext: \\d+\ntext: " + (int.Parse(quarters) - 1) + "\n", s);
            // Plays and abandons until Play stops starting a game, with 30 rounds bounding the
            // loop.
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
            // After Refill the intro shows the pack's 3 quarters.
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
        // The confirm button is tapped by its text, so this follows ABANDON_GAME_YES.
        p.Do("tap " + txt.ABANDON_GAME_YES.str);
        return p.Do("tap Classic");
    }
}
