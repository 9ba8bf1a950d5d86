/*
 * Drives a character's ground shadow from player events. It hides the shadow sprite on death,
 * damage or a fall, brings it back with its default color and scale after a delay when the player
 * spawns, and animates it during a jump. Awake caches the SpriteRenderer from the Sprite object,
 * and every handler uses it, so Sprite must be assigned before Awake runs. The jump duration
 * arrives as the event's float payload.
 */
using System.Collections;
using UnityEngine;
using Wait = Isotope.Helpers.Constants.Wait;
using Isotope.Helpers;

namespace Isotope.Components.Characters
{
    public class Shadow : BaseComponent
    {
        public GameObject Sprite;
        public Color DefaultShadow;
        public Color LightShadow;
        public float DefaultScale;
        public float SmallScale;

        private SpriteRenderer SpriteRenderer;

        /// <summary>
        /// Player events this component handles; SubscribeEvents registers them through
        /// LocalEventManager.
        /// </summary>
        private static int[] EventTypes = new[]
        {
            Events.Player.Jump,
            Events.Player.Death,
            Events.Player.TakeDamage,
            Events.Player.Spawn,
            Events.Player.Fall,
        };

        protected override void Awake()
        {
            base.Awake();

            this.SpriteRenderer = this.Sprite.GetComponent<SpriteRenderer>();
        }

        public override void SubscribeEvents()
        {
            LocalEventManager.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.Player.Spawn:
                    this.StartCoroutine(this.SpawnPlayer());
                    break;
                case Events.Player.Jump:
                    // The payload must be a boxed float; any other type makes this cast throw.
                    this.StartCoroutine(this.Jump((float)data));
                    break;
                case Events.Player.Death:
                case Events.Player.TakeDamage:
                case Events.Player.Fall:
                    // Only the renderer is disabled. A Jump coroutine that is already running
                    // keeps changing color and scale, and the next Spawn turns the renderer back
                    // on.
                    this.SpriteRenderer.enabled = false;
                    break;
            }
        }

        private IEnumerator SpawnPlayer()
        {
            // The shadow stays hidden for the Wait.Half delay before it reappears.
            yield return Wait.Half;

            this.SpriteRenderer.enabled = true;
            this.SpriteRenderer.color = this.DefaultShadow;
            this.Sprite.transform.localScale = this.DefaultScale * Vector3.one;
        }

        /// <summary>
        /// Shrinks and lightens the shadow over the first half of the duration, then reverses over
        /// the second half. With a duration of 1, the factor at 0.25 s is 0.5, halfway between
        /// DefaultScale and SmallScale; at 0.75 s it is 0.5 again on the way back. The last frame
        /// can pass the duration, but Lerp clamps its factor to 1, so the shadow ends at
        /// DefaultShadow and DefaultScale. A duration of zero or less skips the loop.
        /// </summary>
        private IEnumerator Jump(float duration)
        {
            var deltaTime = 0f;
            var halfDuration  = 0.5f * duration;

            while (deltaTime < duration)
            {
                deltaTime += Time.deltaTime;

                if (deltaTime < halfDuration)
                {
                    this.SpriteRenderer.color = Color.Lerp(this.DefaultShadow, this.LightShadow, deltaTime / halfDuration);
                    this.Sprite.transform.localScale = Mathf.Lerp(this.DefaultScale, this.SmallScale, deltaTime / halfDuration) * Vector3.one;
                }
                else
                {
                    this.SpriteRenderer.color = Color.Lerp(this.LightShadow, this.DefaultShadow, (deltaTime - halfDuration) / halfDuration);
                    this.Sprite.transform.localScale = Mathf.Lerp(this.SmallScale, this.DefaultScale, (deltaTime - halfDuration) / halfDuration) * Vector3.one;
                }

                yield return null;
            }
        }
    }
}
