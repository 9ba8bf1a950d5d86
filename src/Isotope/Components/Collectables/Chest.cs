/*
 * Gold chest gated by a gift timer stored in LocalDataHelper: it can be collected only after
 * NextGiftDuration seconds have passed since LastGiftCollected. While the gift is not ready,
 * Activate shows a label and runs a countdown coroutine that formats the remaining time on each
 * Wait.One. The global TickTock event and every eleventh countdown pass resync the cached
 * timeToGift from the clock. The coroutine is stopped before any restart and on Deactivate, so
 * only one runs at a time.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;
using Isotope.Components.Managers;
using Isotope.Helpers;
using Wait = Isotope.Helpers.Constants.Wait;

namespace Isotope.Components.Collectables
{
    public class Chest : Gold
    {
        public GameObject LabelObject;

        protected TextMesh Label;
        protected Coroutine CountdownCoroutine;

        /// <summary>
        /// Cached seconds remaining. Each countdown pass subtracts one, and each resync overwrites
        /// it from the clock.
        /// </summary>
        private int timeToGift;

        /// <summary>
        /// Reused for every label update. Its maximum capacity is 10 characters, so longer text
        /// makes Append throw.
        /// </summary>
        private StringBuilder countdownBuilder = new StringBuilder(10, 10);

        private int[] EventTypes = new[]
        {
            Events.UI.TickTock,
          };

        private bool IsGiftAvailable
        {
            get
            {
                // Uses the local DateTime.Now, so the check follows the device clock.
                var nextGiftTime = LocalDataHelper.LastGiftCollected + new TimeSpan(0, 0, LocalDataHelper.NextGiftDuration);
                return DateTime.Now > nextGiftTime;
            }
        }

        protected int TimeToGift
        {
            get
            {
                var secondsDifference = (int)DateTime.Now.Subtract(LocalDataHelper.LastGiftCollected).TotalSeconds;
                // Clamped at zero: with a 600 s duration and a collection 650 s ago, 600 - 650 =
                // -50 becomes 0.
                return Math.Max(0, LocalDataHelper.NextGiftDuration - secondsDifference);
            }
        }

        protected override void Awake()
        {
            base.Awake();

            this.Label = this.LabelObject.GetComponent<TextMesh>();
        }

        public override void SubscribeEvents()
        {
            base.SubscribeEvents();
            EventManager.Global.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            base.OnEvent(eventName, data);
            switch (eventName)
            {
                case Events.UI.TickTock:
                    this.timeToGift = this.TimeToGift;
                    break;
            }
        }

        protected override void OnCollect()
        {
            // When the gift is not ready, nothing happens and Collected stays false. Touching the
            // chest again repeats the check.
            if (this.IsGiftAvailable)
            {
                base.OnCollect();
            }
        }

        public override void Activate()
        {
            base.Activate();

            if (IsGiftAvailable)
            {
                this.LabelObject.SetActive(false);
            }
            else
            {
                this.LabelObject.SetActive(true);

                // Stops any countdown left from an earlier activation before starting a new one.
                this.StopCountdown();

                this.timeToGift = this.TimeToGift;
                this.CountdownCoroutine = this.StartCoroutine(this.Countdown());
            }
        }

        public override void Deactivate()
        {
            this.StopCountdown();

            base.Deactivate();
        }
        private void StopCountdown()
        {
            if (this.CountdownCoroutine != null)
            {
                this.StopCoroutine(this.CountdownCoroutine);
                this.CountdownCoroutine = null;
            }
        }

        private IEnumerator Countdown()
        {
            var time = 0;
            while (this.timeToGift > 0)
            {
                time++;
                // time reaches 11 on the eleventh pass, so the clock resync happens every eleven
                // passes and time starts again from 0.
                if (time > 10)
                {
                    time = 0;
                    this.timeToGift = this.TimeToGift;
                }

                this.LabelObject.SetActive(true);

                // From an hour up the label shows hours:mm:ss, for example 3725 becomes 1:02:05.
                // Otherwise it shows mm:ss, so 125 becomes 02:05.
                if (this.timeToGift >= 3600)
                {
                    this.countdownBuilder.Length = 0;
                    this.countdownBuilder.Append("ȸ¯");
                    this.countdownBuilder.Append(Mathf.FloorToInt(this.timeToGift / 3600f));
                    this.countdownBuilder.Append(":");
                    this.countdownBuilder.Append((Mathf.FloorToInt(this.timeToGift / 60f) % 60).ToString("D2"));
                    this.countdownBuilder.Append(":");
                    this.countdownBuilder.Append((this.timeToGift % 60).ToString("D2"));
                    this.Label.text = this.countdownBuilder.ToString();
                }
                else
                {
                    this.countdownBuilder.Length = 0;
                    this.countdownBuilder.Append("ȸ¯");
                    this.countdownBuilder.Append((Mathf.FloorToInt(this.timeToGift / 60f) % 60).ToString("D2"));
                    this.countdownBuilder.Append(":");
                    this.countdownBuilder.Append((this.timeToGift % 60).ToString("D2"));
                    this.Label.text = this.countdownBuilder.ToString();
                }

                this.timeToGift--;

                yield return Wait.One;
            }

            // Reached once timeToGift hits zero, which hides the label. OnCollect checks the clock
            // itself, so the chest can then be collected without being reactivated.
            this.LabelObject.SetActive(false);
        }
    }
}
