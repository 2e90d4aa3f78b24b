using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Loads a scene as example/Play does, with a fresh save folder and log.</summary>
    public static class Scenes
    {
        /// <param name="saved">Runs first, on the fresh saves (to store what an earlier run kept).</param>
        public static void Load(string scene, Action saved = null)
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_IP", "127.0.0.1");
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            lock (Debug.logs) Debug.logs.Clear();
            AndroidJavaObject.calls.Clear();
            saved?.Invoke();
            Play.Load(scene);
        }

        /// <summary>Runs typed commands as the host reads them; returns what the last one showed.</summary>
        public static string Run(params string[] commands)
        {
            string shown = "";
            foreach (string c in commands) shown = Play.Run(c);
            return shown;
        }

        public static T Script<T>() where T : MonoBehaviour => (T)Host.Script(typeof(T).Name);

        /// <summary>The log lines that report an exception (the engine logs and goes on, as Unity does).</summary>
        public static string[] Exceptions()
        {
            lock (Debug.logs) return Debug.logs.FindAll(l => l.StartsWith("Exception")).ToArray();
        }
    }
}
