// Stand-in for the host's part of Unity (the player app): makes the main scene's object with cMain,
// steps the frame loop and feeds input from commands typed on standard input, one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using StandIn;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Commands: wait SECONDS, touch, release, touch2, release2, back, pause, resume,
    /// click UITYPE METHOD, swipe INDEX, look, quit (README lists what each does).
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Frames advance only when the host is stepped here, three at start and then as commands
        /// ask, whereas the Unity player runs its frame loop continuously.
        /// </summary>
        public static int Main(string[] inArgs)
        {
            Host.Reset();
            new GameObject("Main").AddComponent<cMain>();
            for (int i = 0; i < 3; i++)
            {
                Host.Frame();
            }

            string line;
            while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }

                Console.WriteLine("> " + line);
                string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (words[0] == "quit")
                {
                    break;
                }

                try
                {
                    Execute(words);
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + (e is TargetInvocationException && e.InnerException != null ? e.InnerException : e));
                }
            }

            if (Host.QuitRequested)
            {
                Console.WriteLine("(the game quit)");
            }
            return 0;
        }

        private static void Execute(string[] inWords)
        {
            Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
            switch (inWords[0])
            {
                case "wait": Host.Run(float.Parse(inWords[1], CultureInfo.InvariantCulture)); break;
                case "touch": Host.TouchDown(0, centre); Host.Frame(); break;
                case "release": Host.TouchUp(0); Host.Frame(); break;
                case "touch2":
                    Host.TouchDown(0, centre - new Vector2(100f, 0f));
                    Host.TouchDown(1, centre + new Vector2(100f, 0f));
                    Host.Frame();
                    break;
                case "release2": Host.TouchUp(0); Host.TouchUp(1); Host.Frame(); break;
                case "back": Host.KeyDown(KeyCode.Escape); Host.Frame(); break;
                case "pause": Host.ApplicationPause(true); break;
                case "resume": Host.ApplicationPause(false); break;
                case "click": Click(inWords[1], inWords[2]); Host.Frame(); break;
                case "swipe": Swipe(int.Parse(inWords[1], CultureInfo.InvariantCulture)); Host.Frame(); break;
                case "look": Look(); break;
                default: Console.WriteLine("unknown command: " + inWords[0]); break;
            }
        }

        /// <summary> The shown UIs: active cUIBase objects. </summary>
        private static cUIBase[] ShownUIs()
        {
            return UnityEngine.Object.FindObjectsOfType<cUIBase>().Where(ui => ui != null && ui.gameObject.activeInHierarchy).ToArray();
        }

        private static void Click(string inUIType, string inMethod)
        {
            cUIBase ui = ShownUIs().FirstOrDefault(u => u.GetType().Name == inUIType);
            if (ui == null)
            {
                Console.WriteLine("no shown UI " + inUIType);
                return;
            }

            MethodInfo method = ui.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.Name == inMethod).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            if (method == null)
            {
                Console.WriteLine(inUIType + " has no public method " + inMethod);
                return;
            }

            object[] args = method.GetParameters().Select(p => p.HasDefaultValue ? p.DefaultValue
                : (p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null)).ToArray();
            method.Invoke(ui, args);
        }

        private static void Swipe(int inIndex)
        {
            UICenterOnChild center = UnityEngine.Object.FindObjectOfType<UICenterOnChild>();
            UIGrid grid = UnityEngine.Object.FindObjectOfType<UIGrid>();
            if (center == null || grid == null || inIndex < 0 || inIndex >= grid.transform.childCount)
            {
                Console.WriteLine("no list item " + inIndex);
                return;
            }

            center.CenterOn(grid.transform.GetChild(inIndex));
        }

        private static void Look()
        {
            Console.WriteLine("main state: " + cSingleton<cMainManager>.Instance.GetCurStateKey()
                + ", game state: " + cSingleton<cGameManager>.Instance.GetCurStateKey());
            foreach (cUIBase ui in ShownUIs())
            {
                StringBuilder labels = new StringBuilder();
                foreach (UILabel label in ui.GetComponentsInChildren<UILabel>())
                {
                    if (label.gameObject.activeInHierarchy)
                    {
                        labels.Append(" [" + label.name + ": " + label.text + "]");
                    }
                }
                Console.WriteLine("UI " + ui.GetType().Name + labels);
            }

            cCharacter player = cSingleton<cPlayerManager>.Instance.Player;
            if (player != null)
            {
                Vector3 pos = player.transform.position;
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "runner: {0} at ({1:0.00}, {2:0.00}, {3:0.00}) speed {4:0.00}",
                    player.GetCurStateKey(), pos.x, pos.y, pos.z, player.GetVelocity().z));
            }
        }
    }
}
