// Replacement of the maker's framework: the Modulario side of an activity (a module the host app
// runs as exercises), and a stand-in for that host: Open loads the bundles that the module's
// starter asks for, hands the page its tasks manager and shows it; CompleteExercise prints the exercise and goes back to where it was opened from.
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.NGUI.Pages;
using Assets.FenvilorLib.Unity3D.Pages.ResourcesLoader;
using Boomlagoon.JSON;
using UnityEngine;
using UnityEngine.StandIn;

namespace Assets.FenvilorLib.Unity3D.Modulario
{
    // A page the host can run with a tasks manager.
    public interface IModule
    {
        void SetTasksManager(TasksManagerBase tasksManager);
    }

    public abstract class ModuleStarterBase : ScriptableObject
    {
        // The content bundles the module needs for an exercise; null for none.
        public abstract List<string> GetModuleAssetBundles(string appName, string exerciseName, JSONObject parameters);
    }

    public static class ModularioHost
    {
        public static void Open(PageBase page, TasksManagerBase manager, ModuleStarterBase starter)
        {
            var bundles = starter.GetModuleAssetBundles("letters", manager.name, new JSONObject());
            if (bundles != null)
            {
                ((ResourcesLoaderStreamingAssets)EntryPointBase.ResourcesLoader).LoadBundles(bundles, false);
            }
            ((IModule)page).SetTasksManager(manager);
            manager.SetPageBase(page);
            EntryPointBase.NavigationController.NavitageTo(page);
        }

        public static void CompleteExercise(TasksManagerBase manager)
        {
            Engine.Print("exercise completed: " + manager.name);
            EntryPointBase.NavigationController.GoBack();
        }
    }
}
