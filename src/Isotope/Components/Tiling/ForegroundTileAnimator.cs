/*
 * Foreground layer of a tile's Spine animation. It reads the foreground skeleton, offset and
 * sprites from the TileSpriteAsset, and moves itself to the background sorting layer when the
 * asset sets ForceForegroundAsBackground.
 */
using UnityEngine;

using Tiles = Isotope.Helpers.Constants.Tiles;
using Isotope.Data.Assets;
using Spine.Unity;

namespace Isotope.Components.Tiling
{
    public class ForegroundTileAnimator : TileAnimator
    {
        protected override SkeletonDataAsset SpriteSkeletonAsset
        {
            get { return TileSpriteAsset != null ? TileSpriteAsset.ForegroundAsset : null; }
        }

        protected override void SetTileSpriteAsset(TileSpriteAsset tileSpriteAsset)
        {
            base.SetTileSpriteAsset(tileSpriteAsset);
            // The position is the shared foreground offset plus the asset's own offset. The
            // renderer goes on "Background" sorting when forced, and on "Character" otherwise.
            SkeletonAnimationObject.transform.localPosition = Tiles.ForegroundTileOffset + TileSpriteAsset.ForegroundOffset;
			Renderer.sortingLayerName = TileSpriteAsset.ForceForegroundAsBackground ? "Background" : "Character";
        }

        protected override void UpdateAnimations()
        {
            // Without an asset, the previous animations stay as they were.
            if(TileSpriteAsset != null)
            {
                IdleAnimation = GetAnimation(TileSpriteAsset.ForegroundSprite);
                InteractAnimation = GetAnimation(TileSpriteAsset.ForegroundInteractSprite);
            }
        }
    }
}
