// Stand-in for the store's billing, inside the replacement of the maker's framework: it answers
// "not paid". Buy prints the request and the app stays unpaid; only a test's own call to
// SetPaidForTest makes it paid. Cancel leaves the offer.
using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.FullVersionHelper;
using UnityEngine.StandIn;

namespace Assets.FenvilorLib.Unity3D.FullVersionHelper
{
    public static class FullVersionHelperComponentBase
    {
        // Where the store's answer is shown.
        public enum PageForModularioPopup
        {
            CurrentPage
        }
    }
}

namespace Assets.FenvilorLib.Unity3D.NGUI.FullVersionHelper
{
    public class FullVersionHelperBase
    {
        private static bool _paid;

        public bool IsFullVersion
        {
            get { return _paid; }
        }

        public static void SetPaidForTest(bool paid)
        {
            _paid = paid;
        }

        // The flag's meaning is not shown by the callers; it is unused.
        public void Buy(bool flag, FullVersionHelperComponentBase.PageForModularioPopup page)
        {
            Engine.Print("buy: full version");
        }

        public void Cancel()
        {
            EntryPointBase.NavigationController.GoBack();
        }
    }
}
