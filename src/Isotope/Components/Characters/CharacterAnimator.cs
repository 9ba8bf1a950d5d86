/*
 * Turns a character's local events into Spine animations, tints, pooled effects and emoticons.
 * UpdateAnimations rebuilds the per-facing clip dictionaries from the current CharacterAsset.
 * Facing, set by Player.Face, picks which clip spawn, jump, attack and idle use. Emoticon requests
 * are packed into one reused Expression and sent on the global Emoticons.Express event. Power-up
 * tint lasts until that power-up is destroyed, and the fire particle attached on fire damage lasts
 * until a reset.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Isotope.Components.Animator;
using Isotope.Components.Managers;
using Isotope.Components.Pooling;
using Isotope.Components.PowerUps;
using Isotope.Data.Assets;
using Isotope.Data.EventData.Emoticons;
using Isotope.Helpers;
using Isotope.Helpers.Enums;
using Animation = Spine.Animation;

namespace Isotope.Components.Characters
{
    public class CharacterAnimator : BaseAnimator
    {
        private static int[] GlobalEventTypes = new int[]
        {
            Events.Game.Reset,
            Events.PowerUps.Destroy
        };

        private static int[] EventTypes = new int[]
        {
            Events.Player.Reset,
            Events.Player.Spawn,
            Events.Player.Jump,
            Events.Player.JumpEnd,
            Events.Player.Face,
            Events.Player.Fall,
            Events.Player.Death,
            Events.Player.Attack,
            Events.Player.AttackEnd,
            Events.Player.TakeDamage,
            Events.Player.SetCharacterAsset,
            Events.Player.Highlight,
            Events.Player.Unhighlight,
            Events.Player.PowerUp,
            Events.Player.CollectedItem,
            Events.Player.Express
        };

        /// <summary>
        /// Each map holds back, forward, left and right entries that UpdateAnimations fills.
        /// </summary>
        protected Dictionary<Vector3, Animation> IdleAnimations;
        protected Dictionary<Vector3, Animation> JumpAnimations;
        protected Animation DeathAnimation;
        protected Animation CrushAnimation;
        protected Animation FreezeAnimation;
        protected Dictionary<Vector3, Animation> AttackAnimations;
        public Vector3 EmoticonOffset;
        /// <summary>
        /// This scale is applied to the fire and freeze effects attached to this character.
        /// </summary>
        public Vector3 EffectsScale;
        protected Vector3 Facing;

        protected ParticleAnimator CollideParticles;

        protected CharacterAsset CharacterAsset;
        protected PowerUp PowerUp;
        /// <summary>
        /// One instance is refilled on every string Express call instead of allocating a new one
        /// per emoticon.
        /// </summary>
        protected Expression Expression = new Expression();

        protected override void Awake()
        {
            IdleAnimations = new Dictionary<Vector3, Animation>(4, DirectionComparer.Default);
            JumpAnimations = new Dictionary<Vector3, Animation>(4, DirectionComparer.Default);
            AttackAnimations = new Dictionary<Vector3, Animation>(4, DirectionComparer.Default);
            Facing = Vector3.back;

            if (EmoticonOffset == Vector3.zero)
            {
                EmoticonOffset = Constants.Characters.EmoticonOffset;
            }

            base.Awake();
        }

        public override void SubscribeEvents()
        {
            EventManager.Global.Subscribe(this, GlobalEventTypes);
            LocalEventManager.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.Player.Reset:
                case Events.Game.Reset:
                    GameReset();
                    break;
                case Events.Player.Spawn:
                    // The third argument is the clip duration divided by the time the motion must
                    // fill. A 0.5 s clip over a 0.25 s jump gives 2. Spawn divides by a fixed 0.5
                    // s, so a 0.5 s clip gives 1.
                    SetAnimation(JumpAnimations[Facing], false, JumpAnimations[Facing].duration / (1 / 2f));
                    break;
                case Events.Player.Jump:
                    SetAnimation(JumpAnimations[Facing], false, JumpAnimations[Facing].duration / (float)data);
                    break;
                case Events.Player.Attack:
                    Animation attack = AttackAnimations[Facing];
                    // A null payload plays the clip at 1. Otherwise the clip is fitted to the
                    // attack duration in seconds, so Boss's pre plus post time stretches it over
                    // the whole attack.
                    SetAnimation(attack, false, data == null ? 1 : attack.Duration / (float)data);
                    break;
                case Events.Player.JumpEnd:
                case Events.Player.AttackEnd:
                    SetAnimation(IdleAnimations[Facing], true, 1);
                    break;
                case Events.Player.Face:
                    Facing = (Vector3)data;
                    SetAnimation(IdleAnimations[Facing], true, 1);
                    break;
                case Events.Player.Fall:
                    // Moves off the Character sorting layer, which GameReset restores, and loops
                    // the death clip during the fall.
                    Renderer.sortingLayerName = "Default";
                    SetAnimation(DeathAnimation, true, 1);
                    Express("Confused");
                    break;
                case Events.Player.TakeDamage:
                    TakeDamage((DamageType)data);
                    break;
                case Events.Player.SetCharacterAsset:
                    SetCharacterAsset(data as CharacterAsset);
                    break;
                case Events.Player.Highlight:
                    Highlight();
                    break;
                case Events.Player.Unhighlight:
                    Unhighlight();
                    break;
                case Events.Player.PowerUp:
                    ApplyPowerUp(data as PowerUp);
                    Express("Flex");
                    break;
                case Events.PowerUps.Destroy:
                    DestroyPowerUp(data as PowerUp);
                    break;
                case Events.Player.CollectedItem:
                    CollectedItem((CollectableType)data);
                    break;
                // A string payload, as sent by Boss.KilledPlayer, becomes an emoticon name at the
                // default offset. Any other payload is cast to Expression and passed through.
                case Events.Player.Express:
                    if (data is string)
                    {
                        Express(data as string);
                    }
                    else
                    {
                        Express((Expression)data);
                    }
                    break;
            }
        }

        /// <summary>
        /// Each direction uses the asset's clip name when the asset exists and the name is
        /// non-empty, and the default name otherwise. Every attack direction falls back to the same
        /// "Attack" clip, while death, crush and freeze always use fixed names. The maps are
        /// cleared first because Add throws on an existing key. The method ends by looping the
        /// back-facing idle clip.
        /// </summary>
        protected override void UpdateAnimations()
        {
            IdleAnimations.Clear();
            IdleAnimations.Add(Vector3.back, GetAnimation(CharacterAsset && !string.IsNullOrEmpty(CharacterAsset.IdleBack) ? CharacterAsset.IdleBack : "Idle_Back"));
            IdleAnimations.Add(Vector3.forward, GetAnimation(CharacterAsset && !string.IsNullOrEmpty(CharacterAsset.IdleForward) ? CharacterAsset.IdleForward : "Idle_Forward"));
            IdleAnimations.Add(Vector3.left, GetAnimation(CharacterAsset && !string.IsNullOrEmpty(CharacterAsset.IdleLeft) ? CharacterAsset.IdleLeft : "Idle_Left"));
            IdleAnimations.Add(Vector3.right, GetAnimation(CharacterAsset && !string.IsNullOrEmpty(CharacterAsset.IdleRight) ? CharacterAsset.IdleRight : "Idle_Right"));

            JumpAnimations.Clear();
            JumpAnimations.Add(Vector3.back, GetAnimation(CharacterAsset && !string.IsNullOrEmpty(CharacterAsset.JumpBack) ? CharacterAsset.JumpBack : "Jump_Back"));
            JumpAnimations.Add(Vector3.forward, GetAnimation(CharacterAsset && !string.IsNullOrEmpty(CharacterAsset.JumpForward) ? CharacterAsset.JumpForward : "Jump_Forward"));
            JumpAnimations.Add(Vector3.left, GetAnimation(CharacterAsset && !string.IsNullOrEmpty(CharacterAsset.JumpLeft) ? CharacterAsset.JumpLeft : "Jump_Left"));
            JumpAnimations.Add(Vector3.right, GetAnimation(CharacterAsset && !string.IsNullOrEmpty(CharacterAsset.JumpRight) ? CharacterAsset.JumpRight : "Jump_Right"));

            DeathAnimation = GetAnimation("Death");
            CrushAnimation = GetAnimation("Crush");
            FreezeAnimation = GetAnimation("Freeze");

            AttackAnimations.Clear();
            AttackAnimations[Vector3.back] = GetAnimation(CharacterAsset && !string.IsNullOrEmpty(CharacterAsset.AttackBack) ? CharacterAsset.AttackBack : "Attack");
            AttackAnimations[Vector3.forward] = GetAnimation(CharacterAsset && !string.IsNullOrEmpty(CharacterAsset.AttackForward) ? CharacterAsset.AttackForward : "Attack");
            AttackAnimations[Vector3.left] = GetAnimation(CharacterAsset && !string.IsNullOrEmpty(CharacterAsset.AttackLeft) ? CharacterAsset.AttackLeft : "Attack");
            AttackAnimations[Vector3.right] = GetAnimation(CharacterAsset && !string.IsNullOrEmpty(CharacterAsset.AttackRight) ? CharacterAsset.AttackRight : "Attack");

            SetAnimation(IdleAnimations[Vector3.back], true, 1f);
        }

        protected void Express(string emoticon)
        {
            Express(emoticon, EmoticonOffset, true);
        }

        /// <summary>
        /// Overwrites every field of the shared Expression, Target included, so no values from a
        /// previous call carry over.
        /// </summary>
        protected void Express(string emoticon, Vector3 offset, bool attach)
        {
            Expression.Emoticon = emoticon;
            Expression.Offset = offset;
            Expression.Target = SkeletonAnimationObject;
            Expression.Attach = attach;

            Express(Expression);
        }

        /// <summary>
        /// An Expression built elsewhere may leave Target null; it then attaches to this
        /// character's skeleton object.
        /// </summary>
        protected void Express(Expression expression)
        {
            if (expression.Target == null)
            {
                expression.Target = SkeletonAnimationObject;
            }
            
            EventManager.Global.Fire(Events.Emoticons.Express, expression);
        }

        /// <summary>
        /// Both the local and the global reset events use this. It restores sorting and white tint,
        /// then deactivates and forgets any fire particle, so the next fire hit attaches a fresh
        /// one.
        /// </summary>
        protected void GameReset()
        {
            Renderer.sortingLayerName = "Character";
            Renderer.sortingOrder = 0;

            Tint(Color.white);

            if (CollideParticles != null)
            {
                CollideParticles.Deactivate();
                CollideParticles = null;
            }
        }

        /// <summary>
        /// Chooses the visuals for each damage type. Crush loops the flattened clip, sets sorting
        /// order -1 and places an unattached Pain emoticon at the default offset. Fire attaches one
        /// pooled fire particle, which later fire hits reuse until reset. Frost attaches a new
        /// pooled freeze effect every time and keeps no reference to it. ReduceHitpoint, fired by
        /// Boss on a non-lethal hit, only flashes red, and None or any other type loops the death
        /// clip.
        /// </summary>
        protected void TakeDamage(DamageType damageType)
        {
            switch (damageType)
            {
                case DamageType.Crush:
                    SetAnimation(CrushAnimation, true, 1);
                    Renderer.sortingOrder = -1;

                    Express("Pain", Constants.Characters.EmoticonOffset, false);
                    break;
                case DamageType.Fire:
                    SetAnimation(DeathAnimation, true, 1);
                    Express("Sweat");

                    if (CollideParticles == null)
                    {
                        CollideParticles = ComponentManager.Instance.GetPooledComponent<ParticleAnimator>(PoolableType.FireParticle);
                        CollideParticles.transform.localScale = EffectsScale;

                        CollideParticles.transform.SetParent(transform);
                        CollideParticles.transform.rotation = Quaternion.identity;
                        CollideParticles.transform.localPosition = Vector3.zero;
                    }
                    break;
                case DamageType.Frost:
                    SetAnimation(FreezeAnimation, true, 1);
                    Express("Pain");
                    Poolable poolable = ComponentManager.Instance.GetPooledComponent<Poolable>(PoolableType.Freeze);
                    poolable.transform.localScale = EffectsScale;
                    poolable.transform.SetParent(transform);
                    poolable.transform.localPosition = Vector3.zero;
                    poolable.transform.rotation = Quaternion.identity;
                    break;
                case DamageType.ReduceHitpoint:
                    StartCoroutine(ReduceHitpoints());
                    Express("Pain");
                    break;
                default:
                    SetAnimation(DeathAnimation, true, 1);
                    Express("Sweat");
                    break;
            }
        }

        /// <summary>
        /// Loads the asset's skeleton data and skin, then clears the tint so an earlier power-up
        /// colour is dropped.
        /// </summary>
        protected void SetCharacterAsset(CharacterAsset characterAsset)
        {
            CharacterAsset = characterAsset;
            SetSkeletonData(CharacterAsset.SkeletonDataAsset);
            SkeletonAnimation.skeleton.SetSkin(CharacterAsset.Skin);
            Tint(Color.white);
        }

        protected void Highlight()
        {
            SetAnimation(IdleAnimations[Vector3.back], true, 1);
        }

        protected void Unhighlight()
        {
            SetAnimation(IdleAnimations[Vector3.back], false, 0);
        }

        /// <summary>
        /// Tints with the power-up colour and parents the power-up object to the skeleton object at
        /// the power-up offset, with unit scale and no local rotation.
        /// </summary>
        protected void ApplyPowerUp(PowerUp powerUp)
        {
            PowerUp = powerUp;
            Tint(PowerUp.Tint);

            PowerUp.transform.localScale = Vector3.one;
            PowerUp.transform.SetParent(SkeletonAnimationObject.transform);
            PowerUp.transform.localPosition = Constants.PowerUps.PowerUpOffset;
            PowerUp.transform.localRotation = Quaternion.identity;
        }

        /// <summary>
        /// The tint is cleared only when the destroyed power-up is the one applied here, because
        /// Destroy is a global event that reaches every character.
        /// </summary>
        public void DestroyPowerUp(PowerUp powerUp)
        {
            if (PowerUp == powerUp)
            {
                Tint(Color.white);
            }
        }

        /// <summary>
        /// Only the four money-type collectables show an emoticon; other types do nothing.
        /// </summary>
        protected void CollectedItem(CollectableType collectableType)
        {
            switch (collectableType)
            {
                case CollectableType.Chest:
                case CollectableType.Bag:
                case CollectableType.GoblinBag:
                case CollectableType.Bounty:
                    Express("Money");
                    break;
            }
        }

        /// <summary>
        /// Fades from white to red over 0.2 s and back over another 0.2 s. Color.Lerp clamps its
        /// factor, so a long last frame still lands exactly on red, then on white.
        /// </summary>
        protected IEnumerator ReduceHitpoints()
        {
            float duration = 0.2f;
            float time = 0;

            while (time < duration)
            {
                time += Time.deltaTime;

                Tint(Color.Lerp(Color.white, Color.red, time / duration));

                yield return null;
            }

            time = 0;
            while (time < duration)
            {
                time += Time.deltaTime;

                Tint(Color.Lerp(Color.red, Color.white, time / duration));

                yield return null;
            }
        }
    }

}
