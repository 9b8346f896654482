// The host: what the engine does around the game. It builds the scene, starts the application,
// runs frames and turns typed commands into input.
using System;
using System.Globalization;
using System.Linq;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.Modulario;
using Assets.FenvilorLib.Unity3D.Pages;
using NGUI.StandIn;
using UnityEngine;
using UnityEngine.StandIn;
using Application = letters.Scripts.Application;

namespace example
{
    public class Host
    {
        private int _exceptionsShown;

        public Application App { get; private set; }

        // Starts the game on a fresh engine and shows the start menu.
        public void Start()
        {
            Engine.Reset();
            // The framework's statics as a new process has them.
            EntryPointBase.Current = null;
            EntryPointBase.NavigationController = null;
            EntryPointBase.ResourcesLoader = null;
            EntryPointBase.Loading = null;
            _exceptionsShown = 0;
            App = Scene.Build();
            Wait(1.5f);
        }

        // Runs one command line; false for a line it does not know.
        public bool Run(string line)
        {
            var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return true;
            }
            switch (words[0] + "/" + words.Length)
            {
                case "wait/2":
                    Wait(Number(words[1]));
                    break;
                case "open/2":
                    // The activity's own tasks manager again, after an exercise.
                    if (Scene.Standalone.ContainsKey(words[1]))
                    {
                        ((IModule)Scene.Pages[words[1]]).SetTasksManager(Scene.Standalone[words[1]]);
                    }
                    EntryPointBase.NavigationController.NavitageTo(Scene.Pages[words[1]]);
                    Wait(0.1f);
                    break;
                case "open/3":
                    ModularioHost.Open(Scene.Pages[words[1]], Scene.Managers[words[2]], Scene.Starter);
                    Wait(0.1f);
                    break;
                case "tap/2":
                    Tap(Find(words[1]));
                    break;
                case "swipe/3":
                    Touch.Swipe(Find(words[1]), Number(words[2]));
                    break;
                case "drag/5":
                    Drag(new Vector2(Number(words[1]), Number(words[2])), new Vector2(Number(words[3]), Number(words[4])));
                    break;
                case "key/2" when words[1] == "escape":
                    Engine.PressKey(KeyCode.Escape);
                    Wait(0.1f);
                    break;
                case "look/1":
                    Look();
                    break;
                default:
                    return false;
            }
            ShowExceptions();
            return true;
        }

        public void Wait(float seconds)
        {
            Engine.Run(seconds);
            ShowExceptions();
        }

        // A finger on an object: the touch that the engine reads, and NGUI's messages to the object.
        public void Tap(GameObject target)
        {
            Engine.SetMouse((Vector2)target.transform.position + new Vector2(Screen.width / 2f, Screen.height / 2f), true);
            Touch.Tap(target);
            Engine.Step();
            Engine.ReleaseMouse();
            Wait(0.1f);
        }

        // A finger across the screen, in pixels: down, ten moves, up.
        public void Drag(Vector2 from, Vector2 to)
        {
            Engine.SetMouse(from, true);
            Engine.Step();
            for (var i = 1; i <= 10; i++)
            {
                Engine.SetMouse(Vector2.Lerp(from, to, i / 10f), true);
                Engine.Step();
            }
            Engine.ReleaseMouse();
            Wait(0.1f);
        }

        // An active object by name; on the current page and its popups first.
        public static GameObject Find(string name)
        {
            var page = NavigationControllerBase.Pages.Last().gameObject;
            var found = Engine.Objects.Where(go => go.name == name && go.activeInHierarchy).ToList();
            var onPage = found.FirstOrDefault(go => go.transform.IsChildOf(page.transform));
            if (onPage == null && found.Count == 0)
            {
                throw new ArgumentException("nothing on screen is called " + name);
            }
            return onPage ?? found[0];
        }

        private void Look()
        {
            var page = NavigationControllerBase.Pages.Last().gameObject;
            Engine.Print("on screen (" + page.name + "):");
            foreach (var line in Renderer.List(page))
            {
                Engine.Output("    " + line);
            }
        }

        private void ShowExceptions()
        {
            for (; _exceptionsShown < Engine.Exceptions.Count; _exceptionsShown++)
            {
                Engine.Print("error: " + Engine.Exceptions[_exceptionsShown]);
            }
        }

        private static float Number(string word)
        {
            return float.Parse(word, CultureInfo.InvariantCulture);
        }
    }
}
