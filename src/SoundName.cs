/*
 * Collects the resource paths of the game's audio clips as string constants, grouped by activity
 * through their folder prefixes. Most name one clip. Those ending in an underscore or slash are
 * prefixes or folders that a caller completes with its own suffix, and the shared feedback group
 * near the end has no Acts or Sounds root.
 */
namespace letters.Scripts
{
    public static class SoundName
    {
        /// <summary>
        /// Ship wreck activity sounds; several lines have a parallel entry with a _numbers suffix,
        /// as Ship_1 and Ship_1_numbers.
        /// </summary>
        public const string ShipWreck_ChestComplete = "Acts/ShipWreck/chest_complete";
        public const string ShipWreck_ChestOpen = "Acts/ShipWreck/chest_open";
        public const string ShipWreck_CoinDrop = "Acts/ShipWreck/coin_drop_into_chest";
        public const string ShipWreck_CoinInstall = "Acts/ShipWreck/coin_install";
        public const string ShipWreck_CoinGrab = "Acts/ShipWreck/coinGrab";
        public const string ShipWreck_IntroInstruction = "Acts/ShipWreck/Ship/Ship_1";
	    public const string ShipWreck_IntroInstruction_numbers = "Acts/ShipWreck/Ship/Ship_1_numbers";

        public const string ShipWreck_FlashLightInstruction = "Acts/ShipWreck/Ship/Ship_2";
        public const string ShipWreck_FlashLightInstruction_numbers = "Acts/ShipWreck/Ship/Ship_2_numbers";
        public const string ShipWreck_FirstFindTheLetter = "Acts/ShipWreck/Ship/Ship_3";
        public const string ShipWreck_FirstFindTheLetter_numbers = "Acts/ShipWreck/Ship/Ship_3_numbers";
        public const string ShipWreck_FinalInstruction = "Acts/ShipWreck/Ship/Ship_4";
        public const string ShipWreck_Praise1 = "Acts/ShipWreck/Ship/Ship_5";
        public const string ShipWreck_Praise1_numbers = "Acts/ShipWreck/Ship/Ship_5_Numbers";
        public const string ShipWreck_Praise_final = "Acts/ShipWreck/Ship/Ship_6";
        public const string ShipWreck_ThatWasSound = "Acts/ShipWreck/Ship/ship_7";
        public const string ShipWreck_Praise2 = "Acts/ShipWreck/Ship/Ship_8";
        public const string ShipWreck_Praise3 = "Acts/ShipWreck/Ship/Ship_9";
        public const string ShipWreck_Praise4 = "Acts/ShipWreck/Ship/Ship_10";
        public const string ShipWreck_Praise5 = "Acts/ShipWreck/Ship/Ship_11";
        public const string ShipWreck_Praise5_numbers = "Acts/ShipWreck/Ship/Ship_11_numbers";
        public const string ShipWreck_FindTheLetter = "Acts/ShipWreck/find_the_letter";
		public const string ShipWreck_Wrong_numbers = "Acts/ShipWreck/Letters_treasure_Numbers_wrong";

        /// <summary>
        /// Background music tracks; MenuSound is the one StartMenuPage plays on navigation and from
        /// its music button.
        /// </summary>
        public const string BackgroundMusic_SnipWrecSound = "Sounds/BackgroundMusic/SnipWrecSound";
        public const string BackgroundMusic_MenuSound = "Sounds/BackgroundMusic/MenuSound";
        public const string BackgroundMusic_ActivitySound = "Sounds/BackgroundMusic/ActivitySound";

        /// <summary>
        /// Ambience effects, stored under their own BackgroundEffects folder rather than with the
        /// music.
        /// </summary>
        public const string BackgroundEffects_UnderwaterAmbience = "Sounds/BackgroundEffects/underwater_ambience";
        public const string BackgroundEffects_SeaAmbience = "Sounds/BackgroundEffects/sea_ambience";
        
        /// <summary>
        /// Last, Almostdone and Workshop end with an underscore, so each needs a suffix appended;
        /// for example, RewardsPage_Workshop plus "2" gives "Acts/RewardsPage/Workshop_2".
        /// </summary>
        public const string RewardsPage_Last = "Acts/RewardsPage/Workshop_last_";
        public const string RewardsPage_Almostdone = "Acts/RewardsPage/Workshop_almostdone_";
        public const string RewardsPage_WorkshopIntro = "Acts/RewardsPage/workshop_intro";
        public const string RewardsPage_Workshop = "Acts/RewardsPage/Workshop_";
        public const string RewardsPage_CraneMoving2 = "Acts/RewardsPage/Effects/crane_moving_2";
        public const string RewardsPage_BoatPartInstall = "Acts/RewardsPage/Effects/boat_part_install";
        public const string RewardsPage_WorkShopSameActivity = "Acts/RewardsPage/WorkShopSameActivity";

        /// <summary>
        /// Folder root of the rewards menu clips, ending in a slash; the three constants below
        /// repeat the same root in full rather than building on it.
        /// </summary>
        public const string RewardsMenu = "Acts/RewardsMenu/";

        public const string RewardsMenu_PierVisit = "Acts/RewardsMenu/PierVisit_";
        public const string RewardsMenu_PierIntro = "Acts/RewardsMenu/PierIntro";
        public const string RewardsMenu_ReturnToFullPier = "Acts/RewardsMenu/Pier_ReturnToFullPier";
        
        public const string Recognizing_FishDropInWater = "Acts/Recognizing/fish_drop_in_water";
        public const string Recognizing_FishingRope = "Acts/Recognizing/fishing_rope";
        public const string Recognizing_FishCatch = "Acts/Recognizing/fish_catch";
        public const string Recognizing_Fishing1 = "Acts/Recognizing/fishing_1";
        /// <summary>
        /// Catches and RecognizingNumbers_Catches are prefixes like the rewards ones above, while
        /// the other Recognizing entries are complete clip paths.
        /// </summary>
        public const string Recognizing_Catches = "Acts/Recognizing/Catches/catch_";
		public const string RecognizingNumbers_Catches = "Acts/Recognizing/Rounds/round_";
        public const string Recognizing_Cat1 = "Acts/Recognizing/cat_1";

        public const string Naming_SubDiving = "Acts/Naming/sub_diving";
		public const string Naming_LetterTouch = "Acts/Naming/letter_touch";
        /// <summary>
        /// Names and Sounds here are folders, so a caller appends a clip name to each.
        /// </summary>
        public const string Naming_Letters_Names_Path = "Acts/Naming/Names/";
        public const string Naming_Letters_Sounds_Path = "Acts/Naming/Sounds/";

        public const string LowerCase_RiverAmbience = "Acts/LowerCase/river_ambience";
        public const string LowerCase_TimberGrab = "Acts/LowerCase/timber_grab";
        public const string LowerCase_TimberInstall = "Acts/LowerCase/timber_install";
        public const string LowerCase_FinalRaft = "Acts/LowerCase/final_raft_animation";
        public const string LowerCase_Raft1 = "Acts/LowerCase/Raft_1";
        public const string LowerCase_Raft2 = "Acts/LowerCase/Raft_2";
        public const string LowerCase_Raft3 = "Acts/LowerCase/Raft_3";
        public const string LowerCase_Raft4_1 = "Acts/LowerCase/Raft_4_1";
        public const string LowerCase_Raft4_2 = "Acts/LowerCase/Raft_4_2";
        
        public const string Identifying_SwimIn = "Acts/Identifying/diver_swim_in";
        public const string Identifying_SwimOut = "Acts/Identifying/diver_swim_out";
        /// <summary>
        /// Identifying_Find is a prefix; the two Intro entries name complete clips in the
        /// Identifying root.
        /// </summary>
        public const string Identifying_Find = "Acts/Identifying/Finds/find_";
        public const string Identifying_Modulario_Intro_1 = "Acts/Identifying/AgainIntro";
        public const string Identifying_Modulario_Intro_2 = "Acts/Identifying/AndAgainIntro";

        public const string Forming_BuildLetters = "Acts/Forming/build_letters";
        public const string Forming_Snap = "Acts/Forming/snap";
        
        public const string Dolphin_Intro = "Acts/Dolphin/Dolphin_Intro";
        /// <summary>
        /// Incorrects is a prefix inside its own subfolder, while the two effect entries are
        /// complete paths.
        /// </summary>
        public const string Dolphin_Incorrects = "Acts/Dolphin/Incorrects/Incorrect_";
        public const string Dolphin_OutFromWater = "Acts/Dolphin/Effects/dolphin_jumps_out_from_water";
        public const string Dolphin_EmergeFromWater = "Acts/Dolphin/Effects/dolphi_ emerge_from_water";
        
		/// <summary>
		/// Shared feedback clips with relative paths. Corrects has no trailing underscore, unlike
		/// its siblings, and Alphabet is a folder.
		/// </summary>
		public const string TryAgains = "TryAgains/try_again_";
        public const string Wrongs = "Wrongs/wrong_";
        public const string Corrects = "Corrects/correct";
        public const string More = "More/more_";
        public const string Alphabet = "alphabet/";

        public const string ButtonClickSound = "other/button_click_sound";
        public const string ShipMoveSoundPath = "other/ship_moving";

        public const string Bubbles = "Sounds/Bubbles/bubble";
        public const string LetterNamesPath = "LettersNames/";
        public const string LetterSoundsPath = "LettersSounds/";
        /// <summary>
        /// Prefix for number names ending in en_, so a caller appends the rest of the clip name.
        /// </summary>
        public const string NumbersSoundsPrefix = "NumbersNames/en_";
        /// <summary>
        /// A static field rather than a constant, so its value can be changed at run time; its text
        /// equals the suffix on the ShipWreck _numbers entries such as Ship_1_numbers.
        /// </summary>
        public static string NumbersTypePrefix = "_numbers";
    }
}
