// Replacement of the maker's framework: the app options, kept in PlayerPrefs. It counts launches
// and keeps the time of the first one; a game's options add their own values through the
// protected helpers.
using System;
using System.Globalization;
using UnityEngine;

namespace Assets.FenvilorLib.Unity3D.Application
{
    public class OptionsBase
    {
        private const string LaunchCountKey = "LaunchCount";
        private const string FirstLaunchKey = "FirstLaunch";

        // Launches recorded so far; zero before the first is recorded.
        public int LaunchCount
        {
            get { return GetInt(LaunchCountKey, 0); }
        }

        // The first recorded launch; now while none is recorded.
        public DateTime FirstLaunch
        {
            get
            {
                var ticks = GetString(FirstLaunchKey, "");
                return ticks == "" ? DateTime.Now : new DateTime(long.Parse(ticks, CultureInfo.InvariantCulture));
            }
        }

        internal void RecordLaunch()
        {
            if (LaunchCount == 0)
            {
                SetString(FirstLaunchKey, DateTime.Now.Ticks.ToString(CultureInfo.InvariantCulture));
            }
            SetInt(LaunchCountKey, LaunchCount + 1);
        }

        protected int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        protected void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
            PlayerPrefs.Save();
        }

        protected bool GetBool(string key, bool defaultValue)
        {
            return GetInt(key, defaultValue ? 1 : 0) != 0;
        }

        protected void SetBool(string key, bool value)
        {
            SetInt(key, value ? 1 : 0);
        }

        protected string GetString(string key, string defaultValue)
        {
            return PlayerPrefs.GetString(key, defaultValue);
        }

        protected void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
            PlayerPrefs.Save();
        }
    }
}
