// Stand-in for the game's server (the "MSA" backend that NetRequestBase posts to): a plain HTTP server on this machine's
// loopback that answers POST /player (RequestPlayer) and POST /event (RequestEvent), keeping its players in memory.
// Start: dotnet run --project stubs/Server [-- PORT]   (else the GAME_SERVER_PORT environment variable, else 5080)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;

public static class GameServer
{
    const int DefaultPort = 5080;

    public static int Main(string[] args)
    {
        int port = Port(args);
        if (port <= 0)
        {
            Console.Error.WriteLine("usage: Server [PORT]   (or GAME_SERVER_PORT; default " + DefaultPort + ")");
            return 2;
        }

        HttpListener listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Console.WriteLine("game server listening on http://127.0.0.1:" + port + "/ (POST /player, POST /event)");

        GamePlayers players = new GamePlayers();
        while (listener.IsListening)
        {
            HttpListenerContext context = listener.GetContext();
            try
            {
                Answer(context, players);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
        return 0;
    }

    static int Port(string[] args)
    {
        string value = args.Length > 0 ? args[args.Length - 1] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
        if (string.IsNullOrEmpty(value))
        {
            return DefaultPort;
        }
        int port;
        return int.TryParse(value, out port) && port < 65536 ? port : -1;
    }

    // One request: its path names the call, its body is the JSON the game's request class built.
    static void Answer(HttpListenerContext context, GamePlayers players)
    {
        HttpListenerRequest request = context.Request;
        string path = request.Url.AbsolutePath.Trim('/');
        int status = 200;
        string answer;

        if (path != "player" && path != "event")
        {
            status = 404;
            answer = "{\"error\":\"no call " + path + "\"}";
        }
        else if (request.HttpMethod != "POST")
        {
            status = 405;
            answer = "{\"error\":\"" + path + " takes POST\"}";
        }
        else
        {
            string body;
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            try
            {
                using (JsonDocument json = JsonDocument.Parse(body))
                {
                    answer = path == "player" ? players.PostPlayer(json.RootElement) : players.PostEvent(json.RootElement);
                }
            }
            catch (Exception e) when (e is JsonException || e is InvalidOperationException || e is FormatException || e is KeyNotFoundException)
            {
                status = 400;
                answer = "{\"error\":\"bad " + path + " body\"}";
                Console.WriteLine("POST /" + path + ": bad body (" + e.Message + ")");
            }
        }

        byte[] bytes = Encoding.UTF8.GetBytes(answer);
        context.Response.StatusCode = status;
        context.Response.ContentType = "application/json";
        context.Response.ContentLength64 = bytes.Length;
        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
        context.Response.Close();
    }
}
