using Isotope.Helpers.Enums;
using Spine.Unity;
using UnityEngine;

namespace Isotope.Data.Assets
{
    /// <summary>
    /// A kind of firefly: its look, how long it lives (seconds) and the power-up it grants.
    /// </summary>
    public class FireFlyAsset : ScriptableObject
    {
        public SkeletonDataAsset Sprite;
        public string Skin;
        public string ActivateAnimation;

        public PoolableType ActiveParticle;
        public PoolableType DestroyParticle;

        public float Lifetime;
        public PowerUpAsset PowerUpAsset;
    }
}
