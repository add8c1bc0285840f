using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using Object = UnityEngine.Object;
using Window = H.Framework.Windows.Window;

namespace DropDunkPlayer
{
    /// <summary>
    /// The Unity player's part: resets the host on the data folder, loads the Startup scene, then runs a player's
    /// commands from standard input and prints what the screen shows after each.
    /// </summary>
    public static class Program
    {
        private const string Usage = "Commands: wait S | touch X Y | release | click NAME | key K | quit";

        public static int Main(string[] args)
        {
            Host.Reset(args.Length > 0 ? args[0] : "PlayerData");
            Scenes.Register();
            Host.LoadScene(Scenes.Startup);
            Host.Frame();
            PrintScreen();

            string line;
            while (!Host.HasQuit && (line = Console.ReadLine()) != null)
            {
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                {
                    continue;
                }

                Console.WriteLine("> " + line);
                try
                {
                    Run(words);
                }
                catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
                {
                    // a missing or unreadable argument: the command is not run
                    Console.WriteLine(Usage);
                }

                PrintScreen();
            }

            Console.WriteLine("DropDunk player stopped.");
            return 0;
        }

        private static void Run(string[] words)
        {
            switch (words[0])
            {
                case "wait":
                    Host.Run(Number(words[1]));
                    return;
                case "touch":
                    Host.Touch(Number(words[1]), Number(words[2]));
                    break;
                case "release":
                    Host.Release();
                    break;
                case "click":
                    var name = string.Join(" ", words.Skip(1));
                    var target = FindClickable(name);
                    if (target == null)
                    {
                        Console.WriteLine($"No object called {name} can be clicked");
                        return;
                    }

                    Host.Click(target.gameObject);
                    break;
                case "key":
                    Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                    break;
                case "quit":
                    Host.Quit();
                    return;
                default:
                    Console.WriteLine(Usage);
                    return;
            }

            Host.Frame();
        }

        /// <summary>The active object of that name (a clone's name too) that a click reaches.</summary>
        public static Transform FindClickable(string name) =>
            Object.FindObjectsOfType<Transform>().FirstOrDefault(t => (t.name == name || t.name == name + "(Clone)") && !UnderGroup(t, g => !g.blocksRaycasts));

        private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

        /// <summary>The open windows that show, and the text of each active Text that is not faded out or under a hidden canvas group.</summary>
        private static void PrintScreen()
        {
            if (Host.HasQuit)
            {
                return;
            }

            var windows = Object.FindObjectsOfType<Window>().Where(w => !UnderGroup(w.transform, IsFaded)).Select(w => w.name.Replace("(Clone)", string.Empty));
            Console.WriteLine("[screen] windows: " + string.Join(", ", windows));
            var texts = Object.FindObjectsOfType<Text>().Where(t => t.text.Length > 0 && IsVisible(t)).Select(t => $"{t.name}: {t.text}");
            Console.WriteLine("[screen] texts: " + string.Join(" | ", texts));
        }

        private static bool IsVisible(Text text) => text.color.a > 0.01f && !UnderGroup(text.transform, IsFaded);

        private static bool IsFaded(CanvasGroup group) => group.alpha <= 0.01f;

        /// <summary>Whether a CanvasGroup on the object or above it matches: like Unity's raycaster, a click does not reach under one that blocks no raycasts.</summary>
        private static bool UnderGroup(Transform transform, Func<CanvasGroup, bool> match)
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group != null && match(group))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
