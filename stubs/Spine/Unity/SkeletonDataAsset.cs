// Stand-in for spine-unity's SkeletonDataAsset. Instead of exported skeleton files it holds a blank
// skeleton of placeholder art: the animation names with their durations, and the skin names, that
// the scene gives it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonDataAsset : ScriptableObject
    {
        /// <summary>Animation names with their durations in seconds.</summary>
        public Dictionary<string, float> animations = new Dictionary<string, float>();
        /// <summary>Skin names besides "default", which every skeleton has.</summary>
        public List<string> skins = new List<string>();

        [NonSerialized] private SkeletonData skeletonData;

        /// <summary>Built once, on the first call. quiet is kept for the runtime's signature.</summary>
        public SkeletonData GetSkeletonData(bool quiet)
        {
            if (skeletonData == null)
            {
                var data = new SkeletonData(name);
                data.DefaultSkin = new Skin("default");
                data.Skins.Add(data.DefaultSkin);
                foreach (var skin in skins)
                {
                    if (skin != data.DefaultSkin.Name)
                    {
                        data.Skins.Add(new Skin(skin));
                    }
                }
                foreach (var animation in animations)
                {
                    data.Animations.Add(new Animation(animation.Key, animation.Value));
                }
                skeletonData = data;
            }
            return skeletonData;
        }
    }
}
