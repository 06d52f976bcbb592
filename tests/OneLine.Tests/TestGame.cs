using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Main.Game;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OneLine.Tests
{
    /// <summary>
    /// Starts the game as the host does, on a PlayerPrefs file of its own; a restart is a new process's start.
    /// </summary>
    public static class TestGame
    {
        public static string PrefsPath { get; private set; }

        /// <summary>A fresh PlayerPrefs file; then the start.</summary>
        public static SceneData Start()
        {
            PrefsPath = Path.Combine(Path.GetTempPath(), "oneline-test-" + Guid.NewGuid().ToString("N") + ".json");
            Environment.SetEnvironmentVariable("ONELINE_PLAYERPREFS", PrefsPath);
            Environment.SetEnvironmentVariable("ONELINE_SERVERTIME_URL", "http://localhost:1/servertime");
            Environment.SetEnvironmentVariable("ONELINE_RECOMMEND_URL", "http://localhost:1/recommend.json");
            return Restart(false);
        }

        /// <summary>Ends the running game (saving as on quit, unless told not to) and starts it again on the same file.</summary>
        public static SceneData Restart(bool save = true)
        {
            if (save) EngineLoop.Quit();
            DropInstances();
            EngineLoop.Reset();
            var scene = MainScene.Load();
            EngineLoop.Frame();
            return scene;
        }

        /// <summary>What a new process would not hold: the game's cached singletons.</summary>
        public static void DropInstances()
        {
            foreach (var type in typeof(SceneData).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
            {
                foreach (var field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!field.IsInitOnly && !field.IsLiteral && field.Name.IndexOf("instance", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        field.SetValue(null, null);
                    }
                }
            }
        }

        public static T Find<T>(string name = null) where T : Component
            => (T)UnityEngine.Object.FindObjectOfType(typeof(T)) is T found && (name == null || found.name == name) ? found : null;
    }
}
