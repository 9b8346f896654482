/*
 * Wraps the saved settings and progress as typed properties over the base class's key-value
 * getters and setters, and each getter returns its default when the key was never saved. Values
 * kept per letters set build their key from a prefix and the set number, so set 2's ship progress
 * is stored under ShipProgress2 and its finished flag under SetFinished2.
 */
using Assets.FenvilorLib.Unity3D.Application;

namespace letters.Scripts
{
    /// <summary>
    /// The game's options and progress, kept in PlayerPrefs so they survive a restart.
    /// </summary>
    public class OptionsProvider : OptionsBase
    {
        public bool MusicEnabled
        {
            // Music counts as on until something saves false, while baby mode below counts as off.
            get { return GetBool("MusicEnabled", true); }
            set { SetBool("MusicEnabled", value); }
        }

        public bool IsBabyMode
        {
            get { return GetBool("IsBabyMode", false); }
            set { SetBool("IsBabyMode", value); }
        }

        public int CurrentLettersSet
        {
            // Read-only here: nothing in this class changes the current set, so it stays 0 unless
            // the value is saved elsewhere.
            get { return GetInt("CurrentLettersSet", 0); }
        }

        public int CurrentOpenActivity
        {
            get { return GetInt("CurrentOpenActivity", 0); }
            set { SetInt("CurrentOpenActivity", value); }
        }

        public bool IsSameActivity
        {
            get { return GetBool("IsSameActivity", false); }
            set { SetBool("IsSameActivity", value); }
        }

        /// <summary>
        /// True when the set is finished.
        /// </summary>
        public bool GetlettersSetProgress(int set)
        {
            return GetBool("SetFinished" + set, false);
        }

        public void SavelettersSetProgress(int set, bool finished)
        {
            SetBool("SetFinished" + set, finished);
        }

        public int GetShipProgress(int set)
        {
            // The number of ship parts placed for the set, 0 when nothing was saved; RewardsPage
            // uses this count as the index of the next part to offer.
            return GetInt("ShipProgress" + set, 0);
        }

        public void SaveShipProgress(int set, int progress)
        {
            SetInt("ShipProgress" + set, progress);
        }

        /// <summary>
        /// The progress of each activity is one integer under its own fixed key, shared by all
        /// sets.
        /// </summary>
        public int DolphinProgress
        {
            get { return GetInt("DolphinProgress", 0); }
            set { SetInt("DolphinProgress", value); }
        }

        public int FormingProgress
        {
            get { return GetInt("FormingProgress", 0); }
            set { SetInt("FormingProgress", value); }
        }

        public int IdentifyingProgress
        {
            get { return GetInt("IdentifyingProgress", 0); }
            set { SetInt("IdentifyingProgress", value); }
        }

        public int LowerCaseProgress
        {
            get { return GetInt("LowerCaseProgress", 0); }
            set { SetInt("LowerCaseProgress", value); }
        }

        public int NamingProgress
        {
            get { return GetInt("NamingProgress", 0); }
            set { SetInt("NamingProgress", value); }
        }

        public int RecognizingProgress
        {
            get { return GetInt("RecognizingProgress", 0); }
            set { SetInt("RecognizingProgress", value); }
        }
    }
}
