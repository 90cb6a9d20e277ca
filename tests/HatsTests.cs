// Gameplay jobs 19 to 24 (the hats in play), along the saga road from a first launch (MazeBot): each hat found in a maze
// unlocks with its popup and comes pre-charged; a hat charges as pellets are eaten (the HUD's hat widget) and, charged, does
// what its code says: the pirate drops a parrot, Zeus stuns the ghosts, the magician stacks a spell and casts it at a ghost
// in line, the alien drops a mine. The intro's hat choice starts a level with that hat.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class HatsTests
{
    // The hat found: its tile, then its popup over the game with the hat selected and pre-charged (HatsGlobalsData's
    // m_nNbOfPelletsAfterUnlock of the charge, e.g. "10/15").
    static void Found(List<string> level, string hat, string charge)
    {
        // This is the first screen that shows the hat's unlock tile.
        int found = level.FindIndex(x => x.Contains("\nobject UNLOCK_HAT_" + hat + ": "));
        // Math.Max keeps the start index at 0 when the tile was never seen. A start of -1 would
        // make FindIndex throw, and the assert below reports the miss instead.
        int popup = level.FindIndex(System.Math.Max(found, 0), x => x.StartsWith("screen: MENU_POPUP_HAT_INTRO (over MENU_SCREEN_INGAME)\n"));
        Assert.True(found >= 0 && popup > found, hat + " found");
        // The magician's line ends with its spell count, so " spells 0" is optional.
        Assert.Matches("\nhat: HAT_" + hat + " charge " + charge + "( spells 0)?\n", level[popup]);
    }

    [Fact]
    public void HatsFoundInTheMazesUnlockChargeWithPelletsAndAct()
    {
        using (PlayerRun run = new PlayerRun())
        using (LivePlayer p = new LivePlayer(run))
        {
            // level 1, stage 3: the pirate hat; the HUD's widget shows 10/15, at 15 pellets a parrot drops and the charge restarts
            MazeBot.StartSagaLevel(p, 1);
            List<string> level = MazeBot.Play(p, MazeBot.SagaGame(1));
            Found(level, "PIRATE", "10/15");
            int popup = level.FindIndex(x => x.StartsWith("screen: MENU_POPUP_HAT_INTRO"));
            // The first in-game screen after the popup starts with the HUD widget's charge, which
            // is the pre-charge.
            Assert.StartsWith("screen: MENU_SCREEN_INGAME\ntext: 10/15\n", level[level.FindIndex(popup, x => x.StartsWith("screen: MENU_SCREEN_INGAME\n"))]);
            int parrot = level.FindIndex(popup, x => x.Contains("\nobject HAT_PIRATE__PARROT: "));
            Assert.True(parrot > popup, "a parrot dropped");
            Assert.Contains("\nhat: HAT_PIRATE charge 0/15\n", level[parrot]);
            // Before the parrot the charge counts up to 14/15. At 15 the parrot drops and the
            // charge goes back to 0/15.
            Assert.Contains(level.Skip(popup).Take(parrot - popup), x => x.Contains("\nhat: HAT_PIRATE charge 14/15\n"));

            // level 2: the intro's tutorial picks the pirate hat; the level starts with it, uncharged, and drops parrots
            string game = MazeBot.StartSagaLevel(p, 2);
            Assert.Contains("\nhat: HAT_PIRATE charge 0/15\n", game);
            level = MazeBot.Play(p, MazeBot.SagaGame(2));
            Assert.Contains(level, x => x.Contains("\nobject HAT_PIRATE__PARROT: "));
            // a parrot waits idle and freezes the first ghost that walks into it
            Assert.Contains(level, x => Regex.IsMatch(x, @"\nghost \w+: row \d+ col \d+ FRIGHTENED_PARROT "));

            // level 3: Zeus found; charged, Pac-Man's lightning stuns the ghosts
            MazeBot.StartSagaLevel(p, 3);
            level = MazeBot.Play(p, MazeBot.SagaGame(3));
            Found(level, "ZEUS", "10/15");
            string stun = level.First(x => x.Contains(" zeus stun\n"));
            Assert.Contains("\nhat: HAT_ZEUS charge 0/15\n", stun);
            Assert.Matches(@"\nghost \w+: row \d+ col \d+ \w+ IN_MAZE stunned\n", stun);

            // level 4: the magician found; charged, a spell is stacked
            MazeBot.StartSagaLevel(p, 4);
            level = MazeBot.Play(p, MazeBot.SagaGame(4));
            // The magician is pre-charged 5 of 10, and the others 10 of 15.
            Found(level, "MAGICIAN", "5/10");
            // A full charge stacks one spell and starts the charge again from 0.
            Assert.Contains(level, x => x.Contains("\nhat: HAT_MAGICIAN charge 0/10 spells 1\n"));

            // level 5 with the magician picked in the intro: a spell stacked is cast at a ghost in line with Pac-Man
            game = MazeBot.StartSagaLevel(p, 5, "HAT_MAGICIAN");
            Assert.Contains("\nhat: HAT_MAGICIAN charge 0/10 spells 0\n", game);
            Assert.Contains(MazeBot.Play(p, MazeBot.SagaGame(5)), x => x.Contains("\nobject HAT_MAGICIAN__SPELL: "));

            // level 6: the alien found; charged, a mine on Pac-Man's tile, which waits and traps the ghost that steps on it (Pac-Man
            // keeps by the mine)
            MazeBot.StartSagaLevel(p, 6);
            // Play stops as soon as the mine shows. The next Play chases it, so Pac-Man stays by
            // the mine until a ghost steps on it.
            level = MazeBot.Play(p, MazeBot.SagaGame(6), until: x => x.Contains("\nobject HAT_ALIEN__MINE: "));
            Found(level, "ALIEN", "10/15");
            Assert.Contains("\nhat: HAT_ALIEN charge 0/15\n", level.Last());
            // 1000 steps of 0.05 s gives up to 50 s of game time.
            level = MazeBot.Play(p, MazeBot.SagaGame(6), until: x => x.Contains(" FRIGHTENED_KILLED_BY_MINE "), chase: "HAT_ALIEN__MINE", maxSteps: 1000);
            Assert.Matches(@"\nghost \w+: row \d+ col \d+ FRIGHTENED_KILLED_BY_MINE ", level.Last());
            Assert.DoesNotContain("[Exception]", p.Errors.ToString());
        }
    }
}
