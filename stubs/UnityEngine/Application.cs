// Stand-in for Unity's Application: level loading, platform, paths, URLs and quitting.
using System;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor,
        WindowsEditor,
        IPhonePlayer,
        Android
    }

    // What LoadLevelAsync and UnloadUnusedAssets return.
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public static class Application
    {
        internal static string _pendingLevel;
        internal static AsyncOperation _pendingOperation;

        public static string loadedLevelName { get; internal set; }

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static string persistentDataPath { get { return PlayerPrefs.folder; } }
        public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        // The level is loaded at the end of the current frame.
        public static void LoadLevel(string name)
        {
            _pendingLevel = name;
            _pendingOperation = null;
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            LoadLevel(name);
            _pendingOperation = new AsyncOperation();
            return _pendingOperation;
        }

        public static void OpenURL(string url) { Console.Out.WriteLine("[url] " + url); }

        // Set by Quit: the host stops after the frame.
        public static bool isQuitRequested { get; internal set; }

        public static void Quit()
        {
            Console.Out.WriteLine("[quit]");
            isQuitRequested = true;
        }
    }
}
