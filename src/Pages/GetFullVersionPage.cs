/*
 * Shows the full-version offer page: on the first visit its buy button is wired to the
 * full-version helper's Buy and its back button to Cancel. While the page is shown, the
 * application's load type is Scroll, and leaving sets it to LoadingPage.
 */
namespace letters.Scripts.Pages
{
    using Assets.FenvilorLib.Unity3D.Application;
    using Assets.FenvilorLib.Unity3D.NGUI.Pages;
    using Assets.FenvilorLib.Unity3D.Pages;

    public class GetFullVersionPage : PageBase
    {
        public UIButtonLockable GetFullVersionButton;
        public UIButtonSimpleBase GoBackButton;

        private bool _isFirstRun = true;

        public override void OnNavigatedTo(object arg)
        {
            // The handlers are attached once per page instance, so repeat visits don't stack them.
            if (this._isFirstRun)
            {
                this._isFirstRun = false;
                this.InitPage();
            }
            base.OnNavigatedTo(arg);
            ((Application)EntryPointBase.Current).LoadTypeBase = EntryPointBase.LoadPage.Scroll;
        }

        public override void OnNavigatedFrom()
        {
            base.OnNavigatedFrom();
            ((Application)EntryPointBase.Current).LoadTypeBase = EntryPointBase.LoadPage.LoadingPage;
        }

        private void InitPage()
        {
            // The helper is read once here, and both handlers keep using that instance.
            var helper = EntryPointBase.FullVersionHelper;
            this.GetFullVersionButton.Click += (sender, args) => helper.Buy(true, Assets.FenvilorLib.Unity3D.FullVersionHelper.FullVersionHelperComponentBase.PageForModularioPopup.CurrentPage);
            this.GoBackButton.Click += (sender, args) => helper.Cancel();
        }
    }
}
