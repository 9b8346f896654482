// Stand-in for the maker's server, inside the replacement of the maker's framework: the list of
// the maker's other apps and the news shown on the menu. The stand-in lists no apps and has no
// news unless a test sets NewsForTest.
using UnityEngine;
using UnityEngine.StandIn;

namespace Assets.FenvilorLib.Unity3D.MoreGames
{
    public static class AppData
    {
        // The store id of one of the maker's apps; the stand-in knows no ids and gives the short
        // name.
        public static string GetAnyVersionId(string shortName)
        {
            return shortName;
        }
    }

    public class NewsHelper
    {
        // The news a test wants shown next; shown once.
        public static string NewsForTest;

        private static readonly NewsHelper _instance = new NewsHelper();

        public static NewsHelper Instance
        {
            get { return _instance; }
        }

        public bool NeedShowPopUp
        {
            get { return NewsForTest != null; }
        }

        public void ShowPopUp()
        {
            Engine.Print("news: " + NewsForTest);
            NewsForTest = null;
        }
    }
}

namespace Assets.FenvilorLib.Unity3D.NGUI.MoreGames
{
    // The list of the maker's other apps, on the more-games prefab; the stand-in's list is empty.
    // With custom loading it stays hidden until the loading screen has gone.
    public class UIMoreGames : MonoBehaviour
    {
        public void Init(bool customLoading)
        {
            if (customLoading)
            {
                DisableForCustomLoading();
            }
        }

        public void EnableForCustomLoading()
        {
            gameObject.SetActive(true);
        }

        public void DisableForCustomLoading()
        {
            gameObject.SetActive(false);
        }
    }
}
