// Stand-in for Unity's UnityEngine.Application: the running player (data folder, URL opening, quitting).
using System;
using System.IO;

namespace UnityEngine
{
    public class Application
    {
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;
        public static string version => "1.0";
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        // PERSISTENT_DATA_PATH if set, else ~/.pacman-saga; created if missing.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".pacman-saga");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url) { Engine.OpenedUrls.Add(url); }

        // Sends OnApplicationQuit to the scripts once and asks the host to end its loop (Engine.QuitRequested).
        public static void Quit() { Lifecycle.Quit(); }
    }
}
