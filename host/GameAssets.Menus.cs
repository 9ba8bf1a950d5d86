using Isotope.Data.Assets;
using Isotope.Helpers.Enums;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Audio;

namespace IsotopeHost
{
    /// <summary>The menus' asset data: the boss music, the TV set on the TV tile and the audio mixer.</summary>
    public static partial class GameAssets
    {
        public static readonly AudioClip BossMusic = new AudioClip { name = "BossMusic", length = 60f };

        /// <summary>The TV set standing on the TV tile: idle, and an ad playing while the tile is in use.</summary>
        public static readonly SkeletonDataAsset TVArt = Art.Skeleton("TVArt", null, "Idle", 1f, "Ad", 1f);

        /// <summary>Puts the TV set on the TV tile's look; the tile goes back to idle when the ad ends.</summary>
        private static void AddTVSet()
        {
            Foreground(HomeTile(TileType.TV), TVArt, "Idle", "Ad");
        }

        /// <summary>
        /// The mixer asset with its exposed parameters at their authored values (decibels and hertz).
        /// A fresh one for every scene load, as Unity restores the asset when play starts.
        /// </summary>
        public static AudioMixer Mixer()
        {
            var mixer = new AudioMixer { name = "Master" };
            mixer.Expose("SoundVolume", 0f);
            mixer.Expose("MusicVolume", -6f);
            mixer.Expose("GameVolume", 0f);
            mixer.Expose("MusicFilterFrequency", 22000f);
            mixer.Expose("SoundFilterFrequency", 22000f);
            return mixer;
        }
    }
}
