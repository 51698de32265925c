// Stand-in for Unity's engine (UnityEngine.Application), not the engine rebuilt: the save folder and quitting.
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Application
    {
        static string dataPath;

        /// <summary>A folder under the user's temp folder unless the host sets another; it is created on first use.</summary>
        public static string persistentDataPath
        {
            get
            {
                dataPath ??= Path.Combine(Path.GetTempPath(), Assembly.GetEntryAssembly()?.GetName().Name ?? "UnityPlayer");
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set => dataPath = value;
        }

        /// <summary>Sends OnApplicationQuit to active behaviours and asks the host's loop to stop.</summary>
        public static void Quit()
        {
            if (PlayerLoop.QuitRequested) return;
            PlayerLoop.QuitRequested = true;
            PlayerLoop.SendQuit();
        }
    }
}
