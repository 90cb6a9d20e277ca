// Gameplay jobs 8 to 18: the fruits, and the objects of the mazes, met along the saga road as a user meets them (the levels
// played by MazeBot, the menus between them tapped).
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class MazeObjectsTests
{
    // The wallet on a level intro's top bar: saga energy, tournament energy, quarters, diamonds.
    static int Diamonds(string intro) => int.Parse(Regex.Match(intro, @"^screen: [^\n]*\ntext: \d+\ntext: \d+\ntext: \d+\ntext: (\d+)\n").Groups[1].Value);

    // Jobs 8, 9, 18: level 1's cherry shows after 10 pellets at its place and in the fruits row; eaten, it scores 100 and drops its
    // reward (10 diamonds, the level's m_arrIngameDropRewards), paid with the level won (30 diamonds at first, the score
    // chest's gifts on top). Level 3: the moving fruit runs about the maze (after 8 pellets, announced by its variation
    // hint), the bad fruit comes after 20 pellets; caught, it makes Pac-Man sick (he eats nothing for a while).
    [Fact]
    public void FruitsAppearScoreDropRewardsAndMove()
    {
        TextsData txt = Screens.Texts();
        using (PlayerRun run = new PlayerRun())
        using (LivePlayer p = new LivePlayer(run))
        {
            MazeBot.StartSagaLevel(p, 1);
            List<string> level1 = MazeBot.Play(p, MazeBot.SagaGame(1));
            // The first screen on which the cherry is shown, so the pellet count below is the one
            // at the moment it appears.
            string fruit = level1.First(x => x.Contains("\nobject FRUIT: "));
            // The cherry is due after 10 pellets, so the first screen showing it must already have
            // 27 left.
            Assert.Contains("\npellets left: 27\n", fruit);
            Assert.Contains("\nobject FRUIT: row 9 col 5 cherry\n", fruit);
            Assert.Contains("\nfruits: cherry\n", fruit);
            // Only the cherry scores 100 on level 1's way to here, so the first screen with these
            // points is the one where it was eaten.
            string eaten = level1.First(x => x.Contains("\npoints: 100\n"));
            Assert.Contains("\nobject DROP_REWARD__DIAMOND: ", eaten);
            Assert.DoesNotContain("\nobject FRUIT: ", eaten);

            string intro = MazeBot.ToIntro(p, 2);
            Assert.StartsWith("screen: MENU_SCREEN_SAGA_MAZE_INTRO\n", intro);
            // 30 diamonds for the first win plus the cherry's 10 gives 40; the score chest's gifts
            // may add up to 6 more, hence 40 to 46.
            Assert.InRange(Diamonds(intro), 40, 46);

            p.Do("tap HintOk");
            p.Do("tap PIRATE");
            p.Do("tap PLAY");
            MazeBot.Play(p, MazeBot.SagaGame(2));
            intro = MazeBot.ToIntro(p, 3);
            Assert.StartsWith("screen: MENU_SCREEN_SAGA_MAZE_INTRO\n", intro);
            p.Do("tap PLAY");
            // Play stops at the first screen with the bad fruit or with Pac-Man sick, so the last
            // screen is one of the two.
            List<string> level3 = MazeBot.Play(p, MazeBot.SagaGame(3), s => s.Contains("\nobject MOVING_BAD_FRUIT: ") || Regex.IsMatch(s, @"\npacman: [^\n]* sick\n"));
            string moving = level3.Last();
            Assert.Contains(level3, x => x.StartsWith("screen: MENU_POPUP_TUTORIAL_GAMEPLAY_VARIATION") && x.Contains("text: " + txt.TUTORIAL_DESC_GAMEPLAY_VAR_MOVING_FRUIT.str + "\n"));
            // Screens without the moving fruit give an empty match and are dropped; two distinct
            // tiles prove it moved.
            List<string> tiles = level3.Select(x => Regex.Match(x, @"\nobject MOVING_FRUIT: (row \d+ col \d+)").Groups[1].Value).Where(x => x != "").Distinct().ToList();
            Assert.True(tiles.Count >= 2, "the moving fruit moves: " + string.Join(", ", tiles));

            // caught, the bad fruit makes Pac-Man sick: no pellet is eaten while he is (it comes out at the fruit's place
            // in the maze, so when Pac-Man is there he catches it at once)
            string sick = moving.Contains(" sick\n") ? moving
                : MazeBot.Play(p, MazeBot.SagaGame(3), s => s.Contains(" sick\n"), chase: "MOVING_BAD_FRUIT").Last();
            Assert.Matches(@"\npacman: row \d+ col \d+ \w+ sick\n", sick);
            Assert.DoesNotContain("\nobject MOVING_BAD_FRUIT: ", sick);
            // The pellet count while sick, compared 2 seconds later: if it is unchanged and he is
            // still sick, he ate nothing.
            string left = Regex.Match(sick, @"\npellets left: (\d+)\n").Groups[1].Value;
            string later = p.Do("wait 2");
            Assert.Contains(" sick\n", later);
            Assert.Contains("\npellets left: " + left + "\n", later);
        }
    }

    // The points scored between two looks at the screen when an object of this kind was eaten (the first time one went).
    static int Eaten(List<string> screens, string kind)
    {
        // Counts the objects of this kind on one screen; screens[0] must show all of them.
        System.Func<string, int> count = x => Regex.Matches(x, "\nobject " + kind + ": ").Count;
        System.Func<string, int> score = x => int.Parse(Regex.Match(x, @"\nscore: (\d+)\n").Groups[1].Value);
        // The first in-game screen, from index 1 on, with fewer of the kind than the first screen
        // but still at least one, so the first one eaten is found and not the last. If none went,
        // i is -1 and FindLastIndex below throws.
        int i = screens.FindIndex(1, x => x.StartsWith("screen: MENU_SCREEN_INGAME\n") && count(x) > 0 && count(x) < count(screens[0]));
        // The in-game screen just before, so the difference covers only the step in which it went.
        int before = screens.FindLastIndex(i - 1, x => x.StartsWith("screen: MENU_SCREEN_INGAME\n"));
        return score(screens[i]) - score(screens[before]);
    }

    /// <summary>
    /// Every distinct tile a line of this name was seen at, over all the screens.
    /// </summary>
    static List<string> Tiles(List<string> screens, string line) =>
        screens.Select(x => Regex.Match(x, "\n" + line + @": (row \d+ col \d+)").Groups[1].Value).Where(x => x != "").Distinct().ToList();

    // Jobs 10 to 17, along the saga road. Level 1: the tutorial's text over the maze for each stage, the nest door (gone once the
    // stage is cleared), the tunnel arrows shown as Pac-Man nears a tunnel, the points shown where a ghost was eaten.
    // Level 2: fat (20 points) and fast pellets, the bonus-fruit pellet (the fruit's points). Level 3: the hat trigger.
    // Level 4: the static fire turns ghosts blue, the on/off fire and dragon switch on and off (3 s on, 2 s off: the stage's
    // m_nFireOnTime/OffTime), the moving fire patrols the bottom corridor. Level 5: the portal takes
    // Pac-Man across the maze, the vortexes take ghosts across, the speed tiles and the hiding place lie on his way. Level 6:
    // the timer counts down, and when it runs out the level is over (GAME OVER, Pac-Man alive, the continue popup).
    [Fact]
    public void EachMazeObjectBehavesAsItsCodeSays()
    {
        TextsData txt = Screens.Texts();
        using (PlayerRun run = new PlayerRun())
        using (LivePlayer p = new LivePlayer(run))
        {
            MazeBot.StartSagaLevel(p, 1);
            MazeBot.Play(p, MazeBot.SagaGame(1));
            // Taken from the whole output rather than Play's return, so screens printed by
            // StartSagaLevel are included; level[1] below relies on that order.
            List<string> level = Screens.Of(p.Output.ToString());
            foreach (string hint in new[] { txt.TUTORIAL_SAGA_LEVEL_1_V2_STAGE0_HINT.str, txt.TUTORIAL_SAGA_LEVEL_1_V2_STAGE1_HINT.str, txt.TUTORIAL_SAGA_LEVEL_1_V2_STAGE2_HINT.str })
            {
                Assert.Contains(level, x => x.Contains("\nmaze text: " + hint + "\n"));
            }
            Assert.Contains("\nobject NEST_DOOR: row 4 col 4\n", level[1]);
            // Once no pellet is left, the nest door must be gone.
            Assert.Contains(level, x => x.Contains("\npellets left: 0\n") && !x.Contains("\nobject NEST_DOOR: "));
            Assert.Contains(level, x => x.Contains("\nobject TUNNELS_HIGHLIGHT_LEFT: row 5 col 0\n"));
            // A ghost eaten shows its 200 points where it was.
            Assert.Contains(level, x => x.Contains("\npoints: 200\n"));

            MazeBot.StartSagaLevel(p, 2);
            level = MazeBot.Play(p, MazeBot.SagaGame(2));
            Assert.Equal(2, Tiles(level, "object FAT_PELLET").Count);
            Assert.Equal(2, Tiles(level, "object FAST_PELLET").Count);
            // A fat pellet scores 20 and a fast one 10, measured on the step each was first eaten.
            Assert.Equal(20, Eaten(level, "FAT_PELLET"));
            Assert.Equal(10, Eaten(level, "FAST_PELLET"));
            int bonus = level.FindIndex(x => x.Contains("\nobject BONUS_FRUIT_PELLET: row 9 col 6\n"));
            // The first screen after the bonus pellet showed on which it is gone is where it was
            // eaten, and that screen shows the fruit's 100 points.
            int bonusEaten = level.FindIndex(bonus, x => !x.Contains("\nobject BONUS_FRUIT_PELLET: "));
            Assert.Contains("\npoints: 100\n", level[bonusEaten]);

            MazeBot.StartSagaLevel(p, 3);
            level = MazeBot.Play(p, MazeBot.SagaGame(3));
            Assert.Contains(level, x => x.Contains("\nobject UNLOCK_HAT_ZEUS: row 3 col 5\n"));

            MazeBot.StartSagaLevel(p, 4);
            level = MazeBot.Play(p, MazeBot.SagaGame(4));
            Assert.Contains(level, x => Regex.IsMatch(x, @"\nghost \w+: row \d+ col \d+ FRIGHTENED_FIRE "));
            foreach (string fire in new[] { "FIRE__STATIC_BLUE_GHOSTS_ON_OFF: row 3 col 6", "FIRE__STATIC_KILL_GHOSTS_ON_OFF: row 2 col 5" })
            {
                Assert.Contains(level, x => x.Contains("\nobject " + fire + " on\n"));
                Assert.Contains(level, x => x.Contains("\nobject " + fire + " off\n"));
            }
            // The plain static fire is on even on its last screen: unlike the on/off fires, it
            // never turns off.
            Assert.Contains("\nobject FIRE__STATIC_BLUE_GHOSTS: row 2 col 4 on\n", level.Last(x => x.Contains("\nobject FIRE__STATIC_BLUE_GHOSTS: ")));
            Assert.True(Tiles(level, "object FIRE__MOVING_BLUE_GHOSTS").Count >= 2, "the moving fire moves");

            MazeBot.StartSagaLevel(p, 5);
            // Play stops with Pac-Man at row 9 col 4; swiping right then down steers him into the
            // portal.
            level = MazeBot.Play(p, MazeBot.SagaGame(5), x => x.Contains("\npacman: row 9 col 4 MOVING"));
            p.Do("swipe right");
            p.Do("swipe down");
            // 15 waits of 0.1 s, 1.5 s in all, let him pass through before the bot takes over and
            // turns him elsewhere.
            for (int i = 0; i < 15; i++)
            {
                level.Add(p.Do("wait 0.1"));                                   // into the portal, before the bot plays on
            }
            level.AddRange(MazeBot.Play(p, MazeBot.SagaGame(5)));
            Assert.Contains(level, x => x.Contains("\nobject PORTAL_1: row 10 col 5 to row 1 col 6\n"));
            // He comes out at row 1 col 6, the portal's target shown above.
            Assert.Contains(level, x => Regex.IsMatch(x, @"\npacman: row 1 col 6 MOVING portal (EXIT|ENTER)"));
            Assert.Contains(level, x => Regex.IsMatch(x, @"\nghost \w+: row 3 col (3|8) \w+ IN_MAZE vortex EXIT"));
            Assert.Contains(level, x => x.Contains("\nobject SPEED_BUMP: row 5 col 2\n") && x.Contains("\nobject SPEED_HIGH: row 5 col 9\n"));
            Assert.Contains(level, x => x.Contains("\npacman: row 5 col 2 "));
            Assert.Contains(level, x => Regex.IsMatch(x, @"\npacman: row 9 col 6 \w+ under HIDING_PLACE\n"));

            // level 6, played only to keep away from the ghosts: the time runs out
            MazeBot.StartSagaLevel(p, 6);
            // With continues off, the continue popup is left open as the last screen; fleeing
            // keeps him alive until the timer ends.
            level = MazeBot.Play(p, MazeBot.SagaGame(6), continues: false, flee: true);
            string over = level.Last();
            Assert.Contains(level, x => x.Contains("\ntimer: 24\n"));
            Assert.Contains(level, x => x.Contains("\ntimer: 10\n"));
            Assert.StartsWith("screen: MENU_POPUP_CONTINUE (over MENU_SCREEN_INGAME)\n", over);
            Assert.Contains("\nmaze text: GAME OVER\n", over);
            Assert.Contains("\ntimer: 0\n", over);
            Assert.DoesNotMatch(@"\npacman: [^\n]*DYING", over);                  // the time ran out, not his last life
            Assert.DoesNotContain("[Exception]", p.Errors.ToString());

            // each variation the saved profile marks seen was shown (those new in one maze one at a time, over the maze loads)
            p.Do("quit");
            List<string> shown = Screens.Of(p.Output.ToString()).Where(x => x.StartsWith("screen: MENU_POPUP_TUTORIAL_GAMEPLAY_VARIATION")).ToList();
            // Only the variation tutorials, MOVING_FRUIT to TIMED_LEVEL, with a count of 0 are
            // taken as seen.
            List<ETutorialType> seen = ServicesTests.ReadProfile(run).m_arrTutorialEntities.Where(t => t.m_eType >= ETutorialType.MOVING_FRUIT && t.m_eType <= ETutorialType.TIMED_LEVEL && t.m_nCount == 0).Select(t => t.m_eType).ToList();
            Assert.NotEmpty(seen);
            foreach (ETutorialType t in seen)
            {
                // The text's field is found by the enum name, so each type in the range needs a
                // matching TUTORIAL_DESC_GAMEPLAY_VAR_ field. Only the part before the first '$'
                // is compared, because placeholders are filled in on screen.
                string desc = ((TextEntity)typeof(TextsData).GetField("TUTORIAL_DESC_GAMEPLAY_VAR_" + t).GetValue(txt)).str.Split('$')[0];
                Assert.Contains(shown, x => x.Contains("\ntext: " + desc));
            }
        }
    }
}
