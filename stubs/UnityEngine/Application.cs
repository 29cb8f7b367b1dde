// Stand-in for the Unity engine (UnityEngine.Application, Screen, Resolution, Debug): host-set paths, a fixed screen, console logging.
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath => Host.PersistentDataPath;
        /// <summary>
        /// Fixed in this stub; Unity returns the version set in the project's player settings.
        /// </summary>
        public static string version => "1.0";

        // OnApplicationQuit goes to every MonoBehaviour; the host's loop then ends.
        public static void Quit()
        {
            Engine.SendAll("OnApplicationQuit");
            Host.QuitRequested = true;
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        static Resolution cur;
        /// <summary>
        /// A fixed list here; Unity lists the modes the monitor supports.
        /// </summary>
        public static Resolution[] resolutions => new[] { Res(1280, 720), Res(1600, 900), Res(1920, 1080) };
        public static Resolution currentResolution => cur;
        public static int width => cur.width;
        public static int height => cur.height;
        public static bool fullScreen { get; set; }

        static Resolution Res(int w, int h) => new Resolution { width = w, height = h };

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            cur = Res(width, height);
            fullScreen = fullscreen;
        }

        internal static void Reset() => SetResolution(1920, 1080, true);
        static Screen() => Reset();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
