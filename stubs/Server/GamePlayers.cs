// Stand-in for the game server's records: the players it registered (by device id) and the analytics metrics it received.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;

public class GamePlayers
{
    class Player
    {
        public long Id;
        public string Udid;
        public string Nickname;
    }

    readonly Dictionary<string, Player> m_byUdid = new Dictionary<string, Player>();
    long m_nextId = 1;
    int m_metrics;

    // POST /player (RequestPlayer): the device's udid ("0" = a device the server has not named yet) finds or makes the player;
    // the answer is what RequestPlayer.ProcessResponse reads: {"data":{"player":{"pId","nickname","udid"}}}.
    public string PostPlayer(JsonElement body)
    {
        string udid = body.GetProperty("SetDeviceData").GetProperty("udid").GetString();
        string username = body.GetProperty("SetPlayerData").GetProperty("username").GetString();
        bool isNew = false;
        if (string.IsNullOrEmpty(udid) || udid == "0")
        {
            udid = Guid.NewGuid().ToString("N");
        }
        Player player;
        if (!m_byUdid.TryGetValue(udid, out player))
        {
            player = new Player { Id = m_nextId++, Udid = udid, Nickname = username ?? "" };
            m_byUdid[udid] = player;
            isNew = true;
        }
        Console.WriteLine("POST /player: udid " + udid + " -> pId " + player.Id + (isNew ? " (new player)" : ""));
        return "{\"data\":{\"player\":{\"pId\":" + player.Id + ",\"nickname\":" + JsonSerializer.Serialize(player.Nickname)
            + ",\"udid\":" + JsonSerializer.Serialize(player.Udid) + "}}}";
    }

    // POST /event (RequestEvent): counts the metrics of metrics.data; the answer is what RequestEvent.ProcessResponse reads:
    // {"data":{"metrics":<count, 0 = refused>,"min_no_of_metrics_to_send","send_metrics_max_dt"}}.
    public string PostEvent(JsonElement body)
    {
        JsonElement metrics = body.GetProperty("metrics");
        long pid = metrics.GetProperty("pid").GetInt64();
        JsonElement data = metrics.GetProperty("data");
        int count = data.GetArrayLength();
        StringBuilder names = new StringBuilder();
        foreach (JsonElement metric in data.EnumerateArray())
        {
            names.Append(names.Length > 0 ? " " : "").Append(metric.GetProperty("evid").GetString());
        }
        m_metrics += count;
        Console.WriteLine("POST /event: pId " + pid + " sent " + count + " metrics (" + m_metrics + " in all): " + names);
        return "{\"data\":{\"metrics\":" + count + ",\"min_no_of_metrics_to_send\":1,\"send_metrics_max_dt\":10}}";
    }
}
