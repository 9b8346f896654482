// Replacement of the maker's framework: the navigation controller of NGUI pages, starting on
// startPage.
namespace Assets.FenvilorLib.Unity3D.NGUI.Pages
{
    public class NavigationController : Assets.FenvilorLib.Unity3D.Pages.NavigationControllerBase
    {
        public NavigationController(PageBase startPage) : base(startPage)
        {
        }
    }
}
