// Stand-in for Unity's UnityEngine.Application, SystemLanguage and RuntimePlatform (engine not available here): values from settings.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // The languages the game names, with Unity's values.
    public enum SystemLanguage { English = 10, German = 15, Japanese = 22, Korean = 23, Russian = 30, Spanish = 34, ChineseTraditional = 41, Unknown = 42 }

    public enum RuntimePlatform { LinuxPlayer = 13 }

    public static class Application
    {
        static string s_dataPath;

        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(p))
                {
                    string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    p = string.IsNullOrEmpty(home) ? Path.Combine(Path.GetTempPath(), "towerdefence") : Path.Combine(home, ".local", "share", "towerdefence");
                }
                Directory.CreateDirectory(p);
                return p;
            }
        }

        public static string dataPath
        {
            get
            {
                if (s_dataPath != null) return s_dataPath;
                string built = typeof(Application).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().FirstOrDefault(a => a.Key == "SourceDir")?.Value;
                foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory(), built ?? "/" })
                    for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                        if (Directory.Exists(Path.Combine(d.FullName, "src", "Assets"))) return s_dataPath = Path.Combine(d.FullName, "src", "Assets");
                return s_dataPath = Path.Combine(Directory.GetCurrentDirectory(), "src", "Assets");
            }
        }

        /// <summary>
        /// Taken from GAME_LANGUAGE (English if it is unset or unknown), not from the operating
        /// system's language as in Unity.
        /// </summary>
        public static SystemLanguage systemLanguage =>
            Enum.TryParse(Environment.GetEnvironmentVariable("GAME_LANGUAGE"), true, out SystemLanguage l) ? l : SystemLanguage.English;
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string version => "1.0";

        public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL: " + url); }
        /// <summary>
        /// Quit only sets a flag here; Unity's Application.Quit shuts the player down.
        /// </summary>
        public static void Quit() => Engine.quitRequested = true;
    }
}
