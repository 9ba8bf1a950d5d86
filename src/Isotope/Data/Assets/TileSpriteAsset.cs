using Spine.Unity;
using UnityEngine;

namespace Isotope.Data.Assets
{
    /// <summary>
    /// One look of a tile: a background skeleton and a foreground one, each with an idle and an
    /// interact animation name.
    /// </summary>
    public class TileSpriteAsset : ScriptableObject
    {
        public SkeletonDataAsset BackgroundAsset;
        public string BackgroundSprite;
        public string BackgroundInteractSprite;

        public SkeletonDataAsset ForegroundAsset;
        public string ForegroundSprite;
        public string ForegroundInteractSprite;
        public Vector3 ForegroundOffset;
        public bool ForceForegroundAsBackground;
    }
}
