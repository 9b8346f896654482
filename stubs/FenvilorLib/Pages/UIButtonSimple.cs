// Replacement of the maker's framework: the NGUI click button (see UIButtonSimpleBase).
namespace Assets.FenvilorLib.Unity3D.NGUI.Pages
{
    public class UIButtonSimple : Assets.FenvilorLib.Unity3D.Pages.UIButtonSimpleBase
    {
    }
}
