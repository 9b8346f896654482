// Stand-in for the analytics service, inside the replacement of the maker's framework: each
// event is printed.
using UnityEngine.StandIn;

namespace Assets.FenvilorLib.Unity3D.Analytics
{
    public class FlurryAgent
    {
        private static readonly FlurryAgent _instance = new FlurryAgent();

        public static FlurryAgent Instance
        {
            get { return _instance; }
        }

        public void logEvent(string eventName)
        {
            Engine.Print("event: " + eventName);
        }
    }
}
