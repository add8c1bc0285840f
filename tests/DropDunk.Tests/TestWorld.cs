using System.Collections.Generic;
using System.IO;
using System.Reflection;
using DropDunkPlayer;
using UnityEngine;
using UnityStandIn;

namespace DropDunk.Tests
{
    /// <summary>Each test starts on a fresh host world over its own empty data folder, with Random seeded.</summary>
    public static class TestWorld
    {
        /// <summary>The log lines since the last reset.</summary>
        public static readonly List<string> Log = new List<string>();

        static TestWorld()
        {
            Application.logMessageReceived += (message, stackTrace, type) => Log.Add(type == LogType.Log ? message : $"{type}: {message}");
        }

        public static string Reset(int seed = 1, string folder = null)
        {
            folder = folder ?? Path.Combine(Path.GetTempPath(), "DropDunkTests", Path.GetRandomFileName());
            Host.Reset(folder);
            Random.InitState(seed);

            // a fresh world is a fresh run of the app: the game's static state starts anew too
            typeof(H.Internal.Windows.ResultBannersContainer).GetField("currencyShown", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
            H.Framework.Scenes.SceneController.OnLoadScene = null;
            H.Framework.Scenes.SceneController.OnSceneLoaded = null;
            H.Games.DropDunk.Code.Core.ConsoleParameters.GodMode = false;
            Log.Clear();
            return folder;
        }

        /// <summary>Starts the example's app as a player would and waits for the gameplay scene's Start window.</summary>
        public static string StartApp(int seed = 1, string folder = null)
        {
            folder = Reset(seed, folder);
            Scenes.Register();
            Host.LoadScene(Scenes.Startup);
            Host.Run(1f);
            return folder;
        }

        /// <summary>Starts the app, then a game with the Start window's start button.</summary>
        public static string StartGame(int seed = 1, string folder = null)
        {
            folder = StartApp(seed, folder);
            Click("StartButton");
            Host.Run(0.5f);
            return folder;
        }

        /// <summary>The active object of that name (a clone's name too) that a click reaches, as the player picks it.</summary>
        public static GameObject Find(string name) => Program.FindClickable(name)?.gameObject;

        public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

        /// <summary>Runs frames until the condition holds (true) or the time is up (false).</summary>
        public static bool RunUntil(System.Func<bool> condition, float maxSeconds)
        {
            for (var time = 0f; time < maxSeconds; time += 1f / 60f)
            {
                if (condition())
                {
                    return true;
                }

                Host.Frame();
            }

            return condition();
        }

        public static void Click(string name)
        {
            Host.Click(Find(name));
            Host.Frame();
        }

        public static string Text(string name) => Find(name).GetComponent<UnityEngine.UI.Text>().text;
    }
}
