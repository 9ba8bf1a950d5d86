using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

namespace IsotopeHost
{
    /// <summary>
    /// Placeholder art: blank Spine skeletons that hold only the names the game asks for, with a
    /// duration for each animation, and the skin names.
    /// </summary>
    public static class Art
    {
        /// <summary>animations: pairs of a name and its duration in seconds.</summary>
        public static SkeletonDataAsset Skeleton(string name, string[] skins, params object[] animations)
        {
            var asset = ScriptableObject.CreateInstance<SkeletonDataAsset>();
            asset.name = name;
            for (var i = 0; i + 1 < animations.Length; i += 2)
            {
                asset.animations[(string)animations[i]] = System.Convert.ToSingle(animations[i + 1]);
            }
            asset.skins.AddRange(skins ?? new string[0]);
            return asset;
        }

        /// <summary>A child object playing a skeleton, as Spine's prefabs hold one.</summary>
        public static GameObject SkeletonObject(GameObject parent, SkeletonDataAsset asset, string name = "Skeleton")
        {
            var skeleton = SceneBuilder.Child(parent, name);
            SceneBuilder.Add<SkeletonAnimation>(skeleton, animation => animation.skeletonDataAsset = asset);
            SceneBuilder.Add<MeshRenderer>(skeleton);
            return skeleton;
        }

        public static T Asset<T>(string name) where T : ScriptableObject, new()
        {
            var asset = ScriptableObject.CreateInstance<T>();
            asset.name = name;
            return asset;
        }

        public static List<T> List<T>(params T[] items)
        {
            return new List<T>(items);
        }
    }
}
