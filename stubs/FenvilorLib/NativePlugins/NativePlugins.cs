// Stand-in for the phone's native plugin, inside the replacement of the maker's framework: the
// language and country come from the machine's culture; store requests are printed.
using System.Globalization;
using UnityEngine.StandIn;

namespace Assets.FenvilorLib.Unity3D.NativePlugins
{
    public interface INativePlugin
    {
        string Language();
        string Country();
        void RateThisApp();
        void ShowOtherApp(string appId);
    }

    public class NativePluginFactory
    {
        public INativePlugin GetNativePlugin()
        {
            return new MachinePlugin();
        }

        private class MachinePlugin : INativePlugin
        {
            public string Language()
            {
                return CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            }

            // The region part of the culture name ("en-US" gives "US"); none gives "".
            public string Country()
            {
                var name = CultureInfo.CurrentCulture.Name;
                var dash = name.LastIndexOf('-');
                return dash < 0 ? "" : name.Substring(dash + 1);
            }

            public void RateThisApp()
            {
                Engine.Print("rate app");
            }

            public void ShowOtherApp(string appId)
            {
                Engine.Print("show app: " + appId);
            }
        }
    }
}
