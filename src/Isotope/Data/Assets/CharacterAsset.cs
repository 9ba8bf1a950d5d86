using Spine.Unity;
using UnityEngine;

namespace Isotope.Data.Assets
{
    /// <summary>
    /// A playable character (bosses wear one too). Key is also the store product id. An empty
    /// animation name leaves CharacterAnimator on its default clip for that direction.
    /// </summary>
    public class CharacterAsset : ScriptableObject
    {
        public string Key;
        public string Name;

        public SkeletonDataAsset SkeletonDataAsset;
        public string Skin;

        public string IdleBack;
        public string IdleForward;
        public string IdleLeft;
        public string IdleRight;

        public string JumpBack;
        public string JumpForward;
        public string JumpLeft;
        public string JumpRight;

        public string AttackBack;
        public string AttackForward;
        public string AttackLeft;
        public string AttackRight;
    }
}
