/*
 * Registers a Modulario module starter asset whose GetModuleAssetBundles returns null for any app,
 * exercise and parameters, so it names no asset bundles.
 */
using System.Collections.Generic;
using Assets.FenvilorLib.Unity3D.Modulario;
using Boomlagoon.JSON;
using UnityEngine;

namespace letters.Scripts.TasksManagers
{
    [CreateAssetMenu(fileName = "ModuleStarter", menuName = "Modulario/Create ModuleStarter", order = 0)]
    public class ModuleStarter : ModuleStarterBase
    {
        public override List<string> GetModuleAssetBundles(string appName, string exerciseName, JSONObject parameters)
        {
            return null;
        }
    }
}
