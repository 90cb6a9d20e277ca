// The saga road and the level bot, as a user plays them: the menus between the levels tapped, and each level played from
// the screen. Every 0.05 s the bot reads the maze on screen (Pac-Man's tile, the ghosts, the fires, the fruits) and swipes
// along the shortest way to the nearest thing to eat that he reaches well before any ghost that is not blue (a ghost goes on
// ahead, it does not turn back), not through fires or portals; with no such way, toward the tile the ghosts reach last.
// What there is to eat comes from the stage's maze data (src/Data), as the player sees it drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;

public static class MazeBot
{
    /// <summary>
    /// Rows count down the screen, so up is row - 1.
    /// </summary>
    static readonly (string name, int dr, int dc)[] Dirs = { ("up", -1, 0), ("down", 1, 0), ("left", 0, -1), ("right", 0, 1) };
    /// <summary>
    /// The hat's unlock trigger counts as food so the bot walks onto the hat's tile.
    /// </summary>
    static readonly int[] Food = { (int)EInteractiveObjectType.PELLET, (int)EInteractiveObjectType.POWER_PELLET, (int)EInteractiveObjectType.FAT_PELLET,
        (int)EInteractiveObjectType.FAST_PELLET, (int)EInteractiveObjectType.BONUS_FRUIT_PELLET, (int)EInteractiveObjectType.UNLOCK_HAT_TRIGGER };
    /// <summary>
    /// Static fires are kept off, like portals.
    /// </summary>
    static readonly int[] Fires = { (int)EInteractiveObjectType.FIRE__STATIC_BLUE_GHOSTS, (int)EInteractiveObjectType.FIRE__STATIC_BLUE_GHOSTS_ON_OFF,
        (int)EInteractiveObjectType.FIRE__STATIC_KILL_GHOSTS_ON_OFF };

    // The profile (the files the game saved) of a new player who has just reached the main menu: made once per test run by
    // playing the first launch, saga levels 1 and 2 won and the map's home button, then closing the app. A test starts from
    // a copy of it (new PlayerRun(MazeBot.MainMenuProfile)): the title leads to the main menu, its free chest ready.
    static readonly Lazy<string> s_mainMenu = new Lazy<string>(() =>
    {
        PlayerRun run = new PlayerRun();
        // Every later test copies this run's folder, so it is kept until the test process exits.
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => run.Dispose();
        using (LivePlayer p = new LivePlayer(run))
        {
            StartSagaLevel(p, 1);
            Play(p, SagaGame(1));
            StartSagaLevel(p, 2);
            Play(p, SagaGame(2));
            // After level 2 the map's home button is the only way to the main menu.
            if (!Home(p).StartsWith("screen: MENU_SCREEN_MAIN\n"))
            {
                throw new InvalidOperationException("the saga road did not reach the main menu:\n" + p.Output);
            }
        }
        // The LivePlayer has quit the app by now, so the folder holds the saved profile.
        return run.DataPath;
    });

    public static string MainMenuProfile => s_mainMenu.Value;

    // On a copy of MainMenuProfile: the title, then the main menu's onboarding (its free chest opened, Saga, back home).
    // Returns the main menu as it is from then on.
    public static string ToMainMenu(LivePlayer p)
    {
        p.Do("tap TitleScreen");
        OpenFreeChest(p);
        p.Do("tap Saga");
        p.Do("wait 3");
        return p.Do("tap BACK");
    }

    // The first launch: the title, saga level 1 played and won, its results: the saga map.
    public static string ToMapAfterLevel1(LivePlayer p)
    {
        StartSagaLevel(p, 1);
        Play(p, SagaGame(1));
        return Next(p);
    }

    // The intro of saga level `level` (2..6 along the road), from the win results of the level before, as a new player goes:
    // the results' chest and Next, the map (after level 2 it sends the player home once: the main menu's free chest, then
    // Saga; after level 3 the first world's epic chest opens), the level's button (its number, or its variation icon).
    public static string ToIntro(LivePlayer p, int level)
    {
        // Only for level 3 does the road go home first: after level 2 the map sends the player to
        // the main menu's free chest.
        if (level == 3)
        {
            Home(p);
            OpenFreeChest(p);
            p.Do("tap Saga");
        }
        else
        {
            Next(p);
        }
        p.Do("wait 3");
        if (level == 4)
        {
            p.Do("wait 3");
            string s = p.Do("tap EpicChest1");
            // Up to 12 rounds. Each round closes a hint, taps TAP TO OPEN, or taps the chest,
            // until the saga map is back.
            for (int i = 0; i < 12 && !s.StartsWith("screen: MENU_SCREEN_SAGA\n"); i++)
            {
                s = p.Do("wait 1");
                if (!s.StartsWith("screen: MENU_SCREEN_SAGA\n"))
                {
                    s = p.Do(s.Contains("tap: HintOk") ? "tap HintOk" : s.Contains("TAP TO OPEN") ? "tap TAP TO OPEN" : "tap Chest");
                }
            }
            p.Do("wait 2");
        }
        // Level 3's button shows its variation icon instead of its number.
        return p.Do("tap " + (level == 3 ? "[variation]" : level.ToString()));
    }

    // Saga level `level` (1..6) started: level 1 by the first launch's title; the others by their intro (see ToIntro), where
    // level 2's tutorial picks the pirate hat and levels that unlock no hat need one picked (`hat`), then Play.
    // Returns the level's first screen.
    public static string StartSagaLevel(LivePlayer p, int level, string hat = "HAT_PIRATE")
    {
        if (level == 1)
        {
            // The title leads to level 1 only on a first launch.
            return p.Do("tap TitleScreen");
        }
        ToIntro(p, level);
        if (level == 2)
        {
            // Level 2's intro tutorial is closed, then the pirate hat is picked.
            p.Do("tap HintOk");
            p.Do("tap PIRATE");
        }
        if (level == 5)
        {
            p.Do("tap " + hat);
        }
        return p.Do("tap PLAY");
    }

    // The win results: waits for the score, opens the score chest and takes its gifts, then Next (the saga map).
    public static string Next(LivePlayer p)
    {
        string s = "";
        // Up to 40 waits of 1 s. Any screen other than the win results is returned as soon as it
        // shows.
        for (int i = 0; i < 40; i++)
        {
            s = p.Do("wait 1");
            if (!s.StartsWith("screen: MENU_SCREEN_SAGA_MAZE_WIN_RESULTS"))
            {
                return s;
            }
            // PLAY is offered once the score chest is done with.
            if (Screens.Taps(s).Contains("PLAY"))
            {
                return p.Do("tap PLAY");
            }
            p.Do(s.Contains("\ntext: TAP TO OPEN\n") ? "tap TAP TO OPEN" : "tap Chest");
        }
        return s;
    }

    // From saga level 2's win results: Next, and the map's home button (its hint): the main menu as a new player first sees it.
    public static string Home(LivePlayer p)
    {
        Next(p);
        p.Do("wait 3");
        return p.Do("tap BACK");
    }

    // The main menu's first free chest opened (each gift tapped, the hints closed) until its Saga button is offered.
    public static string OpenFreeChest(LivePlayer p)
    {
        string s = p.Do("tap FreeChest");
        // Up to 5 taps, each closing a hint or tapping the chest, until Saga is offered.
        for (int i = 0; i < 5 && !s.Contains("tap: Saga"); i++)
        {
            s = p.Do(s.Contains("tap: HintOk") ? "tap HintOk" : "tap Chest");
        }
        return s;
    }

    // The game maze (GameMazeData name) of saga level `level` (1.. along the road: the worlds' levels in order).
    public static string SagaGame(int level)
    {
        // Levels are counted across worlds in order. For example, with worlds of 6 and 10 levels,
        // level 8 is the second world's level 2. A level past the last world's end throws.
        foreach (JsonElement world in Json("WorldListData").GetProperty("m_arrWorldEntityList").EnumerateArray())
        {
            JsonElement levels = Json("SagaMazesListData." + world.GetProperty("m_arrLevels").GetProperty("name").GetString()).GetProperty("m_arrSagaMazeEntityList");
            if (level <= levels.GetArrayLength())
            {
                return levels[level - 1].GetProperty("m_pGameMazeData").GetProperty("name").GetString();
            }
            level -= levels.GetArrayLength();
        }
        throw new ArgumentOutOfRangeException(nameof(level));
    }

    // Plays the level of the game maze `game` (e.g. SagaGame(2), or "Classic") from the screen shown now until the game is
    // left (results, or a continue popup when `continues` is false) or `until` holds for the screen; returns the screens
    // shown meanwhile (the last one: where it stopped). Tutorial hints and the hat popup are closed with OK, a game over
    // takes the continue. With `flee`, Pac-Man only keeps away from the ghosts (to let a timed level's time run out); with
    // `chase`, he heads for what that line of the screen names (e.g. MOVING_BAD_FRUIT, BLINKY) instead of the pellets.
    public static List<string> Play(LivePlayer p, string game, Func<string, bool> until = null, bool continues = true, int maxSteps = 6000, bool flee = false, string chase = null)
    {
        // stage starts at -1 so the first screen read loads its maze.
        int from = p.Output.Length, stage = -1, width = 0, height = 0;
        bool[] walk = null;
        (int, int) nestExit = (0, 0);
        // food is what the bot counts as still to eat. mazeFood is the stage's full set, kept to
        // fill food again.
        HashSet<(int, int)> food = new HashSet<(int, int)>(), mazeFood = new HashSet<(int, int)>(), blocked = new HashSet<(int, int)>();
        // where each thing on the maze was at the last look, and the tile it came from
        Dictionary<string, (int, int)> seenAt = new Dictionary<string, (int, int)>(), cameFrom = new Dictionary<string, (int, int)>();
        string swiped = null;
        // the tiles next to a tile, through the tunnels at the maze's sides
        Func<(int r, int c), IEnumerable<(string, (int, int))>> next = x => Dirs.Select(d => (d.name, (x.r + d.dr, (x.c + d.dc + width) % width)))
            .Where(y => y.Item2.Item1 >= 0 && y.Item2.Item1 < height && walk[y.Item2.Item1 * width + y.Item2.Item2]);
        for (int step = 0; step < maxSteps; step++)
        {
            // One step is 0.05 s of game time.
            string s = p.Do("wait 0.05");
            if (until != null && until(s))
            {
                break;
            }
            if (s.StartsWith("screen: MENU_POPUP_TUTORIAL_GAMEPLAY") || s.StartsWith("screen: MENU_POPUP_HAT_INTRO")
                || (s.StartsWith("screen: MENU_POPUP_CONTINUE") && continues))
            {
                p.Do(s.StartsWith("screen: MENU_POPUP_TUTORIAL_GAMEPLAY") ? "tap HintOk" : s.StartsWith("screen: MENU_POPUP_HAT_INTRO") ? "tap OK" : "tap Continue");
                // The popup's answer is not a maze screen, so the loop reads the next one.
                continue;
            }
            if (!s.StartsWith("screen: MENU_SCREEN_INGAME"))
            {
                // Results, or a continue popup when continues is false, end the play.
                break;
            }
            Match st = Regex.Match(s, @"\ntext: STAGE (\d+)/\d+\n");
            // Stage numbers on screen count from 1, so "STAGE 2/3" is stage 1. A maze with no
            // stage text is stage 0.
            if ((st.Success ? int.Parse(st.Groups[1].Value) - 1 : 0) != stage)
            {
                // a new stage: its maze, what there is to eat, the fires and portals to keep off
                stage = st.Success ? int.Parse(st.Groups[1].Value) - 1 : 0;
                JsonElement maze = Maze(game, stage);
                width = maze.GetProperty("m_nWidth").GetInt32();
                height = maze.GetProperty("m_nHeight").GetInt32();
                JsonElement[] tiles = maze.GetProperty("m_arrTilesData").EnumerateArray().ToArray();
                // walk is indexed row * width + column.
                walk = tiles.Select(t => t.GetProperty("m_eTileType").GetInt32() != (int)StageMazeTileData.ETileType.WALL).ToArray();
                // A ghost inside the nest is counted as coming out at the tile above the left
                // door.
                nestExit = (maze.GetProperty("m_pNestDoorLeft").GetProperty("m_nRowPosition").GetInt32() - 1, maze.GetProperty("m_pNestDoorLeft").GetProperty("m_nColumnPosition").GetInt32());
                mazeFood.Clear();
                blocked.Clear();
                for (int i = 0; i < tiles.Length; i++)
                {
                    foreach (JsonElement o in tiles[i].GetProperty("m_arrInteractiveObjects").EnumerateArray())
                    {
                        (Food.Contains(o.GetInt32()) ? mazeFood : Fires.Contains(o.GetInt32()) ? blocked : new HashSet<(int, int)>()).Add((i / width, i % width));
                    }
                }
                foreach (JsonElement portal in maze.GetProperty("m_arrPortalPositionStartDataList").EnumerateArray().Concat(maze.GetProperty("m_arrPortalPositionEndDataList").EnumerateArray()))
                {
                    // A tile index becomes a row and column. For example, with width 19, index 40
                    // is row 2, column 2.
                    blocked.Add((portal.GetProperty("m_nTileIDX").GetInt32() / width, portal.GetProperty("m_nTileIDX").GetInt32() % width));
                }
                food = new HashSet<(int, int)>(mazeFood);
                seenAt.Clear();
                cameFrom.Clear();
            }

            // Pac-Man, the targets, and the chasers: the ghosts that are not blue, the moving fire and the bad fruit
            Dictionary<string, (int, int)> at = new Dictionary<string, (int, int)>();
            List<string> chasers = new List<string>();
            HashSet<(int, int)> targets = new HashSet<(int, int)>();
            foreach (Match m in Regex.Matches(s, @"\n(pacman|ghost \w+|object \w+): row (\d+) col (\d+)([ \w]*)"))
            {
                string name = m.Groups[1].Value;
                // The suffix counts the keys already taken with this name, so Pac-Man is "pacman0"
                // and a second ghost of one name gets 1. Each thing keeps its key from one look to
                // the next.
                name += at.Keys.Count(k => k.StartsWith(name));
                (int, int) tile = (int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value));
                at[name] = tile;
                // cameFrom changes only when the thing has moved, so a ghost standing still keeps
                // the tile it came from.
                if (seenAt.TryGetValue(name, out (int, int) was) && was != tile)
                {
                    cameFrom[name] = was;
                }
                seenAt[name] = tile;
                string what = m.Groups[1].Value + ":" + m.Groups[4].Value + " ";
                if (chase != null ? Regex.IsMatch(what, "^(object|ghost) " + chase + ":") : Regex.IsMatch(what, "^object (FRUIT|MOVING_FRUIT):"))
                {
                    targets.Add(tile);
                }
                else if (Regex.IsMatch(what, "^(ghost \\w+: NORMAL (IN_MAZE|EXIT_NEST) |object (FIRE__MOVING_BLUE_GHOSTS|MOVING_BAD_FRUIT):)") && !what.Contains(" hidden "))
                {
                    chasers.Add(name);
                }
            }
            // With no Pac-Man on screen, there is nothing to steer.
            if (!at.TryGetValue("pacman0", out (int r, int c) pac))
            {
                continue;
            }
            food.Remove(pac);
            // The game still has pellets that the bot's list has lost, so the list is refilled
            // from the maze data.
            if (food.Count == 0 && !s.Contains("\npellets left: 0\n"))
            {
                // something was passed by without being eaten: go round again
                food.UnionWith(mazeFood);
                food.Remove(pac);
            }
            // With chase set, only the named thing is a target and the pellets are not.
            if (chase == null)
            {
                targets.UnionWith(food);
            }
            // how soon (in Pac-Man's steps) a chaser can be on each tile: a ghost or the bad fruit goes on ahead (the tile it left
            // is reached the long way, or by a turn back, not before 3 steps), one still leaving the nest comes out of its door; a
            // moving fire is on its tile and about to be on the next ones
            Dictionary<(int, int), double> danger = new Dictionary<(int, int), double>(), ghosts = new Dictionary<(int, int), double>();
            foreach (string c in chasers)
            {
                Dictionary<(int, int), double> d = new Dictionary<(int, int), double>();
                if (c.StartsWith("object FIRE__MOVING"))
                {
                    // The fire's own tile is -1 so it always counts as reached before Pac-Man. Its
                    // neighbours are 0.5.
                    d[at[c]] = -1;
                    foreach ((string _, (int, int) y) in next(at[c]))
                    {
                        d[y] = 0.5;
                    }
                }
                else
                {
                    // A chaser on a wall tile is in the nest.
                    bool inNest = !walk[at[c].Item1 * width + at[c].Item2];
                    (int, int)? back = !inNest && cameFrom.TryGetValue(c, out (int, int) b) ? b : null;
                    foreach (KeyValuePair<(int, int), int> t in Distances(inNest ? nestExit : at[c], next, back))
                    {
                        // Distance - 0.5 makes a tie count for the chaser. The tile behind is
                        // capped at 3 steps, and a ghost in the nest adds 2. For example, a ghost
                        // 4 tiles away has 3.5.
                        d[t.Key] = (t.Key == back ? Math.Min(t.Value, 3) : t.Value) + (inNest ? 2 : 0) - 0.5;
                    }
                }
                foreach (KeyValuePair<(int, int), double> t in d)
                {
                    // danger keeps the nearest chaser for each tile. ghosts does the same without
                    // the moving fire, for the try that walks past it.
                    danger[t.Key] = Math.Min(danger.GetValueOrDefault(t.Key, double.MaxValue), t.Value);
                    if (!c.StartsWith("object FIRE__MOVING"))
                    {
                        ghosts[t.Key] = Math.Min(ghosts.GetValueOrDefault(t.Key, double.MaxValue), t.Value);
                    }
                }
            }

            // the way: to the nearest target through tiles Pac-Man reaches well before any chaser (else past the moving fire),
            // else to the tile they reach last
            List<string> way = (flee ? null : Way(pac, targets, next, blocked, danger, 3) ?? Way(pac, targets, next, blocked, danger, 2)
                ?? Way(pac, targets, next, blocked, ghosts, 2)) ?? Way(pac, null, next, blocked, danger, 1);
            // A swipe is sent only when the direction changes, or again when Pac-Man is WAITING on
            // his tile and did not take the last one.
            if (way.Count > 0 && (way[0] != swiped || s.Contains("\npacman: row " + pac.r + " col " + pac.c + " WAITING")))
            {
                swiped = way[0];
                p.Do("swipe " + swiped);
            }
        }
        return Screens.Of(p.Output.ToString(from, p.Output.Length - from));
    }

    // How many steps from this tile to each tile (not through `back` first).
    static Dictionary<(int, int), int> Distances((int, int) from, Func<(int r, int c), IEnumerable<(string, (int, int))>> next, (int, int)? back)
    {
        Dictionary<(int, int), int> dist = new Dictionary<(int, int), int> { { from, 0 } };
        Queue<(int, int)> queue = new Queue<(int, int)>();
        queue.Enqueue(from);
        while (queue.Count > 0)
        {
            (int, int) x = queue.Dequeue();
            foreach ((string _, (int, int) y) in next(x))
            {
                // The tile left behind is barred only as the first step, so it can still be
                // reached the long way.
                if (!dist.ContainsKey(y) && !(x == from && y == back))
                {
                    dist[y] = dist[x] + 1;
                    queue.Enqueue(y);
                }
            }
        }
        return dist;
    }

    // Whether Pac-Man, on this tile after `steps` steps, can go on 3 more steps ahead of the chasers (not into a dead end).
    static bool Escapes((int, int) from, int steps, Func<(int r, int c), IEnumerable<(string, (int, int))>> next, HashSet<(int, int)> blocked, Dictionary<(int, int), double> danger, int margin)
    {
        Dictionary<(int, int), int> seen = new Dictionary<(int, int), int> { { from, steps } };
        Queue<(int, int)> queue = new Queue<(int, int)>();
        queue.Enqueue(from);
        while (queue.Count > 0)
        {
            (int, int) x = queue.Dequeue();
            // 3 steps past the arrival is enough to count as getting away.
            if (seen[x] >= steps + 3)
            {
                return true;
            }
            foreach ((string _, (int, int) y) in next(x))
            {
                // 99 stands for a tile no chaser reaches.
                if (!seen.ContainsKey(y) && !blocked.Contains(y) && seen[x] + 1 + margin < danger.GetValueOrDefault(y, 99))
                {
                    seen[y] = seen[x] + 1;
                    queue.Enqueue(y);
                }
            }
        }
        return false;
    }

    // The moves of the shortest way to a target through tiles Pac-Man reaches before any chaser by more than `margin` steps,
    // not through the blocked ones (null if there is none); with no targets, the way to the tile farthest from the chasers
    // (at least one move: Pac-Man does not stop in a corridor).
    static List<string> Way((int, int) from, HashSet<(int, int)> targets, Func<(int r, int c), IEnumerable<(string, (int, int))>> next,
        HashSet<(int, int)> blocked, Dictionary<(int, int), double> danger, int margin)
    {
        Dictionary<(int, int), (int d, (int, int) x, string move)> seen = new Dictionary<(int, int), (int, (int, int), string)> { { from, (0, from, null) } };
        Queue<(int, int)> queue = new Queue<(int, int)>();
        queue.Enqueue(from);
        (int, int)? best = null;
        while (queue.Count > 0)
        {
            (int, int) x = queue.Dequeue();
            // With targets, the queue order makes the first match the nearest, so the search stops
            // there. Without targets it keeps the tile with the highest danger seen so far.
            if (x != from && (targets != null ? targets.Contains(x) : best == null || danger.GetValueOrDefault(x, 99) > danger.GetValueOrDefault(best.Value, 99))
                && Escapes(x, seen[x].d, next, blocked, danger, margin))
            {
                best = x;
                if (targets != null)
                {
                    break;
                }
            }
            foreach ((string move, (int, int) y) in next(x))
            {
                int steps = seen[x].d + 1;
                if (!seen.ContainsKey(y) && !blocked.Contains(y) && steps + margin < danger.GetValueOrDefault(y, 99))
                {
                    seen[y] = (steps, x, move);
                    queue.Enqueue(y);
                }
            }
        }
        if (best == null)
        {
            // nowhere safe: the move to the neighbouring tile the chasers reach last
            return targets != null ? null : next(from).Where(y => !blocked.Contains(y.Item2)).OrderByDescending(y => danger.GetValueOrDefault(y.Item2, 99)).Select(y => y.Item1).Take(1).ToList();
        }
        List<string> moves = new List<string>();
        // The moves are walked back through the parent links and put in order from Pac-Man.
        for ((int, int) t = best.Value; t != from; t = seen[t].x)
        {
            moves.Insert(0, seen[t].move);
        }
        return moves;
    }

    // The maze of a stage as the game picks it (GameplayDataManager): the game's progress data, its stage list, looping
    // from m_nMazePerStageLoopFromID once past its end.
    static JsonElement Maze(string game, int stage)
    {
        string progress = Json("GameMazeData." + game).GetProperty("m_arrGameProgressInfoDatas")[0].GetProperty("m_pProgressInfoData").GetProperty("name").GetString();
        JsonElement info = Json("ProgressInfoData." + progress);
        JsonElement stages = info.GetProperty("m_arrMazePerStage");
        int n = stages.GetArrayLength(), loop = info.GetProperty("m_nMazePerStageLoopFromID").GetInt32();
        // Past the list's end, stages loop over those from the loop index. For example, with 5
        // stages and loop 2: stage 5 is 2, stage 7 is 4, stage 8 is 2 again.
        int i = stage < n ? stage : loop + (stage - n) % (n - loop);
        return Json("StageMazeData." + stages[i].GetProperty("m_szStageMazeName").GetString());
    }

    static JsonElement Json(string file) => JsonDocument.Parse(File.ReadAllText(Path.Combine(Data.Folder, file + ".json"))).RootElement;
}
