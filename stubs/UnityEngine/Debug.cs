// Stand-in for UnityEngine.Debug and UnityEngine.Application: each log is one line on standard
// output ("Warning: ", "Error: ", "Exception: " before the other types) and goes to both log
// events; the platform is LinuxPlayer and the data folder is $BALL2K_DATA or ~/.ball2k.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Unity's LogType also has Assert = 1, which this stub leaves out; the other members keep
    /// Unity's numbers.
    /// </summary>
    public enum LogType
    {
        Error = 0,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Debug
    {
        /// <summary>
        /// Fixed to true here, whereas Unity gives true only in the editor and in development
        /// builds.
        /// </summary>
        public static bool isDebugBuild => true;

        public static void Log(object message) => Application.Emit(Text(message), "", LogType.Log);
        public static void LogWarning(object message) => Application.Emit(Text(message), "", LogType.Warning);
        public static void LogError(object message) => Application.Emit(Text(message), "", LogType.Error);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));

        internal static void LogException(Exception e) => Application.Emit(e.GetType().Name + ": " + e.Message, e.StackTrace ?? "", LogType.Exception);

        private static string Text(object message) => message is null ? "Null" : message.ToString();
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;
        public static event LogCallback logMessageReceivedThreaded;

        private static string dataPath;

        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static string version => "1.0";
        public static string unityVersion => "2019.4.0f1";
        /// <summary>
        /// Loop always steps a fixed 1/30 s whatever this holds; in Unity it sets the frame rate
        /// the player aims for.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;

        public static string persistentDataPath
        {
            get
            {
                if (dataPath is null)
                {
                    dataPath = Environment.GetEnvironmentVariable("BALL2K_DATA");
                    if (string.IsNullOrEmpty(dataPath))
                    {
                        dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".ball2k");
                    }
                    Directory.CreateDirectory(dataPath);
                }
                return dataPath;
            }
        }

        // There is no browser: the address is printed.
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
            Console.Out.Flush();
        }

        internal static void Emit(string condition, string stackTrace, LogType type)
        {
            Console.WriteLine(type == LogType.Log ? condition : type + ": " + condition);
            Console.Out.Flush();
            // Both events are raised for every message, on whatever thread logged it; Unity raises
            // logMessageReceived only for messages logged on the main thread.
            logMessageReceived?.Invoke(condition, stackTrace, type);
            logMessageReceivedThreaded?.Invoke(condition, stackTrace, type);
        }
    }
}
