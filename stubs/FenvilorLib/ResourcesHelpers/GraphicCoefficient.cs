// Replacement of the maker's framework: the ratio of atlas pixels to layout units. The atlases
// are drawn at the layout size, so it is 1.
namespace Assets.FenvilorLib.Unity3D.ResourcesHelpers
{
    public static class GraphicCoefficient
    {
        public static float GetCoefficient()
        {
            return 1f;
        }
    }
}
