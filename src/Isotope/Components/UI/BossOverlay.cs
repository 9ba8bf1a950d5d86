/*
 * Boss health HUD. On SpawnBoss it stores the boss asset, fills and names the bar and slides the
 * panel in. Each hit resizes the bar and flashes it, and a defeat waits, then slides the panel
 * out. A game reset stops any animation and snaps the panel to OutPosition, as Awake also does.
 */
using Isotope.Components.Managers;
using Isotope.Data.Assets;
using Isotope.Data.EventData.Tiling;
using Isotope.Helpers;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Isotope.Components.UI
{
    public class BossOverlay : Overlay
    {
        public GameObject LifeBarObject;
        public GameObject LifeBarInnerObject;
        public GameObject NameObject;
        public Vector3 OutPosition;
        public Vector3 InPosition;
        public Color LifeBarColor;
        public Color LifeBarFlashColor;        

        private Text NameText;
        private Image LifeBarInnerImage;
        /// <summary>
        /// Set by SpawnBoss and read by HitBoss for the maximum hitpoints.
        /// </summary>
        private BossAsset BossAsset;

        private static int[] EventTypes = { Events.Game.SpawnBoss, Events.Player.DefeatedBoss, Events.Player.HitBoss, Events.Game.Reset };

        protected override void Awake()
        {
            base.Awake();
            NameText = NameObject.GetComponent<Text>();
            LifeBarInnerImage = LifeBarInnerObject.GetComponent<Image>();
            SnapOut();
        }

        public override void SubscribeEvents()
        {
            EventManager.Global.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.Game.SpawnBoss:
                    SpawnBoss(data as SpawnBoss);
                    break;
                case Events.Game.Reset:
                    // A slide or a defeat still under way would bring the bar back after the snap.
                    StopAllCoroutines();
                    SnapOut();
                    break;
                case Events.Player.DefeatedBoss:
                    StartCoroutine(DefeatBoss());
                    break;
                case Events.Player.HitBoss:
                    // The event data is unboxed as an int, so HitBoss events must carry an int.
                    HitBoss((int)data);
                    break;
            }
        }

        private void SpawnBoss(SpawnBoss bossData)
        {
            BossAsset = bossData.BossAsset;
            SetLifeBar(1);
            NameText.text = BossAsset.Character.Name;
            SlideIn();
        }

        private void SetLifeBar(float percent)
        {
            // The inner bar's right anchor is the remaining fraction, from 0 for empty to 1 for
            // full.
            LifeBarInnerImage.rectTransform.anchorMax = new Vector2(percent, 1f);
            // Each update starts its own flash; the bar returns to LifeBarColor after a short
            // wait.
            StartCoroutine(FlashLifebar());
        }

        private IEnumerator FlashLifebar()
        {
            LifeBarInnerImage.color = LifeBarFlashColor;
            yield return Constants.Wait.Twentieth;
            LifeBarInnerImage.color = LifeBarColor;
        }

        private void HitBoss(int hitpoints)
        {
            // The float cast avoids integer division, which would give 0 until full. For example,
            // 30 of 120 gives 0.25. BossAsset must already be set by SpawnBoss.
            SetLifeBar((float)hitpoints / BossAsset.Hitpoints);
        }

        private IEnumerator DefeatBoss()
        {
            // The panel stays in for a moment after the defeat before sliding out.
            yield return Constants.Wait.One;
            SlideOut();
        }

        private void SlideIn()
        {
            StartCoroutine(Slide(OutPosition, InPosition));
        }

        private void SlideOut()
        {
            StartCoroutine(Slide(InPosition, OutPosition));
        }

        private void SnapOut()
        {
            transform.localPosition = OutPosition;
        }

        private IEnumerator Slide(Vector3 from, Vector3 to)
        {
            // A fixed 0.3 s slide; Vector3.Lerp clamps t, so the panel finishes exactly on the
            // target position.
            var duration = 0.3f;
            var time = 0f;
            while (time < duration)
            {
                time += Time.deltaTime;
                transform.localPosition = Vector3.Lerp(from, to, time / duration);
                yield return null;
            }
        }
    }
}
