using Isotope.Helpers.Enums;
using UnityEngine;

namespace Isotope.Data.Assets
{
    /// <summary>
    /// A boss: the character it wears, its fight tuning and the bounty range it drops.
    /// </summary>
    public class BossAsset : ScriptableObject
    {
        public CharacterAsset Character;

        public int Hitpoints;
        public float JumpDuration;
        public float JumpDelay;

        public AttackType AttackType;
        public float AttackRange;
        public float PreAttackDuration;
        public float PostAttackDuration;

        public int BountyMin;
        public int BountyMax;

        /// <summary>
        /// The boss goes by its character's name, as the boss bar and messages show it.
        /// </summary>
        public string Name
        {
            get { return Character.Name; }
        }
    }
}
