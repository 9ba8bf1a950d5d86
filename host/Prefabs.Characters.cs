/*
 * Builds two pooled templates, the picker's character card and the ghost. Each is made through
 * Make with a setup callback, and its Poolable is appended to the shared list. In both,
 * Art.SkeletonObject creates the skeleton object first, and the animator added last is pointed at
 * it.
 */
using System.Collections.Generic;
using Isotope.Components.Characters;
using Isotope.Components.Pooling;
using Isotope.Components.Social;
using Isotope.Helpers.Enums;
using UnityEngine;

namespace IsotopeHost
{
    public static partial class Prefabs
    {
        /// <summary>The picker's character card and the ghost's tombstone.</summary>
        public static void Characters(GameObject parent, List<Poolable> prefabs)
        {
            prefabs.Add(Make(parent, "CharacterSelector", PoolableType.CharacterSelector, selector =>
            {
                var skeleton = Art.SkeletonObject(selector, GameAssets.CharacterArt);
                SceneBuilder.Add<CharacterSelector>(selector, s =>
                {
                    s.ScaleSpeed = 2f;
                    s.HighlightScale = 1.2f;
                });
                SceneBuilder.Add<CharacterAnimator>(selector, a => a.SkeletonAnimationObject = skeleton);
            }).GetComponent<Poolable>());
            prefabs.Add(Make(parent, "Ghost", PoolableType.Ghost, ghost =>
            {
                var skeleton = Art.SkeletonObject(ghost, GameAssets.GhostArt);
                var outline = SceneBuilder.Child(ghost, "GhostOutline");
                SceneBuilder.Add<TextMesh>(outline);
                var label = SceneBuilder.Child(ghost, "Ghost");
                SceneBuilder.Add<TextMesh>(label);
                // The Ghost component is handed the two TextMesh children, Ghost as the solid
                // label and GhostOutline as the outline. The label colour runs between opaque
                // white and fully transparent white, with a 0.3-second fade.
                SceneBuilder.Add<Ghost>(ghost, g =>
                {
                    g.SolidLabelObject = label;
                    g.OutlineLabelObject = outline;
                    g.ExplodeDuration = 1f;
                    g.LabelOnColor = Color.white;
                    g.LabelOffColor = new Color(1f, 1f, 1f, 0f);
                    g.LabelFadeDuration = 0.3f;
                });
                SceneBuilder.Add<GhostAnimator>(ghost, a => a.SkeletonAnimationObject = skeleton);
            }).GetComponent<Poolable>());
        }
    }
}
