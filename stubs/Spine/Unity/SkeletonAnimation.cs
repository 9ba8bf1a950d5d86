// Stand-in for spine-unity's SkeletonAnimation: a component that holds a skeleton built from its
// SkeletonDataAsset and an AnimationState, and advances that state each frame by the game's
// Time.deltaTime times its own timeScale. Nothing is drawn.
using System;
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        public SkeletonDataAsset skeletonDataAsset;
        public float timeScale = 1f;

        [NonSerialized] public Skeleton skeleton;
        [NonSerialized] public Spine.AnimationState state;
        [NonSerialized] public bool valid;

        public virtual void Awake()
        {
            Initialize(false);
        }

        /// <summary>
        /// Builds a fresh skeleton and state from skeletonDataAsset; without overwrite, one that
        /// is already built is kept. With no data asset the component is left without either.
        /// </summary>
        public virtual void Initialize(bool overwrite)
        {
            if (valid && !overwrite)
            {
                return;
            }
            valid = false;
            skeleton = null;
            state = null;
            if (skeletonDataAsset == null)
            {
                return;
            }
            skeleton = new Skeleton(skeletonDataAsset.GetSkeletonData(false));
            state = new Spine.AnimationState();
            valid = true;
        }

        public virtual void Update()
        {
            Update(Time.deltaTime);
        }

        public virtual void Update(float deltaTime)
        {
            if (!valid)
            {
                return;
            }
            state.Update(deltaTime * timeScale);
        }
    }
}
