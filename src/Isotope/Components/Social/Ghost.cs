using System.Collections;
using Isotope.Components.Managers;
using Isotope.Components.Pooling;
using Isotope.Data.EventData.Social;
using Isotope.Helpers;
using UnityEngine;

namespace Isotope.Components.Social
{
    /// <summary>
    /// Class Ghost.
    /// </summary>
    public class Ghost : Poolable
    {
        /// <summary>
        /// The solid label object
        /// </summary>
        public GameObject SolidLabelObject;

        /// <summary>
        /// The outline label object
        /// </summary>
        public GameObject OutlineLabelObject;

        /// <summary>
        /// The explode duration time
        /// </summary>
        public float ExplodeDuration;

        /// <summary>
        /// The label on color
        /// </summary>
        public Color LabelOnColor;

        /// <summary>
        /// The label off color
        /// </summary>
        public Color LabelOffColor;

        /// <summary>
        /// The label fade duration time
        /// </summary>
        public float LabelFadeDuration;

        /// <summary>
        /// Set only by SetGhostData; a score update before that would read a null GhostData.
        /// </summary>
        protected GhostData GhostData;
        protected bool IsAlive;
        protected WaitForSeconds WaitExplode;
        protected TextMesh Label;
        
        /// <summary>
        /// The event types
        /// </summary>
        private static readonly int[] GlobalEventTypes = 
        {
            Events.Game.UpdateScore,
            Events.Player.PlayerDeath
        };

        private static readonly int[] EventTypes = 
        {
            Events.Ghost.SetGhostData
        };

        /// <summary>
        /// Awakes this instance.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            // ExplodeDuration is read once here, so later edits take effect only on a new
            // instance.
            WaitExplode = new WaitForSeconds(ExplodeDuration);
            Label = SolidLabelObject.GetComponent<TextMesh>();
        }

        /// <summary>
        /// Subscribes the events.
        /// </summary>
        public override void SubscribeEvents()
        {
            EventManager.Global.Subscribe(this, GlobalEventTypes);
            LocalEventManager.Subscribe(this, EventTypes);
        }

        /// <summary>
        /// Called when [event].
        /// </summary>
        /// <param name="eventName">Name of the event.</param>
        /// <param name="data">The data.</param>
        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.Game.UpdateScore:
                    UpdateScore((int) data);
                    break;

                case Events.Ghost.SetGhostData:
                    SetGhostData(data as GhostData);
                    break;

                case Events.Player.PlayerDeath:
                    PlayerDeath();
                    break;
            }
        }

        /// <summary>
        /// Activates this instance.
        /// </summary>
        public override void Activate()
        {
            base.Activate();

            IsAlive = true;
        }

        /// <summary>
        /// Players the death.
        /// </summary>
        protected void PlayerDeath()
        {
            // The ghost laughs only if the player died before beating its score.
            if (IsAlive)
            {
                LocalEventManager.Fire(Events.Ghost.Laugh);
            }
        }

        /// <summary>
        /// Sets the ghost data.
        /// </summary>
        /// <param name="data">The data.</param>
        protected void SetGhostData(GhostData data)
        {
            GhostData = data;
            // The shown score follows the game mode, in the form score:name.
            Label.text = (GameManager.Instance.GameMode == Helpers.Enums.GameMode.Challenge ? data.TopChallengeScore : data.TopAdventureScore) + ":" + data.PlayerName;
            Label.color = LabelOnColor;
        }

        /// <summary>
        /// Updates the score.
        /// </summary>
        /// <param name="score">The score.</param>
        protected void UpdateScore(int score)
        {
            var ghostScore = GameManager.Instance.GameMode == Helpers.Enums.GameMode.Challenge ? GhostData.TopChallengeScore : GhostData.TopAdventureScore;
            // Beating, not matching, the score explodes the ghost, and IsAlive makes it happen
            // once.
            if (score > ghostScore && IsAlive)
            {
                StartCoroutine(Explode());
            }
        }

        protected IEnumerator Explode()
        {
            // Cleared first so later score updates and deaths do nothing during the explosion.
            IsAlive = false;
            StartCoroutine(FadeLabel());
            // The duration is sent so the animator can stretch the explode animation to match.
            LocalEventManager.Fire(Events.Ghost.Explode, ExplodeDuration);
            // The ghost returns to the pool only once the explosion has had its full time.
            yield return WaitExplode;
            Deactivate();
        }

        protected IEnumerator FadeLabel()
        {
            var time = 0f;
            // The fraction can pass 1 on the last frame; Lerp clamps it, so the label ends on
            // LabelOffColor.
            while (time <= LabelFadeDuration)
            {
                time += Time.deltaTime;
                Label.color = Color.Lerp(LabelOnColor, LabelOffColor, time / LabelFadeDuration);
                yield return null;
            }
        }
    }
}
