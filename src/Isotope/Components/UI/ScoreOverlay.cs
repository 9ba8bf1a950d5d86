/*
 * Keeps the run's score, the top score and the gold, shows them in UI texts and exposes them
 * through the static Instance. Collecting an artifact adds one to the score and fires UpdateScore.
 * SetScore raises the top score once it is passed and fires NewTopScore only once per run, with
 * TopScoreBeaten cleared on Game.Clean. Gold changes either by a delta from ModifyGold or by
 * reloading from LocalDataHelper after a purchase. SetGold updates the display and LocalDataHelper
 * together. The top score is read from SocialManager and written back through SetTopScore. The
 * score texts fade out and in as the artifact view expands and collapses.
 */
using System;
using System.Collections;
using Isotope.Components.Characters;
using Isotope.Components.Collectables;
using Isotope.Components.Managers;
using Isotope.Helpers;
using Wait = Isotope.Helpers.Constants.Wait;
using Isotope.Helpers.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace Isotope.Components.UI
{
    public class ScoreOverlay : BaseComponent
    {
        public static ScoreOverlay Instance { get; private set; }

        public int Score { get; private set; }
        public string ScoreString { get; private set; }
        public bool TopScoreBeaten { get; private set; }

        public GameObject ScoreObject;
        public GameObject ShareScoreObject;
        public GameObject TopScoreObject;
        public GameObject TopObject;
        public GameObject GoldObject;

        protected Text ScoreText;
        protected Text ShareScoreText;
        protected Text TopScoreText;
        protected Text TopText;
        protected Text GoldText;
        protected int TopScore;
        protected int Gold;

        protected Coroutine AnimateGoldCoroutine;

        private static readonly int[] EventTypes = 
        { 
            Events.IAP.CompletePurchase,
            Events.Game.ModifyGold,
            Events.Tutorial.FinishTutorial,
            Events.Collectable.Collect,
            Events.Game.Start,
            Events.UI.CollapseArtifact,
            Events.UI.ExpandArtifact,
            Events.Game.Clean,
            Events.Game.Continue
        };

        protected override void Awake()
        {
            // Set before base.Awake, so the most recently awakened ScoreOverlay is the one
            // Instance points to.
            Instance = this;
            base.Awake();

            ScoreText = ScoreObject.GetComponent<Text>();
            TopScoreText = TopScoreObject.GetComponent<Text>();
            TopText = TopObject.GetComponent<Text>();
            GoldText = GoldObject.GetComponent<Text>();
            ShareScoreText = ShareScoreObject.GetComponent<Text>();
            // The gold display starts from the saved value.
            SetGold(LocalDataHelper.Gold);
        }

        public override void SubscribeEvents()
        {    
            EventManager.Global.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch(eventName)
            {
                case Events.Game.Start:
                    // Start only reloads the top score. Resetting the score itself happens on
                    // Game.Clean.
                    SetTopScore(SocialManager.Instance.TopScore);
                    break;
                case Events.Game.Clean:
                    // Cleared before SetScore(0) so the next run can fire NewTopScore again.
                    TopScoreBeaten = false;
                    SetScore(0);
                    // Restores the full colour in case a HideScore left the texts clear.
                    ScoreText.color = Color.white;
                    TopScoreText.color = Color.white;
                    TopText.color = Color.white;
                    break;
                case Events.Collectable.Collect:
                    Collect(data as Collectable);
                    break;
                case Events.Game.ModifyGold:
                    // The data is a gold delta. Example: with Gold 200 and data 50, gold becomes
                    // 250 and the floating label shows 50.
                    int gold = (int)data;
                    AnimateGold(Gold + gold);
                    SpawnGoldLabel(gold);
                    break;
                case Events.IAP.CompletePurchase:
                    SetGold(LocalDataHelper.Gold);
                    break;
                case Events.UI.ExpandArtifact:
                    // HideScore leaves the three texts clear. ShowScore or Game.Clean returns them
                    // to white.
                    StartCoroutine(HideScore());
                    break;
                case Events.UI.CollapseArtifact:
                    StartCoroutine(ShowScore());
                    break;
                case Events.Game.Continue:
                    // The top score is loaded before the continued score is applied, so the
                    // comparison in SetScore uses the current top.
                    SetTopScore(SocialManager.Instance.TopScore);
                    SetScore((int)data);
                    break;
            }
        }

        private IEnumerator HideScore()
        {
            var time = 0f;
            var duration = 0.3f;

            while(time < duration)
            {
                time += Time.deltaTime;
                // Color.Lerp clamps t, so the frame that overshoots 0.3 s lands exactly on clear.
                ScoreText.color = Color.Lerp(Color.white, Color.clear, time / duration);
                TopScoreText.color = Color.Lerp(Color.white, Color.clear, time / duration);
                TopText.color = Color.Lerp(Color.white, Color.clear, time / duration);
                yield return null;
            }
        }

        private IEnumerator ShowScore()
        {
            var time = 0f;
            var duration = 0.3f;

            while(time < duration)
            {
                time += Time.deltaTime;
                ScoreText.color = Color.Lerp(Color.clear, Color.white, time / duration);
                TopScoreText.color = Color.Lerp(Color.clear, Color.white, time / duration);
                TopText.color = Color.Lerp(Color.clear, Color.white, time / duration);
                yield return null;
            }
        }

        private void Collect(Collectable collectable)
        {
            // Only artifacts add to the score. Example: score 4 becomes 5, and UpdateScore carries
            // 5.
            if(collectable.CollectableType == CollectableType.Artifact)
            {
                SetScore(Score + 1);
                EventManager.Global.Fire(Events.Game.UpdateScore, Score);
            }
        }

        private void SpawnGoldLabel(int gold)
        {
            // The label is taken from the pool and placed at the local player's position, so
            // Player.Local must exist.
            var goldLabel = ComponentManager.Instance.GetPooledComponent<GoldLabel>(PoolableType.GoldLabel);
            goldLabel.transform.position = Player.Local.transform.position;
            goldLabel.Spawn(gold);
        }

        private void AnimateGold(int gold)
        {
            // The new total is applied at once, so display and saved gold change in the same step.
            SetGold(gold);
        }

        private IEnumerator DoAnimateGold(int gold)
        {
            float current = Gold;
            var start = current;
            // The final total is stored first, and the displayed text then counts toward it.
            // Example: 100 to 250 at 150 per second gives a duration of 1, with 0.05 steps; at
            // time 0.5 the text shows 175.
            SetGold(gold);

            var time = 0f;
            var rate = 150f;

            var duration = Mathf.Abs((gold - current) / rate);

            while(time < duration)
            {
                time += 0.05f;
                current = Mathf.Round(Mathf.Lerp(start, gold, time / duration));
                GoldText.text = current + "©";

                yield return Wait.Twentieth;
            }
        }

        private void SetGold(int gold)
        {
            Gold = gold;
            // Every change is written straight to LocalDataHelper as well as to the display.
            GoldText.text = Gold + "©";
            LocalDataHelper.Gold = Gold;
        }

        private void SetScore(int score)
        {
            Score = score;
            ScoreString = Convert.ToString(Score);
            // The share text and the on-screen score always get the same string.
            ShareScoreText.text = ScoreText.text = ScoreString;

            // Raises and persists the top as soon as the score passes it. NewTopScore fires
            // only on the first crossing per run. Example: with top 10, scores 11 and then 12 fire
            // it only at 11.
            if(Score > TopScore)
            {
                SetTopScore(Score);

                if(!TopScoreBeaten)
                {
                    EventManager.Global.Fire(Events.Game.NewTopScore);
                }

                TopScoreBeaten = true;
            }
        }

        private void SetTopScore(int topScore)
        {
            TopScore = topScore;
            TopScoreText.text = TopScore.ToString();
            // When called from Start or Continue, this writes SocialManager's own value back to
            // it.
            SocialManager.Instance.TopScore = TopScore;
        }
    }
}
