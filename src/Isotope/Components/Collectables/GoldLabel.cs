/*
 * Pooled floating label for a change in gold. Spawn starts a coroutine that writes the amount and
 * moves the label from OffsetStart to OffsetEnd over Duration. The text and icon fade in over the
 * first FadeDuration and out over the last one, and then the label deactivates back to its pool.
 */
using System.Collections;
using UnityEngine;
using Isotope.Components.Pooling;
using Isotope.Helpers.Enums;
using Isotope.Components.Managers;

namespace Isotope.Components.Collectables
{
    public class GoldLabel : Poolable
    {
        public GameObject Offset;
        public GameObject LabelObject;
        public GameObject IconObject;

        public Color ProfitColor;
        public Color ProfitColorEnd;
        public Color LossColor;
        public Color LossColorEnd;

        public float Duration;
        public float FadeDuration;

        public Vector3 OffsetStart;
        public Vector3 OffsetEnd;

        protected TextMesh Label;
        protected TextMesh Icon;

        protected override void Awake()
        {
            this.Label = this.LabelObject.GetComponent<TextMesh>();
            this.Icon = this.IconObject.GetComponent<TextMesh>();

            base.Awake();
        }

        public void Spawn(int gold)
        {
            this.StartCoroutine(this.DoSpawn(gold));
        }

        protected IEnumerator DoSpawn(int gold)
        {
            this.Offset.transform.localPosition = this.OffsetStart;

            // Zero and negative amounts take the loss colors. Only positive amounts get the
            // GoldProfit prefix, since negative numbers already carry a minus sign.
            if (gold > 0)
            {
                this.Label.color = this.ProfitColorEnd;
                this.Label.text = Isotope.Helpers.Constants.Collectables.GoldProfit + gold;
            }
            else
            {
                this.Label.color = this.LossColorEnd;
                this.Label.text = gold.ToString();
            }
            // The icon starts invisible and fades in along with the text.
            this.Icon.color = Color.clear;

            var time = 0f;
            // With Duration 2 and FadeDuration 0.5, fadeEnd is 1.5: the fade-in runs from 0 to 0.5
            // s and the fade-out from 1.5 to 2 s, with full color in between.
            var fadeEnd = this.Duration - this.FadeDuration;
            while (time < this.Duration)
            {
                time += Time.deltaTime;

                // Lerp clamps its factor, so passing Duration on the last frame leaves the label
                // at OffsetEnd.
                this.Offset.transform.localPosition = Vector3.Lerp(this.OffsetStart, this.OffsetEnd, time / this.Duration);
                if (time < this.FadeDuration)
                {
                    this.Label.color = Color.Lerp(gold > 0 ? this.ProfitColorEnd : this.LossColorEnd, gold > 0 ? this.ProfitColor : this.LossColor, time / this.FadeDuration);
                    this.Icon.color = Color.Lerp(Color.clear, Color.white, time / this.FadeDuration);
                }

                // Checked after the fade-in. If FadeDuration is more than half of Duration, the
                // two windows overlap and the fade-out color wins in the frames they share.
                if (time > fadeEnd)
                {
                    this.Label.color = Color.Lerp(gold > 0 ? this.ProfitColor : this.LossColor, gold > 0 ? this.ProfitColorEnd : this.LossColorEnd, (time - fadeEnd) / this.FadeDuration);
                    this.Icon.color = Color.Lerp(Color.white, Color.clear, (time - fadeEnd) / this.FadeDuration);
                }

                yield return null;
            }

            this.Deactivate();
        }
    }
}
