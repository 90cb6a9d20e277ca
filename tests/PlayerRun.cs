// Runs the Player as a user does: a separate process fed commands on its standard input, its screen read from its output.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

/// <summary>
/// Each instance owns one temporary data folder, deleted on Dispose.
/// </summary>
public sealed class PlayerRun : IDisposable
{
    // The phone's storage for this run (PERSISTENT_DATA_PATH): a fresh folder, kept across Run calls for a relaunch.
    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));

    // A fresh phone, or one holding a copy of the files the game saved in another run's folder (its profile).
    public PlayerRun(string profile = null)
    {
        Directory.CreateDirectory(DataPath);
        // Only the top-level files of the other run's folder are copied. With no profile the
        // folder starts empty.
        foreach (string file in profile != null ? Directory.GetFiles(profile) : new string[0])
        {
            File.Copy(file, Path.Combine(DataPath, Path.GetFileName(file)));
        }
    }

    // Starts the Player on this phone's storage, offline unless a game server's URL is given.
    public Process Start(string serverUrl = null)
    {
        ProcessStartInfo psi = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false
        };
        // The game's assembly is run through the dotnet host.
        psi.ArgumentList.Add(typeof(Game).Assembly.Location);
        psi.Environment["PERSISTENT_DATA_PATH"] = DataPath;
        // Removed first so a server URL in the test's own environment never puts the Player
        // online.
        psi.Environment.Remove("GAME_SERVER_URL");
        if (serverUrl != null)
        {
            psi.Environment["GAME_SERVER_URL"] = serverUrl;
        }
        return Process.Start(psi);
    }

    // Starts the Player, types these command lines and returns everything it printed.
    public string Run(params string[] commands)
    {
        using (Process p = Start())
        {
            // Both streams are read before any command is written, so a full output or error pipe
            // cannot stall the Player while it waits for input.
            Task<string> output = p.StandardOutput.ReadToEndAsync();
            Task<string> errors = p.StandardError.ReadToEndAsync();
            foreach (string c in commands)
            {
                p.StandardInput.WriteLine(c);
            }
            // Closing standard input ends the command list.
            p.StandardInput.Close();
            // 120000 ms is 2 minutes; the whole process tree is killed, and the text printed so
            // far goes into the message.
            if (!p.WaitForExit(120000))
            {
                p.Kill(true);
                throw new TimeoutException("the Player did not end: " + output.Result);
            }
            Errors = errors.Result;
            return output.Result;
        }
    }

    // What the last run logged (standard error).
    public string Errors { get; private set; }

    public void Dispose()
    {
        // A folder still in use is left behind rather than failing the test.
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }

    // Runs a test in this process (on the static engine, in the "Engine" collection) on a fresh phone's storage, offline.
    public static void InProcess(Action<string> test)
    {
        // The process-wide variables are saved here and restored in finally, since the static
        // engine reads them and other tests share the process.
        string saved = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
        string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        using (PlayerRun storage = new PlayerRun())
        {
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", storage.DataPath);
            // Setting null removes the variable, so the test runs offline.
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
            try
            {
                test(storage.DataPath);
            }
            finally
            {
                // Resets the static engine before the next test in the collection uses it.
                UnityEngine.Engine.Reset();
                Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saved);
                Environment.SetEnvironmentVariable("GAME_SERVER_URL", server);
            }
        }
    }
}
