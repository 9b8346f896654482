// Replacement of the maker's framework: namespaces the game imports without using a type from
// them (each needs one type to exist), Position, and NotificationBase.
using Assets.FenvilorLib.Unity3D.Application;

// The corner of the page where a tasks manager puts a button. Global: its users import no
// common namespace.
public enum Position
{
    LeftTop,
    LeftBottom
}

namespace Assets.FenvilorLib.Unity3D
{
    // The app options, for notifications.
    public class NotificationBase
    {
        public static OptionsBase Options { get; set; }
    }
}

namespace Assets.FenvilorLib.Unity3D.NGUI
{
    public static class NguiNamespace
    {
    }
}

namespace Assets.FenvilorLib.Unity3D.Localize
{
    public static class LocalizeNamespace
    {
    }
}

namespace Assets.FenvilorLib.Unity3D.FirstLaunch
{
    public static class FirstLaunchNamespace
    {
    }
}

namespace Assets.FenvilorLib.Unity3D.Cubes
{
    public static class CubesNamespace
    {
    }
}

namespace Assets.FenvilorLib.Unity3D.StandardClasses
{
    public static class StandardClassesNamespace
    {
    }
}

namespace Assets.FenvilorLib.Unity3D.Audio
{
    public static class AudioNamespace
    {
    }
}
