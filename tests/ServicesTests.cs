// Issue 8, the services: analytics, the game server, local notifications and sound, each run as a user would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// Tests that run the game in this process share the static engine: they run one at a time, with no other test alongside.
[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection
{
}

[Collection("Engine")]
public class ServicesTests
{
    // 1. Statistics' events go through AnalyticsManager to the file transport's log and to the MSA queue kept for the server.
    [Fact]
    public void AShortSessionsEventsAreLoggedAndQueuedForTheServer()
    {
        using (PlayerRun player = new PlayerRun())
        {
            player.Run("tap TitleScreen", "wait 2", "quit");

            string log = File.ReadAllText(Path.Combine(player.DataPath, "analytics.log"));
            Assert.Contains("first_launch_rewards(ts=", log);
            Assert.Contains("splash_tap_to_play_tap(ts=", log);
            Assert.Contains("game_started(ts=", log);
            Assert.Contains("adjust_campaign(ts=", log);                       // Adjust's attribution (organic) once it started
            // offline (no GAME_SERVER_URL, no player id): TransportMSA keeps them, saved by RMSEventsMSA at the pause
            EventsMSARMSData queue = JsonUtility.FromJson<EventsMSARMSData>(File.ReadAllText(Path.Combine(player.DataPath, "rms_events_msa.dat")));
            List<string> queued = queue.m_arrEvents.Select(e => e.m_sName).ToList();
            Assert.Contains("msa_session_start", queued);
            Assert.Contains("splash_tap_to_play_tap", queued);
            Assert.Contains("game_started", queued);
        }
    }

    // 2. With GAME_SERVER_URL the game registers the player (POST player) and keeps its id in the profile, then sends the
    //    analytics queue (POST event), which the server counts; without the setting the game plays on offline.
    [Fact]
    public void TheServerGivesThePlayerAnIdAndCountsTheEventsAndWithoutItTheGamePlaysOn()
    {
        using (ServerRun server = new ServerRun())
        using (PlayerRun player = new PlayerRun())
        {
            string output = PlayOnline(player, server, new[] { "tap TitleScreen" }, new[] { "tap Pause", "tap Help" });

            long pid = ReadProfile(player).m_pPlayerInfoRMSData.m_nPID;
            // 0 means no id: the offline run below keeps 0.
            Assert.NotEqual(0, pid);
            Assert.Contains("text: PID: " + pid + "\n", output);
            Assert.Contains("-> pId " + pid + " (new player)", server.Output);
            Assert.Matches("POST /event: pId " + pid + " sent [1-9][0-9]* metrics .*splash_tap_to_play_tap", server.Output);
        }
        using (PlayerRun offline = new PlayerRun())
        {
            List<string> screens = Screens.Of(offline.Run("tap TitleScreen", "wait 2"));

            // Offline, the title tap still leads into a level: the second screen printed is the
            // game.
            Assert.StartsWith("screen: MENU_SCREEN_INGAME\n", screens[1]);
            Assert.Equal(0, ReadProfile(offline).m_pPlayerInfoRMSData.m_nPID);
        }
    }

    // 3. When the app goes to the background the come-back, free-chest and full-stamina notifications go to the device (the
    //    Android stand-in records them) once each; when it comes back they are cancelled. Swiped away from the background,
    //    the app leaves each in the device's file once.
    [Fact]
    public void PausingSchedulesTheNotificationsAndResumingCancelsThem()
    {
        PlayerRun.InProcess(folder =>
        {
            Game game = new Game();
            // what the main menu's free chest and the saga intro's Play button do: the chest's timer restarted, a stamina spent
            PlayerProgressManager.GetFreeChestGifts();
            // One stamina spent gives the full-stamina notification something to wait for.
            PlayerProgressManager.UpdateEntityInventoryAmount(EEntityInventory.STAMINA_SAGA, -1, false);
            game.Wait(1f);

            // The app goes to the background for 60 seconds and then comes back.
            game.Run("background 60");

            TextsData txt = GlobalDataManager.TXT;
            string[] expected = { txt.NOTIF_INACTIVITY_1_TITLE.str, txt.NOTIF_INACTIVITY_2_TITLE.str, txt.NOTIF_INACTIVITY_3_TITLE.str,
                                  txt.NOTIF_FREE_CHEST_TITLE.str, txt.NOTIF_SAGA_STAMINA_TITLE.str };
            List<Engine.AndroidCall> sent = Engine.AndroidCalls.Where(c => c.Method == "SetNotification").ToList();
            // The titles are compared sorted, so order does not matter, but a duplicate or a
            // missing one fails.
            Assert.Equal(expected.OrderBy(t => t), sent.Select(c => (string)c.Args[2]).OrderBy(t => t));
            // Args[1] must be positive for every notification.
            Assert.All(sent, c => Assert.True((long)c.Args[1] > 0));
            List<object> cancelled = Engine.AndroidCalls.Where(c => c.Method == "CancelNotification").Select(c => c.Args[0]).ToList();
            // Every id scheduled is cancelled on return, and nothing else is.
            Assert.Equal(sent.Select(c => c.Args[0]).OrderBy(id => id), cancelled.OrderBy(id => id));
            string cacheFile = Path.Combine(folder, "local_notifications.dat");
            Assert.Empty(JsonUtility.FromJson<LocalNotificationManager.NotificationsCache>(File.ReadAllText(cacheFile)).notificationsList);

            game.Run("quit");
            LocalNotificationManager.NotificationsCache cache = JsonUtility.FromJson<LocalNotificationManager.NotificationsCache>(File.ReadAllText(cacheFile));
            // After quit from the foreground, the file lists each notification once.
            Assert.Equal(expected.OrderBy(t => t), cache.notificationsList.Select(n => n.title).OrderBy(t => t));
            Assert.Empty(Engine.Exceptions);
        });
    }

    // 4. The menu music starts on the title screen and the game asks for its sounds in a level; the pause screen's sound
    //    toggle stops them and starts them again, and after a relaunch the game stays silent as it was left.
    [Fact]
    public void TheSoundToggleStopsTheMusicAndTheChoiceIsRemembered()
    {
        PlayerRun.InProcess(folder =>
        {
            Game game = new Game();
            SpecificAudioManager sounds = SpecificAudioManager.Instance;
            Assert.Equal(new[] { sounds.audioBackgroundMenu.name }, Playing());
            // The added "\n" lets the music line match when it is the last line shown.
            Assert.Contains("\nsound: music " + sounds.audioBackgroundMenu.name + "\n", game.Show() + "\n");

            string level = game.Run("tap TitleScreen") + game.Run("wait 3");
            Assert.Contains(sounds.soundStartNewGame.name, level);
            Assert.Matches(@"\nsound: music \w+", level);
            Assert.DoesNotContain("music " + sounds.audioBackgroundMenu.name, level);
            Assert.Contains("Sound (on)", game.Run("tap Pause"));
            string off = game.Run("tap Sound");
            Assert.Contains("Sound (off)", off);
            // While sound is off, no sound line is printed at all, even a second later.
            Assert.DoesNotContain("\nsound: ", off + game.Run("wait 1") + game.Show());
            Assert.Empty(Playing());
            game.Run("tap Sound");
            // Turning the sound back on starts the menu music again, not the level's.
            Assert.Equal(new[] { sounds.audioBackgroundMenu.name }, Playing());
            // Left off, so the relaunch below can check the choice was remembered.
            game.Run("tap Sound");
            game.Quit();

            game = new Game();
            Assert.Empty(Engine.PlayedClips);
            game.Run("tap TitleScreen");
            // The pause screen is opened only if the toggle is not already shown.
            if (!game.Show().Contains("Sound ("))
            {
                game.Run("tap Pause");
            }
            Assert.Contains("Sound (off)", game.Show());
            Assert.Empty(Engine.PlayedClips);
            Assert.Empty(Engine.Exceptions);
        });
    }

    // The clips the audio manager's sources are playing now.
    static List<string> Playing()
    {
        return SpecificAudioManager.Instance.m_pAudioManager.GetComponents<AudioSource>().Where(a => a.isPlaying).Select(a => a.clip.name).ToList();
    }

    // Plays with GAME_SERVER_URL set, at a person's pace: the commands, then a second of play at a time (the game runs its
    // frames only while a command runs) until the server has had the game's analytics, then the last commands and quit.
    // Returns what the Player printed.
    static string PlayOnline(PlayerRun player, ServerRun server, string[] commands, string[] lastCommands)
    {
        using (LivePlayer p = new LivePlayer(player, server.Url))
        {
            foreach (string c in commands)
            {
                p.Do(c);
            }
            // The game runs frames only inside a command, so a second of play at a time moves the
            // analytics along. Up to 60 s are allowed, with 50 ms between polls.
            for (DateTime end = DateTime.UtcNow.AddSeconds(60); !server.Saw("POST /event") && DateTime.UtcNow < end; Thread.Sleep(50))
            {
                p.Do("wait 1");
            }
            // One more second after the first event post.
            p.Do("wait 1");
            foreach (string c in lastCommands)
            {
                p.Do(c);
            }
            return p.Output.ToString();
        }
    }

    internal static PlayerProgressRMSData ReadProfile(PlayerRun player)
    {
        return JsonUtility.FromJson<PlayerProgressRMSData>(File.ReadAllText(Path.Combine(player.DataPath, "player_progress.dat")));
    }
}
