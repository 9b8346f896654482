using Assets.FenvilorLib.Unity3D.Application;

namespace letters.Scripts.Common
{
    /// <summary>
    /// The entry point typed as the game's application.
    /// </summary>
    public static class EntryPoint
    {
        public static letters.Scripts.Application Current
        {
            get { return (letters.Scripts.Application)EntryPointBase.Current; }
        }

        public static ResourcesLoaderBase ResourcesLoader
        {
            get { return EntryPointBase.ResourcesLoader; }
        }
    }
}
