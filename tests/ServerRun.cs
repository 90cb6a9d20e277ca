// Starts the game server stand-in (stubs/Server) as its own process on a free loopback port, as README says, and reads its log.
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public sealed class ServerRun : IDisposable
{
    readonly Process m_process;
    readonly StringBuilder m_output = new StringBuilder();

    // What to set GAME_SERVER_URL to.
    public readonly string Url;

    public ServerRun()
    {
        // Port 0 lets the system pick a free loopback port; the listener is stopped so the server
        // process can bind that port itself.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port;

        ProcessStartInfo psi = new ProcessStartInfo("dotnet")
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false
        };
        // dotnet runs the assembly that holds GameServer, with the port as its only argument.
        psi.ArgumentList.Add(typeof(GameServer).Assembly.Location);
        psi.ArgumentList.Add(port.ToString());
        m_process = Process.Start(psi);
        // Both streams append to one buffer under a lock, because these handlers run on other
        // threads while Output reads it.
        m_process.OutputDataReceived += (sender, e) => { if (e.Data != null) { lock (m_output) { m_output.AppendLine(e.Data); } } };
        m_process.ErrorDataReceived += (sender, e) => { if (e.Data != null) { lock (m_output) { m_output.AppendLine(e.Data); } } };
        m_process.BeginOutputReadLine();
        m_process.BeginErrorReadLine();
        // The constructor returns only after the server printed "listening"; otherwise it throws
        // with what it printed.
        if (!WaitFor("listening", TimeSpan.FromSeconds(30)))
        {
            throw new TimeoutException("the game server did not start: " + Output);
        }
    }

    // Everything the server printed so far (a line per request it answered).
    public string Output
    {
        get { lock (m_output) { return m_output.ToString(); } }
    }

    public bool Saw(string text) => Output.Contains(text);

    public bool WaitFor(string text, TimeSpan timeout)
    {
        DateTime end = DateTime.UtcNow + timeout;
        // Polls every 20 ms and stops early if the process exits.
        while (!Saw(text) && !m_process.HasExited && DateTime.UtcNow < end)
        {
            Thread.Sleep(20);
        }
        return Saw(text);
    }

    public void Dispose()
    {
        // Kill(true) also ends child processes; an InvalidOperationException is swallowed so the
        // handle is still disposed.
        try { m_process.Kill(true); m_process.WaitForExit(); } catch (InvalidOperationException) { }
        m_process.Dispose();
    }
}
