using System;
using System.IO;
using Crusher.Core;
using Crusher.Core.Saving;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Starts the example's scene on a fresh prefs file and drives it with the start's commands.</summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly StringWriter log = new StringWriter();
        protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), $"crusher-prefs-{Guid.NewGuid()}.json");
        protected Game game;

        protected GameTest()
        {
            Environment.SetEnvironmentVariable("UNITY_PREFS_FILE", prefsFile);
            EngineHost.Output = log;
            game = Game.Start();
        }

        protected static Player Player => Player.Instance;

        /// <summary>Runs the commands; returns what they printed.</summary>
        protected string Run(params string[] commands)
        {
            var output = new StringWriter();
            foreach (var command in commands) game.Run(command, output);
            return output.ToString();
        }

        /// <summary>What show prints for the object at this path, or at the end of its path; null where it isn't shown.</summary>
        protected string Shown(string path)
        {
            foreach (var line in Run("show").Split('\n'))
            {
                int colon = line.IndexOf(": ");
                if (colon < 0) continue;
                var shownPath = line.Substring(0, colon);
                if (shownPath == path || shownPath.EndsWith("/" + path)) return line.Substring(colon + 2).TrimEnd();
            }
            return null;
        }

        /// <summary>Quits and starts again on the same prefs file.</summary>
        protected void Restart()
        {
            Run("quit");
            game = Game.Start();
        }

        /// <summary>Changes the saved game in PlayerPrefs.</summary>
        protected static void EditSave(Action<PlayerSaveData> change)
        {
            var save = JsonUtility.FromJson<PlayerSaveData>(PlayerPrefs.GetString("IdleMineCrusherSave"));
            change(save);
            PlayerPrefs.SetString("IdleMineCrusherSave", JsonUtility.ToJson(save));
        }

        /// <summary>Quits, changes the saved game, then starts again with it.</summary>
        protected void RestartWithSave(Action<PlayerSaveData> change)
        {
            Run("quit");
            EngineHost.Reset();
            EditSave(change);
            PlayerPrefs.Save();
            game = Game.Start();
        }

        public void Dispose()
        {
            EngineHost.Output = Console.Out;
            foreach (var name in new[] { "UNITY_PREFS_FILE", "UNITY_PLATFORM", "UNITY_SCREEN_WIDTH", "UNITY_SCREEN_HEIGHT", "UNITY_SCREEN_DPI" })
                Environment.SetEnvironmentVariable(name, null);
            File.Delete(prefsFile);
        }
    }
}
