using Assets.FenvilorLib.Unity3D.Application;
using Assets.FenvilorLib.Unity3D.Media;
using UnityEngine;

namespace letters.Scripts
{
    /// <summary>
    /// The game's media player: the sea and underwater ambience, and music only while the options
    /// allow it.
    /// </summary>
    public class MediaPlayer : MediaPlayerBase
    {
        public MediaPlayer(GameObject host, string rootPath) : base(host, rootPath)
        {
        }

        protected override bool IsMusicEnabled
        {
            get { return ((Application)EntryPointBase.Current).AppOptions.MusicEnabled; }
        }

        public void PlayUnderwaterSound()
        {
            PlayBackgroundSound(SoundName.BackgroundEffects_UnderwaterAmbience);
        }

        public void PlaySeaSound()
        {
            PlayBackgroundSound(SoundName.BackgroundEffects_SeaAmbience);
        }
    }
}
