/*
 * Pooled label that animates itself and then returns to its pool. It grows from nothing while
 * fading in, pulses PulseAmount times, and then scales to FadeScale while fading out before
 * calling Deactivate. Awake records the label's authored color and a transparent copy, and the
 * fades lerp between the two.
 */
using System.Collections;
using UnityEngine;
using Isotope.Components.Pooling;
using Isotope.Helpers.Enums;

namespace Isotope.Components.Collectables
{
    public class TopScoreLabel : Poolable
    {
        public GameObject Offset;
        public GameObject LabelObject;

        public Vector3 PulseScale;
        public Vector3 FadeScale;

        public int PulseAmount;
        public float PulseDuration;
        public float FadeDuration;

        protected TextMesh Label;

        protected Color Color;
        protected Color FadedColor;

        protected override void Awake()
        {
            this.Label = this.LabelObject.GetComponent<TextMesh>();

            this.Color = this.Label.color;
            // Same RGB with alpha 0, so the fades change only transparency.
            this.FadedColor = new Color(this.Color.r, this.Color.g, this.Color.b, 0f);
            base.Awake();
        }

        public void Spawn()
        {
            this.StartCoroutine(this.DoSpawn());
        }

        /// <summary>
        /// Start runs the animation automatically the first time the object is enabled; later uses
        /// need an explicit Spawn call.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            this.Spawn();
        }

        protected IEnumerator DoSpawn()
        {
            this.Label.color = this.FadedColor;
            this.Offset.transform.localScale = Vector3.zero;

            var time = 0f;
            while (time < this.FadeDuration)
            {
                time += Time.deltaTime;
                this.Offset.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, time / this.FadeDuration);
                this.Label.color = Color.Lerp(this.FadedColor, this.Color, time / this.FadeDuration);

                yield return null;
            }

            // Each pulse scales from 1 to PulseScale and back, taking 2 * PulseDuration. A
            // PulseAmount of zero or less skips pulsing.
            for (int i = 0; i < this.PulseAmount; i++)
            {
                time = 0f;
                while (time < this.PulseDuration)
                {
                    time += Time.deltaTime;
                    this.Offset.transform.localScale = Vector3.Lerp(Vector3.one, this.PulseScale, time / this.PulseDuration);

                    yield return null;
                }

                time = 0f;
                while (time < this.PulseDuration)
                {
                    time += Time.deltaTime;
                    this.Offset.transform.localScale = Vector3.Lerp(this.PulseScale, Vector3.one, time / this.PulseDuration);

                    yield return null;
                }
            }

            // Example of the full length, with FadeDuration 0.3, PulseAmount 2 and PulseDuration
            // 0.25: 0.3 + 2 * 0.5 + 0.3 = 1.6 s, plus any overshoot per frame.
            time = 0f;
            while (time < this.FadeDuration)
            {
                time += Time.deltaTime;
                this.Offset.transform.localScale = Vector3.Lerp(Vector3.one, this.FadeScale, time / this.FadeDuration);
                this.Label.color = Color.Lerp(this.Color, this.FadedColor, time / this.FadeDuration);

                yield return null;
            }

            this.Deactivate();
        }
    }
}
