// Gameplay jobs 2 to 5 (the level itself), played in saga level 1, where a first launch goes straight away: swipes steer
// Pac-Man and pellets score; the power pellet of stage 2, the blue ghost eaten, its eyes going home, a life lost.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class GameplayTests
{
    // Jobs 2, 3 (and the HUD, menus job 5): Pac-Man sets off left along the bottom corridor eating its pellets (10 points
    // each). A swipe up under the wall does not take him through it: he keeps going and turns up at the first opening (the
    // left corridor); a swipe right there is kept until the corridor of row 3 opens on the right.
    [Fact]
    public void SwipesSteerPacManAlongTheCorridorsAndPelletsScore()
    {
        using (PlayerRun player = new PlayerRun())
        {
            // The first screen is the one at launch; after that there is one screen per command,
            // so s[k] is the screen after the k-th command.
            List<string> s = Screens.Of(player.Run("tap TitleScreen", "wait 0.7", "swipe up", "wait 0.1", "wait 0.8", "swipe right", "wait 0.5"));

            Assert.Matches("score: 0\nlives: 3\npellets left: 37\npacman: row 9 col 4 STARTING", s[1]);
            // 20 points is 2 pellets at 10 each, which matches 37 - 35.
            Assert.Matches("score: 20\nlives: 2\npellets left: 35\npacman: row 9 col 2 MOVING", s[4]);   // under the wall: still on row 9
            // 80 points is 8 pellets eaten, and 37 - 8 leaves 29.
            Assert.Matches("score: 80\nlives: 2\npellets left: 29\npacman: row 4 col 1 MOVING", s[5]);   // up the left corridor
            // 110 points is 11 pellets eaten, and 37 - 11 leaves 26.
            Assert.Matches("score: 110\nlives: 2\npellets left: 26\npacman: row 3 col 3 MOVING", s[7]);  // right at row 3
            Assert.Contains("text: 110\n", s[7]);                                                           // the HUD's score
            Assert.DoesNotContain("[Exception]", player.Errors);
        }
    }

    // Jobs 4, 5: in stage 2 of level 1 (stage 1 played by MazeBot) Pac-Man eats a power pellet: Blinky turns blue (FRIGHTENED)
    // and the hint says to eat him; Pac-Man catches him: 200 points shown where he was, his eyes (DEAD) go back into the nest
    // and he comes out again (EXIT_NEST). Left alone, Pac-Man is caught: a life less, and the hint about losing lives.
    [Fact]
    public void APowerPelletTurnsTheGhostsBlueEatingOneSendsItsEyesHomeAndACatchCostsALife()
    {
        // The texts are read from the game's text data rather than written out, so the test
        // follows edits of the texts.
        TextsData txt = Screens.Texts();
        string hint = "text: " + txt.TUTORIAL_SAGA_LEVEL_1_V2_POWER_PELLET_HINT.str + "\n", caughtHint = "text: " + txt.TUTORIAL_SAGA_LEVEL_1_V2_LOSE_LIFE_HINT.str + "\n";
        using (PlayerRun run = new PlayerRun())
        using (LivePlayer p = new LivePlayer(run))
        {
            MazeBot.StartSagaLevel(p, 1);
            // MazeBot plays stage 1 and goes on into stage 2 until the power pellet hint shows
            // over it. Last() is that popup.
            string popup = MazeBot.Play(p, MazeBot.SagaGame(1), x => x.Contains(hint) && x.Contains("text: STAGE 2/3\n")).Last();
            // Output is marked here so that play holds only later screens. The popup is then put
            // at index 0, so every later screen has an index above 0.
            int from = p.Output.Length;
            p.Do("tap HintOk");
            MazeBot.Play(p, MazeBot.SagaGame(1), x => x.Contains("\npoints: 200\n"), chase: "BLINKY");
            string left = "";
            // This waits up to 300 × 0.1 s, that is 30 s of game time, for a ghost to catch
            // Pac-Man.
            for (int i = 0; i < 300 && !left.Contains(caughtHint); i++)
            {
                left = p.Do("wait 0.1");                                       // Pac-Man left alone
            }
            p.Do("tap HintOk");
            p.Do("wait 3");
            List<string> play = Screens.Of(p.Output.ToString(from, p.Output.Length - from));
            play.Insert(0, popup);

            Assert.StartsWith("screen: MENU_POPUP_TUTORIAL_GAMEPLAY (over MENU_SCREEN_INGAME)\n", play[0]);
            Assert.Contains(hint, play[0]);
            Assert.Matches(@"ghost BLINKY: row \d+ col \d+ FRIGHTENED IN_MAZE\n", play[0]);
            // The lives shown at the popup. The screens after the catch must show one fewer.
            string lives = Regex.Match(play[0], @"lives: (\d+)\n").Groups[1].Value;

            int eaten = play.FindIndex(x => x.Contains("\npoints: 200\n"));
            Assert.True(eaten > 0, "Blinky eaten for 200 points");
            Assert.Matches(@"ghost BLINKY: row \d+ col \d+ DEAD", play[eaten]);
            Assert.Contains(play.Skip(eaten), x => Regex.IsMatch(x, @"ghost BLINKY: row \d+ col \d+ DEAD ENTER_NEST\n"));
            // The search starts at the eaten screen, so a NORMAL EXIT_NEST seen before Blinky was
            // eaten does not count.
            int back = play.FindIndex(eaten, x => Regex.IsMatch(x, @"ghost BLINKY: row \d+ col \d+ NORMAL EXIT_NEST\n"));
            Assert.True(back > eaten, "Blinky back out of the nest");

            int caught = play.FindIndex(back, x => x.Contains(caughtHint));
            Assert.True(caught > back, "Pac-Man caught");
            Assert.Contains(play.Skip(caught), x => x.Contains("lives: " + (int.Parse(lives) - 1) + "\n"));
            Assert.DoesNotContain("[Exception]", p.Errors.ToString());
        }
    }
}
