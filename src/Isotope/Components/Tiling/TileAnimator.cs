/*
 * Plays a tile's Spine skeleton in step with the tile's local events. The sprite asset chosen by
 * Tile loads the skeleton data and its idle and interact animations. The idle loop plays until
 * InteractStart plays the interact animation, and InteractFinish returns to idle. A global theme
 * event swaps the skeleton's skin, and Pool hands the skeleton to PoolSkeleton.
 */
using Spine;
using Spine.Unity;
using Isotope.Components.Animator;
using Isotope.Components.Managers;
using Isotope.Components.Pooling;
using Isotope.Components.World;
using Isotope.Data.Assets;
using Isotope.Helpers;
using UnityEngine;

namespace Isotope.Components.Tiling {
    public class TileAnimator : BaseAnimator {
        // Event Handling

        private static int[] GlobalEventTypes = new int[] {
        Events.Worlds.SetTheme
    };

        private static int[] EventTypes = new int[] {
        Events.Tiles.SetTileAsset,
        Events.Tiles.SetTileSpriteAsset,
        Events.Tiles.InteractStart,
        Events.Tiles.InteractFinish,
        Events.Tiles.Pool
    };

        // MonoBehavior

        protected TileSpriteAsset TileSpriteAsset;
        protected TileAsset TileAsset;

        protected Spine.Animation IdleAnimation;
        protected Spine.Animation InteractAnimation;

        protected Vector3 InitialPosition;

        protected override void Awake() {
            // Read before base.Awake runs. SetTileAsset restores this offset, so each reuse of the
            // tile starts from the same skeleton position.
            InitialPosition = SkeletonAnimationObject.transform.parent.localPosition;
            base.Awake();
        }

        public override void SubscribeEvents() {
            EventManager.Global.Subscribe(this, GlobalEventTypes);
            LocalEventManager.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data) {
            switch (eventName) {
                case Events.Tiles.SetTileAsset:
                    TileAsset = data as TileAsset;
                    SkeletonAnimationObject.transform.parent.localPosition = InitialPosition;
                    break;
                case Events.Tiles.SetTileSpriteAsset:
                    SetTileSpriteAsset(data as TileSpriteAsset);
                    break;
                case Events.Tiles.InteractFinish:
                    SetAnimation(IdleAnimation, true, 1f);
                    break;
                case Events.Tiles.InteractStart:
                    Interact();
                    break;
                case Events.Tiles.Pool:
                    PoolSkeleton();
                    break;
                case Events.Worlds.SetTheme:
                    SetTheme(data as WorldThemeAsset);
                    break;
            }
        }

        protected void SetTheme(WorldThemeAsset theme)
        {
            // Does nothing when there is no theme, skeleton data or skeleton yet, or when the
            // theme names a skin the data lacks. In those cases the tile keeps its current skin.
            if (theme != null && SkeletonData != null && SkeletonAnimation.skeleton != null)
            {
                Skin skin = SkeletonData.FindSkin(theme.Skin);
                if (skin != null)
                {
                    SkeletonAnimation.skeleton.SetSkin(skin);
                }
            }
        }

        protected virtual SkeletonDataAsset SpriteSkeletonAsset
        {
            get
            {
                return TileSpriteAsset != null ? TileSpriteAsset.BackgroundAsset : null;
            }
        }

        protected virtual void SetTileSpriteAsset(TileSpriteAsset tileSpriteAsset) {
            TileSpriteAsset = tileSpriteAsset;

            // Order matters here. Animations are looked up in the newly set skeleton data, and the
            // theme is applied afterwards so a newly loaded skeleton takes the current world theme
            // without waiting for the next SetTheme event.
            SetSkeletonData(SpriteSkeletonAsset);
            UpdateAnimations();

            if (IdleAnimation != null) {
                SkeletonAnimation.gameObject.SetActive(true);
                SetAnimation(IdleAnimation, true, 1f);
                SetTheme(WorldManager.Instance.WorldTheme);
            } else {
                // A sprite asset with no idle animation hides the skeleton entirely.
                SkeletonAnimation.gameObject.SetActive(false);
            }
        }

        protected override void UpdateAnimations() {
            // Without a sprite asset, the previous animations stay in place.
            if (TileSpriteAsset != null) {
                IdleAnimation = GetAnimation(TileSpriteAsset.BackgroundSprite);
                InteractAnimation = GetAnimation(TileSpriteAsset.BackgroundInteractSprite);
            }
        }

        protected virtual void Interact() {
            if (InteractAnimation != null) {
                if (TileAsset.InteractDuration > 0f) {
                    // The third argument is the clip length divided by InteractDuration; for
                    // example, a 1.5 s clip with a 3 s duration gives 0.5. When the duration is
                    // not positive, the clip loops with 1 instead.
                    SetAnimation(InteractAnimation, false, InteractAnimation.duration / TileAsset.InteractDuration);
                } else {
                    SetAnimation(InteractAnimation, true, 1f);
                }
            }
        }
    }
}
