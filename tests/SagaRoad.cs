// The saga road played as a user plays it: a Player run that looks at the screen after each command (PlayerRun types every
// command at once), and plays a saga level to its last pellet by looking at the maze: Pac-Man's tile, the ghosts, the maze's
// pellets (from the level's maze data, as the player sees them drawn).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;

public sealed class LivePlayer : IDisposable
{
    readonly Process m_p;

    // Everything the Player printed, the screens shown after each command included.
    public readonly StringBuilder Output = new StringBuilder();

    public LivePlayer(string dataPath)
    {
        ProcessStartInfo psi = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
        psi.ArgumentList.Add(typeof(Game).Assembly.Location);
        psi.Environment["PERSISTENT_DATA_PATH"] = dataPath;
        psi.Environment.Remove("GAME_SERVER_URL");
        m_p = Process.Start(psi);
        m_p.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (Errors) Errors.AppendLine(e.Data); };
        m_p.BeginErrorReadLine();
    }

    public readonly StringBuilder Errors = new StringBuilder();

    // Types the command, then looks at the phone: returns the screen shown after it.
    public string Do(string command)
    {
        m_p.StandardInput.WriteLine(command);
        m_p.StandardInput.WriteLine("show");
        m_p.StandardInput.WriteLine("?end");
        StringBuilder read = new StringBuilder();
        string line;
        while ((line = m_p.StandardOutput.ReadLine()) != null && !line.StartsWith("? unknown command \"?end\""))
        {
            read.Append(line).Append('\n');
        }
        Output.Append(read);
        List<string> screens = Screens.Of(read.ToString());
        return screens.Count > 0 ? screens[screens.Count - 1] : read.ToString();
    }

    public void Dispose()
    {
        try { m_p.StandardInput.WriteLine("quit"); m_p.StandardInput.Close(); } catch (IOException) { }
        if (!m_p.WaitForExit(30000))
        {
            m_p.Kill(true);
        }
        m_p.Dispose();
    }
}

public static class SagaRoad
{
    static readonly Dictionary<string, (int dr, int dc)> Dirs = new Dictionary<string, (int, int)> { { "up", (-1, 0) }, { "down", (1, 0) }, { "left", (0, -1) }, { "right", (0, 1) } };

    // The first launch: the title, then saga level 1 played and won, its results (chest opened), Next: the saga map.
    public static string ToMapAfterLevel1(LivePlayer p)
    {
        p.Do("tap TitleScreen");
        PlayLevel(p, 0, 0);
        return Next(p);
    }

    // The saga onboarding of a new player up to the main menu: level 1 won, the map, level 2's intro and its tutorial (the
    // pirate hat, Play), level 2 won, the map's home button. Returns the main menu as first shown (its free chest hint).
    // (Dispose the LivePlayer to close the app: the next run starts from the progress saved.)
    public static string ToMainMenu(LivePlayer p)
    {
        ToMapAfterLevel1(p);
        p.Do("wait 3");
        p.Do("tap 2");
        p.Do("tap HintOk");
        p.Do("tap PIRATE");
        p.Do("tap PLAY");
        PlayLevel(p, 0, 1);
        Next(p);
        p.Do("wait 3");
        return p.Do("tap BACK");
    }

    // Plays the saga level on screen (world w, level l) until it is over (its results shown): each tenth of a second Pac-Man
    // heads for the nearest tile with something to eat, away from the ghosts that are not blue; the tutorial and hat popups
    // are closed with their OK, a game over takes the free continue. Returns the screen after the level.
    public static string PlayLevel(LivePlayer p, int w, int l)
    {
        string heading = null, s = "";
        int stage = -1, width = 0, height = 0;
        JsonElement[] tiles = null;
        HashSet<(int, int)> food = new HashSet<(int, int)>(), all = new HashSet<(int, int)>();
        Func<int, int, bool> walk = (r, c) => r >= 0 && r < height && c >= 0 && c < width && tiles[r * width + c].GetProperty("m_eTileType").GetInt32() != 0;
        for (int step = 0; step < 5000; step++)
        {
            s = p.Do("wait 0.1");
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
            if (s.StartsWith("screen: MENU_POPUP_CONTINUE"))
            {
                p.Do("tap Continue");
                continue;
            }
            if (!s.StartsWith("screen: MENU_SCREEN_INGAME"))
            {
                return s;
            }
            // a new stage: its maze, with something to eat on every tile that holds an object
            Match st = Regex.Match(s, @"\ntext: \S+ (\d+)/\d+\n");
            int now = st.Success ? int.Parse(st.Groups[1].Value) - 1 : 0;
            if (now != stage)
            {
                stage = now;
                JsonElement maze = Maze(w, l, stage);
                width = maze.GetProperty("m_nWidth").GetInt32();
                height = maze.GetProperty("m_nHeight").GetInt32();
                tiles = new List<JsonElement>(maze.GetProperty("m_arrTilesData").EnumerateArray()).ToArray();
                food.Clear();
                all.Clear();
                for (int i = 0; i < tiles.Length; i++)
                {
                    if (tiles[i].GetProperty("m_arrInteractiveObjects").GetArrayLength() > 0)
                    {
                        all.Add((i / width, i % width));
                    }
                }
                food.UnionWith(all);
                heading = null;
            }
            Match pac = Regex.Match(s, @"\npacman: row (\d+) col (\d+)");
            if (!pac.Success)
            {
                continue;
            }
            (int, int) at = (int.Parse(pac.Groups[1].Value), int.Parse(pac.Groups[2].Value));
            food.Remove(at);
            Match left = Regex.Match(s, @"\npellets left: (\d+)");
            if (food.Count == 0 && left.Success && left.Groups[1].Value != "0")
            {
                // something was passed by without being eaten: go round again
                food.UnionWith(all);
                food.Remove(at);
            }
            List<(int, int)> ghosts = new List<(int, int)>();
            foreach (Match g in Regex.Matches(s, @"\nghost \w+: row (\d+) col (\d+) NORMAL"))
            {
                ghosts.Add((int.Parse(g.Groups[1].Value), int.Parse(g.Groups[2].Value)));
            }
            Dictionary<(int, int), int> ghostAt = Distances(ghosts, walk, null);
            string dir = Toward(at, food, walk, ghostAt, 2) ?? Toward(at, food, walk, ghostAt, 0) ?? Flee(at, walk, ghostAt);
            if (dir != null && dir != heading)
            {
                heading = dir;
                p.Do("swipe " + dir);
            }
        }
        return s;
    }

    // How many steps from the nearest of these tiles to each tile (the first step of the way in first, when asked).
    static Dictionary<(int, int), int> Distances(List<(int, int)> from, Func<int, int, bool> walk, Dictionary<(int, int), string> first)
    {
        Dictionary<(int, int), int> dist = new Dictionary<(int, int), int>();
        Queue<(int r, int c)> queue = new Queue<(int, int)>();
        foreach ((int, int) f in from)
        {
            dist[f] = 0;
            queue.Enqueue(f);
        }
        while (queue.Count > 0)
        {
            (int r, int c) x = queue.Dequeue();
            foreach (KeyValuePair<string, (int dr, int dc)> d in Dirs)
            {
                (int, int) y = (x.r + d.Value.dr, x.c + d.Value.dc);
                if (walk(y.Item1, y.Item2) && !dist.ContainsKey(y))
                {
                    dist[y] = dist[x] + 1;
                    queue.Enqueue(y);
                }
            }
        }
        return dist;
    }

    // The first move of the shortest way to something to eat through tiles Pac-Man reaches before any ghost (by margin steps).
    static string Toward((int, int) from, HashSet<(int, int)> food, Func<int, int, bool> walk, Dictionary<(int, int), int> ghostAt, int margin)
    {
        Dictionary<(int, int), (int d, string first)> seen = new Dictionary<(int, int), (int, string)> { { from, (0, null) } };
        Queue<(int r, int c)> queue = new Queue<(int, int)>();
        queue.Enqueue(from);
        while (queue.Count > 0)
        {
            (int r, int c) x = queue.Dequeue();
            if (food.Contains(x) && x != from)
            {
                return seen[x].first;
            }
            foreach (KeyValuePair<string, (int dr, int dc)> d in Dirs)
            {
                (int, int) y = (x.r + d.Value.dr, x.c + d.Value.dc);
                int steps = seen[x].d + 1;
                if (walk(y.Item1, y.Item2) && !seen.ContainsKey(y) && (!ghostAt.TryGetValue(y, out int g) || steps + margin < g))
                {
                    seen[y] = (steps, seen[x].first ?? d.Key);
                    queue.Enqueue(y);
                }
            }
        }
        return null;
    }

    // No safe way to food: the move that goes farthest from the ghosts.
    static string Flee((int r, int c) from, Func<int, int, bool> walk, Dictionary<(int, int), int> ghostAt)
    {
        string best = null;
        int far = -1;
        foreach (KeyValuePair<string, (int dr, int dc)> d in Dirs)
        {
            (int, int) y = (from.r + d.Value.dr, from.c + d.Value.dc);
            if (walk(y.Item1, y.Item2) && ghostAt.TryGetValue(y, out int g) && g > far)
            {
                far = g;
                best = d.Key;
            }
        }
        return best;
    }

    // The maze of a saga level's stage, found as the game finds it: world list -> the world's levels -> the level's game maze -> its stage.
    static JsonElement Maze(int w, int l, int stage)
    {
        string worlds = Json("WorldListData").GetProperty("m_arrWorldEntityList")[w].GetProperty("m_arrLevels").GetProperty("name").GetString();
        string game = Json("SagaMazesListData." + worlds).GetProperty("m_arrSagaMazeEntityList")[l].GetProperty("m_pGameMazeData").GetProperty("name").GetString();
        string maze = Json("GameMazeData." + game).GetProperty("m_arrGameStageMazes")[stage].GetProperty("m_pStageMazeData").GetProperty("name").GetString();
        return Json("StageMazeData." + maze);
    }

    static JsonElement Json(string file) => JsonDocument.Parse(File.ReadAllText(Path.Combine(Data.Folder, file + ".json"))).RootElement;

    // The win results: waits for the score, opens the score chest and takes its gifts, then Next (the saga map).
    public static string Next(LivePlayer p)
    {
        string s = "";
        for (int i = 0; i < 40; i++)
        {
            s = p.Do("wait 1");
            if (!s.StartsWith("screen: MENU_SCREEN_SAGA_MAZE_WIN_RESULTS"))
            {
                return s;
            }
            string taps = Regex.Match(s, "\ntap: (.*)\n").Groups[1].Value;
            if (taps.Contains("PLAY"))
            {
                return p.Do("tap PLAY");
            }
            p.Do(s.Contains("\ntext: TAP TO OPEN\n") ? "tap TAP TO OPEN" : "tap Chest");
        }
        return s;
    }
}
