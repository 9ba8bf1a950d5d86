/*
 * A static, typed view over CachedPlayerPrefs in which each property reads or writes one key;
 * GameManager calls CachedPlayerPrefs.Flush at its save points. Keys mostly match the property
 * names, but TopScoreChallenge uses "TopScore". Getters that pass true make the hint and tutorial
 * flags, Sound, Music and Reminders start on. Character ownership uses the character name itself
 * as a bool key in the same store as these settings.
 */
using System;
using Isotope.Helpers;
using UnityEngine;

namespace Isotope.Components.Managers
{
    public static class LocalDataHelper
    {
		public static int Gold
		{
			get { return CachedPlayerPrefs.GetInt("Gold"); }
			set { CachedPlayerPrefs.SetInt("Gold", value); }
		}

		/// <summary>
		/// The key is "TopScore"; GameManager.Awake zeroes it when ResetTutorials is set.
		/// </summary>
		public static int TopScoreChallenge
        {
            get { return CachedPlayerPrefs.GetInt("TopScore"); }
            set { CachedPlayerPrefs.SetInt("TopScore", value); }
        }

        /// <summary>
        /// The adventure best uses its own key, which ResetTutorials does not touch.
        /// </summary>
        public static int TopScoreAdventure
        {
            get { return CachedPlayerPrefs.GetInt("TopScoreAdventure"); }
            set { CachedPlayerPrefs.SetInt("TopScoreAdventure", value); }
        }

        /// <summary>
        /// Saved as DateTime.Ticks in a long and rebuilt with new DateTime(ticks), so DateTimeKind
        /// is not kept: a UTC value reads back as Unspecified.
        /// </summary>
        public static DateTime LastGiftCollected
        {
            get { return new DateTime(CachedPlayerPrefs.GetLong("LastGiftCollected")); }
            set { CachedPlayerPrefs.SetLong("LastGiftCollected", value.Ticks); }
        }

        public static int NextGiftDuration
        {
            // Until a duration is saved, this reads Constants.Collectables.GiftStartDuration.
            get { return CachedPlayerPrefs.GetInt("NextGiftDuration", Constants.Collectables.GiftStartDuration); }
            set { CachedPlayerPrefs.SetInt("NextGiftDuration", value); }
        }

        public static string Character
        {
            get { return CachedPlayerPrefs.GetString("Character"); }
            set { CachedPlayerPrefs.SetString("Character", value); }
        }
			
        /// <summary>
        /// Read by GameManager.SetFPS to pick the battery-saving frame rate.
        /// </summary>
        public static bool BatterySaver
        {
            get { return CachedPlayerPrefs.GetBool("BatterySaver"); }
            set { CachedPlayerPrefs.SetBool("BatterySaver", value); }
        }

        public static bool Sound
        {
            get { return CachedPlayerPrefs.GetBool("Sound", true); }
            set { CachedPlayerPrefs.SetBool("Sound", value); }
        }

        public static bool Music
        {
            get { return CachedPlayerPrefs.GetBool("Music", true); }
            set { CachedPlayerPrefs.SetBool("Music", value); }
        }

        public static bool AutoRecord
        {
            get { return CachedPlayerPrefs.GetBool("AutoRecord"); }
            set { CachedPlayerPrefs.SetBool("AutoRecord", value); }
        }

        public static bool Reminders
        {
            get { return CachedPlayerPrefs.GetBool("Reminders", true); }
            set { CachedPlayerPrefs.SetBool("Reminders", value); }
        }

		/// <summary>
		/// Hint flags read true until set false; GameManager.Awake sets all seven back to true when
		/// ResetTutorials is set.
		/// </summary>
		public static bool ArtifactHint
		{
			get { return CachedPlayerPrefs.GetBool("ArtifactHint", true); }
			set { CachedPlayerPrefs.SetBool("ArtifactHint", value); }
		}

        public static bool BagHint
        {
            get { return CachedPlayerPrefs.GetBool("BagHint", true); }
            set { CachedPlayerPrefs.SetBool("BagHint", value); }
        }

        public static bool GoblinBagHint
        {
            get { return CachedPlayerPrefs.GetBool("GoblinBagHint", true); }
            set { CachedPlayerPrefs.SetBool("GoblinBagHint", value); }
        }

        public static bool ChestHint
        {
            get { return CachedPlayerPrefs.GetBool("ChestHint", true); }
            set { CachedPlayerPrefs.SetBool("ChestHint", value); }
        }

        public static bool LethalHint
        {
            get { return CachedPlayerPrefs.GetBool("LethalHint", true); }
            set { CachedPlayerPrefs.SetBool("LethalHint", value); }
        }

        public static bool TowerHint
        {
            get { return CachedPlayerPrefs.GetBool("TowerHint", true); }
            set { CachedPlayerPrefs.SetBool("TowerHint", value); }
        }

        public static bool FireFlyHint
        {
            get { return CachedPlayerPrefs.GetBool("FireFlyHint", true); }
            set { CachedPlayerPrefs.SetBool("FireFlyHint", value); }
        }

        /// <summary>
        /// GameManager.Awake sets BossTutorial, LuckyDrawTutorial, AdsTutorial,
        /// LeaderboardTutorial, Tutorial and AdventureTutorial back to true when ResetTutorials is
        /// set.
        /// </summary>
        public static bool BossTutorial
        {
            get { return (CachedPlayerPrefs.GetBool("BossTutorial", true)); }
            set { CachedPlayerPrefs.SetBool("BossTutorial", value); }
        }
		
        public static bool LuckyDrawTutorial
        {
            get { return (CachedPlayerPrefs.GetBool("LuckyDrawTutorial", true)); }
            set { CachedPlayerPrefs.SetBool("LuckyDrawTutorial", value); }
        }

        public static bool AdsTutorial
        {
            get { return (CachedPlayerPrefs.GetBool("AdsTutorial", true)); }
            set { CachedPlayerPrefs.SetBool("AdsTutorial", value); }
        }

        public static bool LeaderboardTutorial
        {
            get { return (CachedPlayerPrefs.GetBool("LeaderboardTutorial", true)); }
            set { CachedPlayerPrefs.SetBool("LeaderboardTutorial", value); }
        }

        public static bool AdventureTutorial
        {
            get { return (CachedPlayerPrefs.GetBool("AdventureTutorial", true)); }
            set { CachedPlayerPrefs.SetBool("AdventureTutorial", value); }
        }

        /// <summary>
        /// This flag is left out of the ones GameManager.Awake restores when ResetTutorials is set.
        /// </summary>
        public static bool LevelSelectTutorial
        {
            get { return (CachedPlayerPrefs.GetBool("LevelSelectTutorial", true)); }
            set { CachedPlayerPrefs.SetBool("LevelSelectTutorial", value); }
        }

        public static bool Tutorial
        {
            get { return (CachedPlayerPrefs.GetBool("Tutorial", true)); }
            set { CachedPlayerPrefs.SetBool("Tutorial", value); }
        }

        /// <summary>
        /// The GameMode enum as an int, saved by GameManager.ToggleGameMode and cast back in its
        /// Awake.
        /// </summary>
        public static int GameMode
        {
            get { return CachedPlayerPrefs.GetInt("GameMode"); }
            set { CachedPlayerPrefs.SetInt("GameMode", value); }
        }

        public static bool Rated
        {
            // True only while the stored string equals Application.version, so once the app
            // version changes it reads false again.
            get { return CachedPlayerPrefs.GetString("Rated", null) == Application.version; }

            set
            {
                // Setting false stores null in place of a version.
                CachedPlayerPrefs.SetString("Rated", value ? Application.version : null);
            }
        }

        /// <summary>
        /// Raised by one in GameManager.StartGame for each run started from home.
        /// </summary>
        public static int PlayCount
        {
            get { return CachedPlayerPrefs.GetInt("PlayCount"); }
            set { CachedPlayerPrefs.SetInt("PlayCount", value); }
        }

        /// <summary>
        /// The character name is itself the prefs key, in the same store as every other key here.
        /// </summary>
        public static bool OwnsCharacter(string character)
        {
            return CachedPlayerPrefs.GetBool(character);
        }

        public static void OwnCharacter(string character)
        {
            // Ownership is only ever set to true here; nothing in this class clears it.
            CachedPlayerPrefs.SetBool(character, true);
        }
    }
}
