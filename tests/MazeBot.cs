// Plays the level on screen as a user does, for the tests that need a level won (or played for a while) on their way: each
// tenth of a second it looks at the maze (Pac-Man's tile, the ghosts, the fires, the fruits) and swipes toward the nearest
// thing to eat, around the ghosts that are not blue and away from fires, portals and bad fruits. What there is to eat comes
// from the stage's maze data (src/Data), as the player sees it drawn. Tutorial hints and the hat popup are closed with OK.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.RegularExpressions;

public static class MazeBot
{
    static readonly (string name, int dr, int dc)[] Dirs = { ("up", -1, 0), ("down", 1, 0), ("left", 0, -1), ("right", 0, 1) };
    static readonly HashSet<int> Food = new HashSet<int> { 0, 1, 2, 3, 4, 33 };     // pellets of every kind, the hat to find
    static readonly HashSet<int> Fires = new HashSet<int> { 17, 18, 19 };

    // From the win results of the saga level before (numbered 1..6 along the road) to `level` started, as a new player
    // goes: the results' chest and Next, the map (after level 2 it sends the player home once: the main menu's free chest,
    // then Saga; after level 3 the first world's epic chest opens), the level (its number, or its variation icon), its
    // intro: level 2's tutorial picks the pirate hat, levels that unlock no hat need one picked (`hat`, e.g. HAT_PIRATE).
    public static string StartSagaLevel(LivePlayer p, int level, string hat = "HAT_PIRATE")
    {
        SagaRoad.Next(p);
        string s = p.Do("wait 3");
        if (level == 3)
        {
            s = p.Do("tap BACK");
            s = p.Do("tap FreeChest");
            for (int i = 0; i < 5 && !s.Contains("tap: Saga"); i++)
            {
                s = p.Do(s.Contains("tap: HintOk") ? "tap HintOk" : "tap Chest");
            }
            p.Do("tap Saga");
            p.Do("wait 3");
        }
        if (level == 4)
        {
            s = p.Do("wait 3");
            s = p.Do("tap EpicChest1");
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
        s = p.Do("tap " + (level == 3 ? "[variation]" : level.ToString()));
        if (level == 2)
        {
            p.Do("tap HintOk");
            p.Do("tap PIRATE");
        }
        if (level == 5)
        {
            p.Do("tap " + hat);
        }
        return p.Do("tap PLAY");
    }

    // The game maze (GameMazeData name) of saga level l of world w.
    public static string SagaGame(int w, int l)
    {
        string world = Json("WorldListData").GetProperty("m_arrWorldEntityList")[w].GetProperty("m_arrLevels").GetProperty("name").GetString();
        return Json("SagaMazesListData." + world).GetProperty("m_arrSagaMazeEntityList")[l].GetProperty("m_pGameMazeData").GetProperty("name").GetString();
    }

    // Plays the level of the game maze `game` (e.g. SagaGame(0, 1), or "Classic") from the screen shown now until the game
    // is left (results, or a continue popup when `continues` is false) or `until` holds for the screen; returns that screen.
    // With `flee`, Pac-Man only keeps away from the ghosts (to let a timed level's time run out); with `chase`, he heads
    // for that object (e.g. MOVING_BAD_FRUIT) instead of the pellets.
    public static string Play(LivePlayer p, string game, Func<string, bool> until = null, bool continues = true, int maxSteps = 3000, bool flee = false, string chase = null)
    {
        string s = "", heading = null;
        int stage = -1, width = 0, height = 0;
        bool[] walk = null;
        HashSet<(int, int)> food = new HashSet<(int, int)>(), fixedBlock = new HashSet<(int, int)>();
        for (int step = 0; step < maxSteps; step++)
        {
            s = p.Do("wait 0.1");
            if (until != null && until(s))
            {
                return s;
            }
            if (s.StartsWith("screen: MENU_POPUP_TUTORIAL_GAMEPLAY"))
            {
                p.Do("tap HintOk");
                continue;
            }
            if (s.StartsWith("screen: MENU_POPUP_HAT_INTRO"))
            {
                p.Do("tap OK");
                continue;
            }
            if (s.StartsWith("screen: MENU_POPUP_CONTINUE") && continues)
            {
                p.Do("tap Continue");
                continue;
            }
            if (!s.StartsWith("screen: MENU_SCREEN_INGAME"))
            {
                return s;
            }
            Match st = Regex.Match(s, @"\ntext: STAGE (\d+)/\d+\n");
            int now = st.Success ? int.Parse(st.Groups[1].Value) - 1 : 0;
            if (now != stage)
            {
                stage = now;
                JsonElement maze = Maze(game, stage);
                width = maze.GetProperty("m_nWidth").GetInt32();
                height = maze.GetProperty("m_nHeight").GetInt32();
                JsonElement[] tiles = new List<JsonElement>(maze.GetProperty("m_arrTilesData").EnumerateArray()).ToArray();
                walk = new bool[tiles.Length];
                food.Clear();
                fixedBlock.Clear();
                for (int i = 0; i < tiles.Length; i++)
                {
                    walk[i] = tiles[i].GetProperty("m_eTileType").GetInt32() != 0;
                    foreach (JsonElement o in tiles[i].GetProperty("m_arrInteractiveObjects").EnumerateArray())
                    {
                        (Food.Contains(o.GetInt32()) ? food : Fires.Contains(o.GetInt32()) ? fixedBlock : new HashSet<(int, int)>()).Add((i / width, i % width));
                    }
                }
                foreach (string list in new[] { "m_arrPortalPositionStartDataList", "m_arrPortalPositionEndDataList" })
                {
                    foreach (JsonElement portal in maze.GetProperty(list).EnumerateArray())
                    {
                        int i = portal.GetProperty("m_nTileIDX").GetInt32();
                        fixedBlock.Add((i / width, i % width));
                    }
                }
                heading = null;
            }
            Match pac = Regex.Match(s, @"\npacman: row (\d+) col (\d+) (\w+)");
            if (!pac.Success)
            {
                continue;
            }
            (int r, int c) at = (int.Parse(pac.Groups[1].Value), int.Parse(pac.Groups[2].Value));
            food.Remove(at);
            HashSet<(int, int)> targets = new HashSet<(int, int)>(food);
            foreach (Match f in Regex.Matches(s, @"\nobject (?:FRUIT|MOVING_FRUIT): row (\d+) col (\d+)"))
            {
                targets.Add((int.Parse(f.Groups[1].Value), int.Parse(f.Groups[2].Value)));
            }
            if (chase != null)
            {
                targets.Clear();
                foreach (Match f in Regex.Matches(s, @"\nobject " + chase + @": row (\d+) col (\d+)"))
                {
                    targets.Add((int.Parse(f.Groups[1].Value), int.Parse(f.Groups[2].Value)));
                }
            }
            HashSet<(int, int)> danger = new HashSet<(int, int)>(fixedBlock);
            foreach (Match g in Regex.Matches(s, @"\n(?:ghost \w+: row (\d+) col (\d+) NORMAL IN_MAZE(?! hidden)|object (?:FIRE__MOVING_BLUE_GHOSTS|MOVING_BAD_FRUIT): row (\d+) col (\d+))"))
            {
                if (chase != null && g.Value.Contains(chase))
                {
                    continue;
                }
                int r = int.Parse(g.Groups[1].Success ? g.Groups[1].Value : g.Groups[3].Value), c = int.Parse(g.Groups[2].Success ? g.Groups[2].Value : g.Groups[4].Value);
                danger.Add((r, c));
                foreach ((string _, int dr, int dc) in Dirs)
                {
                    danger.Add((r + dr, c + dc));
                }
            }
            danger.Remove(at);
            Func<int, int, bool> ok = (r, c) => r >= 0 && r < height && c >= 0 && c < width && walk[r * width + c];
            string dir = flee ? Away(at, s, ok, fixedBlock) : Toward(at, targets, ok, danger) ?? Toward(at, targets, ok, fixedBlock);
            if (dir != null && (dir != heading || pac.Groups[3].Value == "WAITING"))
            {
                heading = dir;
                p.Do("swipe " + dir);
            }
        }
        return s;
    }

    // The move to the neighbouring tile farthest (by the maze's paths) from the ghosts that are not blue, if it is farther
    // than where Pac-Man is.
    static string Away((int r, int c) from, string screen, Func<int, int, bool> walk, HashSet<(int, int)> blocked)
    {
        Dictionary<(int, int), int> dist = new Dictionary<(int, int), int>();
        Queue<(int r, int c)> queue = new Queue<(int, int)>();
        foreach (Match g in Regex.Matches(screen, @"\nghost \w+: row (\d+) col (\d+) NORMAL IN_MAZE(?! hidden)"))
        {
            (int, int) x = (int.Parse(g.Groups[1].Value), int.Parse(g.Groups[2].Value));
            dist[x] = 0;
            queue.Enqueue(x);
        }
        while (queue.Count > 0)
        {
            (int r, int c) x = queue.Dequeue();
            foreach ((string _, int dr, int dc) in Dirs)
            {
                (int, int) y = (x.r + dr, x.c + dc);
                if (walk(y.Item1, y.Item2) && !dist.ContainsKey(y))
                {
                    dist[y] = dist[x] + 1;
                    queue.Enqueue(y);
                }
            }
        }
        string best = null;
        int far = dist.TryGetValue(from, out int d) ? d : int.MaxValue;
        foreach ((string name, int dr, int dc) in Dirs)
        {
            (int, int) y = (from.r + dr, from.c + dc);
            if (walk(y.Item1, y.Item2) && !blocked.Contains(y) && dist.TryGetValue(y, out int dy) && dy > far)
            {
                far = dy;
                best = name;
            }
        }
        return best;
    }

    // The first move of the shortest way to a target, not through the blocked tiles.
    static string Toward((int, int) from, HashSet<(int, int)> targets, Func<int, int, bool> walk, HashSet<(int, int)> blocked)
    {
        Dictionary<(int, int), string> first = new Dictionary<(int, int), string> { { from, null } };
        Queue<(int r, int c)> queue = new Queue<(int, int)>();
        queue.Enqueue(from);
        while (queue.Count > 0)
        {
            (int r, int c) x = queue.Dequeue();
            if (targets.Contains(x) && x != from)
            {
                return first[x];
            }
            foreach ((string name, int dr, int dc) in Dirs)
            {
                (int, int) y = (x.r + dr, x.c + dc);
                if (walk(y.Item1, y.Item2) && !first.ContainsKey(y) && !blocked.Contains(y))
                {
                    first[y] = first[x] ?? name;
                    queue.Enqueue(y);
                }
            }
        }
        return null;
    }

    // The maze of a stage as the game picks it (GameplayDataManager): the game's progress data, its stage list, looping
    // from m_nMazePerStageLoopFromID once past its end.
    static JsonElement Maze(string game, int stage)
    {
        string progress = Json("GameMazeData." + game).GetProperty("m_arrGameProgressInfoDatas")[0].GetProperty("m_pProgressInfoData").GetProperty("name").GetString();
        JsonElement info = Json("ProgressInfoData." + progress);
        JsonElement stages = info.GetProperty("m_arrMazePerStage");
        int n = stages.GetArrayLength(), loop = info.GetProperty("m_nMazePerStageLoopFromID").GetInt32();
        int i = stage < n ? stage : loop + (stage - n) % (n - loop);
        return Json("StageMazeData." + stages[i].GetProperty("m_szStageMazeName").GetString());
    }

    static JsonElement Json(string file) => JsonDocument.Parse(File.ReadAllText(Path.Combine(Data.Folder, file + ".json"))).RootElement;
}
