/*
 * One pooled card on the character-select carousel. It stores the asset sent by its local
 * SetCharacterAsset event, and it grows or shrinks when the global HighlightCharacter starts or
 * stops naming that asset. Scale requests only change TargetScale, and at most one RunScale
 * coroutine eases localScale toward the target, picking up any change of target mid-run. Activate
 * resets the scale state so a reused selector starts at rest.
 */
using System.Collections;

using UnityEngine;
using Isotope.Components.Pooling;
using Isotope.Components.Managers;
using Isotope.Data.Assets;
using Isotope.Helpers;

namespace Isotope.Components.Characters
{
    public class CharacterSelector : Poolable
    {
        /// <summary>
        /// Scale units per second used by RunScale. A highlighted selector grows to HighlightScale;
        /// the resting size is 1.
        /// </summary>
        public float ScaleSpeed;
        public float HighlightScale;
        
        protected CharacterAsset CharacterAsset;
        protected bool Highlighted;
        protected float TargetScale;
        protected float CurrentScale;
        protected bool Scaling; 

        private static int[] GlobalEventTypes = new int[]
        {
            Events.UI.HighlightCharacter
        };
        
        private static int[] EventTypes = new int[]
        {
            Events.Player.SetCharacterAsset
        };

        public override void SubscribeEvents()
        {
            EventManager.Global.Subscribe(this, GlobalEventTypes);
            LocalEventManager.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.UI.HighlightCharacter:
                    Highlight(data as CharacterAsset);
                break;
                case Events.Player.SetCharacterAsset:
                    SetCharacterAsset(data as CharacterAsset);
                break;
            }
        }

        /// <summary>
        /// Clears the flags and scale left from a previous use before the base activation runs.
        /// </summary>
        public override void Activate()
        {
            Scaling = false;
            Highlighted = false;
            TargetScale = 1;
            CurrentScale = 1;
            transform.localScale = Vector3.one;
            
            base.Activate();
        }

        protected void SetCharacterAsset(CharacterAsset characterAsset)
        {
            CharacterAsset = characterAsset;
        }

        protected void Highlight(CharacterAsset characterAsset)
        {
            // Keys are compared, not references. The Highlighted flag makes repeats harmless:
            // highlighting the same asset twice, or unhighlighting a selector already at rest,
            // does nothing.
            if (characterAsset.Key == CharacterAsset.Key && Highlighted == false)
            {
                Highlighted = true;
                Scale(HighlightScale);
                LocalEventManager.Fire(Events.Player.Highlight);
            }
            else if (characterAsset.Key != CharacterAsset.Key && Highlighted == true)
            {
                Highlighted = false;
                Scale(1f);
                LocalEventManager.Fire(Events.Player.Unhighlight);
            }
        }

        protected void Scale(float target)
        {
            TargetScale = target;

            // If a run is already active, it reads TargetScale every frame, so only the target
            // needs to change. Otherwise the actual localScale.x becomes the starting
            // CurrentScale.
            if (Scaling == false && TargetScale != CurrentScale)
            {
                CurrentScale = transform.localScale.x;
                StartCoroutine(RunScale());
            }
        }

        protected IEnumerator RunScale()
        {
            Scaling = true;

            // Each step moves ScaleSpeed * deltaTime and is clamped to the target, so the loop
            // lands exactly on it and ends. With ScaleSpeed 2, HighlightScale 1.2 and 0.05 s
            // frames, the scale goes 1, 1.1, 1.2, then stops.
            while (TargetScale != CurrentScale)
            {
                if (TargetScale > CurrentScale)
                {
                    CurrentScale = Mathf.Min(TargetScale, CurrentScale + (ScaleSpeed * Time.deltaTime));
                }
                else if (TargetScale < CurrentScale)
                {
                    CurrentScale = Mathf.Max(TargetScale, CurrentScale - (ScaleSpeed * Time.deltaTime));
                }

                transform.localScale = CurrentScale * Vector3.one;

                yield return null;
            }

            Scaling = false;
        }
    }
}
