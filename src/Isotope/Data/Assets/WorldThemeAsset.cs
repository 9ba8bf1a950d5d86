using UnityEngine;

namespace Isotope.Data.Assets
{
    /// <summary>
    /// A world theme: the music and the tile skin it brings.
    /// </summary>
    public class WorldThemeAsset : ScriptableObject
    {
        public AudioClip Music;
        public string Skin;
    }
}
