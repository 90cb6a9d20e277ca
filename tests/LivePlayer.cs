// Plays the Player as a user does, looking at the phone after each command (PlayerRun types every command at once).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

public sealed class LivePlayer : IDisposable
{
    readonly Process m_p;

    // Everything the Player printed, the screens shown after each command included.
    public readonly StringBuilder Output = new StringBuilder();

    // What it logged (standard error).
    public readonly StringBuilder Errors = new StringBuilder();

    // The Player started on this phone (online with the game server at serverUrl, if given).
    public LivePlayer(PlayerRun run, string serverUrl = null)
    {
        m_p = run.Start(serverUrl);
        // Standard error is read as it comes so the Player never blocks on a full pipe while Do
        // reads standard output. The handler runs on another thread, so it appends under a lock.
        m_p.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (Errors) Errors.AppendLine(e.Data); };
        m_p.BeginErrorReadLine();
    }

    // Types the command, then looks at the phone: returns the screen shown after it.
    public string Do(string command)
    {
        m_p.StandardInput.WriteLine(command);
        // "show" prints the current screen after the command.
        m_p.StandardInput.WriteLine("show");
        // "?end" is not a command, so the Player's error line for it marks the end of this
        // command's output. Reading stops there without waiting for the stream to close.
        m_p.StandardInput.WriteLine("?end");
        StringBuilder read = new StringBuilder();
        string line;
        // A null line means the process ended.
        while ((line = m_p.StandardOutput.ReadLine()) != null && !line.StartsWith("? unknown command \"?end\""))
        {
            read.Append(line).Append('\n');
        }
        Output.Append(read);
        List<string> screens = Screens.Of(read.ToString());
        // With no screen in the output, the raw output is returned instead.
        return screens.Count > 0 ? screens[screens.Count - 1] : read.ToString();
    }

    // Closes the app as the phone does (quit): the next run starts from the progress it saved.
    public void Dispose()
    {
        // If the Player has already gone, writing fails with an IOException and only the wait is
        // left.
        try { m_p.StandardInput.WriteLine("quit"); m_p.StandardInput.Close(); } catch (IOException) { }
        if (!m_p.WaitForExit(30000))
        {
            // After 30 s the Player is killed together with its child processes.
            m_p.Kill(true);
        }
        m_p.Dispose();
    }
}
