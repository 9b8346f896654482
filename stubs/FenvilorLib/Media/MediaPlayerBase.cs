// Replacement of the maker's framework: MediaPlayerBase, the app's sounds on AudioSources of a host object.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Media
{
    // Channels: voice and effects (one source per sound playing), background music, background sound (ambience).
    public class MediaPlayerBase
    {
        private const float LoudMusicVolume = 1f;
        private const float QuietMusicVolume = 0.3f;
        private const float LineGapSeconds = 0.5f;

        private readonly GameObject _host;
        private readonly string _rootPath;
        private readonly Dictionary<AudioSource, string> _sounds = new Dictionary<AudioSource, string>();
        private readonly AudioSource _music;
        private readonly AudioSource _ambience;
        private readonly SoundLineRunner _runner;
        private string _musicPath;
        private string _ambiencePath;
        private Coroutine _line;
        private string _linePath;

        // Voice and effect paths are relative to rootPath; music and ambience paths are full resource paths.
        public MediaPlayerBase(GameObject host, string rootPath)
        {
            _host = host;
            _rootPath = rootPath;
            _music = host.AddComponent<AudioSource>();
            _music.loop = true;
            _ambience = host.AddComponent<AudioSource>();
            _ambience.loop = true;
            _runner = host.AddComponent<SoundLineRunner>();
        }

        // Background music plays only while this is true; the game's player reads its options here.
        protected virtual bool IsMusicEnabled
        {
            get { return true; }
        }

        // The flags are accepted as the game passes them; no caller shows a meaning that changes the playback.
        public void PlaySound(string path, bool flag1 = false, bool flag2 = false)
        {
            PlaySound(path, 1f, flag1, false);
        }

        // Plays until it ends, or with loop until StopSound or StopAllSounds.
        public void PlaySound(string path, float volume, bool flag, bool loop)
        {
            var clip = LoadClip(path);
            if (clip == null)
            {
                return;
            }
            AudioSource source = null;
            foreach (var pair in _sounds)
            {
                if (!pair.Key.isPlaying)
                {
                    source = pair.Key;
                    break;
                }
            }
            source = source ?? _host.AddComponent<AudioSource>();
            _sounds[source] = path;
            source.clip = clip;
            source.volume = volume;
            source.loop = loop;
            source.Play();
        }

        public void StopSound(string path)
        {
            foreach (var pair in _sounds)
            {
                if (pair.Value == path)
                {
                    pair.Key.Stop();
                }
            }
        }

        // Stops the voice and effect sounds and any sound line; music and ambience go on.
        public void StopAllSounds()
        {
            StopLine();
            foreach (var source in _sounds.Keys)
            {
                source.Stop();
            }
        }

        // Plays the clips one after another, 500 ms apart, in place of any line still playing.
        public void PlaySoundsLine(params string[] paths)
        {
            StopLine();
            _line = _runner.StartCoroutine(Line(paths));
        }

        public void PlaySoundsLine(bool flag, params string[] paths)
        {
            PlaySoundsLine(paths);
        }

        public TimeSpan GetSoundDuration(string path)
        {
            var clip = LoadClip(path);
            return clip == null ? TimeSpan.Zero : TimeSpan.FromSeconds(clip.length);
        }

        public void PlayBackgroundMusic(string path, bool quiet = false)
        {
            if (!IsMusicEnabled)
            {
                return;
            }
            _music.volume = quiet ? QuietMusicVolume : LoudMusicVolume;
            Play(_music, ref _musicPath, path);
        }

        public void StopBackgroundMusic()
        {
            _music.Stop();
        }

        public void MakeBackgroundMusicLoud()
        {
            _music.volume = LoudMusicVolume;
        }

        public void MakeBackgroundMusicQuiet()
        {
            _music.volume = QuietMusicVolume;
        }

        // Loops the ambience (sea, underwater) beside the music.
        public void PlayBackgroundSound(string path)
        {
            Play(_ambience, ref _ambiencePath, path);
        }

        public void StopBackgroundSound()
        {
            _ambience.Stop();
        }

        // Stops the voice and effect sounds and frees their sources and clips.
        public void Clear()
        {
            StopAllSounds();
            foreach (var source in _sounds.Keys)
            {
                UnityEngine.Object.Destroy(source);
            }
            _sounds.Clear();
        }

        private static void Play(AudioSource source, ref string currentPath, string path)
        {
            if (source.isPlaying && currentPath == path)
            {
                return;
            }
            currentPath = path;
            source.clip = Resources.Load<AudioClip>(path);
            source.Play();
        }

        private AudioClip LoadClip(string path)
        {
            var clip = Resources.Load<AudioClip>(_rootPath + path);
            if (clip != null)
            {
                clip.name = path;
            }
            return clip;
        }

        private IEnumerator Line(string[] paths)
        {
            foreach (var path in paths)
            {
                _linePath = path;
                PlaySound(path);
                yield return new WaitForSeconds((float)GetSoundDuration(path).TotalSeconds + LineGapSeconds);
            }
            _line = null;
        }

        // Stops the line and the clip it is playing.
        private void StopLine()
        {
            if (_line != null)
            {
                _runner.StopCoroutine(_line);
                StopSound(_linePath);
                _line = null;
            }
        }

        // Runs the sound lines' coroutines on the host object.
        private class SoundLineRunner : MonoBehaviour
        {
        }
    }
}
