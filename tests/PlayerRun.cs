// Runs the Player as a user does: a separate process fed commands on its standard input, its screen read from its output.
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

public sealed class PlayerRun : IDisposable
{
    // The phone's storage for this run (PERSISTENT_DATA_PATH): a fresh folder, kept across Run calls for a relaunch.
    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "player-test-" + Guid.NewGuid().ToString("N"));

    public PlayerRun()
    {
        Directory.CreateDirectory(DataPath);
    }

    // Starts the Player, types these command lines and returns everything it printed.
    public string Run(params string[] commands)
    {
        ProcessStartInfo psi = new ProcessStartInfo("dotnet")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false
        };
        psi.ArgumentList.Add(typeof(Game).Assembly.Location);
        psi.Environment["PERSISTENT_DATA_PATH"] = DataPath;
        psi.Environment.Remove("GAME_SERVER_URL");
        using (Process p = Process.Start(psi))
        {
            Task<string> output = p.StandardOutput.ReadToEndAsync();
            Task<string> errors = p.StandardError.ReadToEndAsync();
            foreach (string c in commands)
            {
                p.StandardInput.WriteLine(c);
            }
            p.StandardInput.Close();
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
        try { Directory.Delete(DataPath, true); } catch (IOException) { }
    }
}
