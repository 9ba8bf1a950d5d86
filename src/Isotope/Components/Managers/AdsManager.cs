/*
 * Shows Unity Ads placements and turns their results into game events. A Load event fades the
 * screen in and shows an ad, then pays gold by result, fades out and fires Ads.Finish. A
 * RetryAdLoad event shows an ad and fires RetryAdFinish whatever the result. Init.Ads is answered
 * at once.
 */
namespace Isotope.Components.Managers
{
    using System.Collections;
    using Helpers;
    using UnityEngine;
    using UnityEngine.Advertisements;

    public class AdsManager : BaseComponent
    {
        #region public properties

        /// <summary>
        /// Set in Awake, so it refers to the most recently awakened instance.
        /// </summary>
        public static AdsManager Instance { get; private set; }

        public bool AdsReady
        {
            get
            {
                // With no placement named, it checks the default placement.
                return Advertisement.IsReady();
            }
        }

        #endregion

        #region private static variables

        private static int[] EventTypes = {
            Events.Ads.Load,
            Events.Ads.RetryAdLoad,
            Events.Init.Ads
        };

        #endregion

        #region public overridden methods

        protected override void Awake()
        {
            base.Awake();
            Instance = this;
        }

        protected override void Start()
        {
            base.Start();
            // Turns off the Ads SDK's own logging.
            Advertisement.debugLevel = Advertisement.DebugLevel.None;
        }

        public override void SubscribeEvents()
        {
            EventManager.Global.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.Ads.Load:
                    StartCoroutine(LoadAd());
                    break;
                case Events.Ads.RetryAdLoad:
                    LoadRetryAd();
                    break;
                case Events.Init.Ads:
                    InitializeAds();
                    break;
            }
        }

        #endregion

        #region private methods

        private void InitializeAds()
        {
            // No SDK call is made; AdsFinish is fired straight back.
            EventManager.Global.Fire(Events.Init.AdsFinish);
        }

        private void LoadRetryAd()
        {
            // When ads are unsupported or not initialised, nothing is shown and RetryAdFinish
            // never fires.
            if (Advertisement.isSupported && Advertisement.isInitialized)
            {
                ShowOptions showOptions = new ShowOptions();
                showOptions.resultCallback = RetryAdComplete;
                // A null placement shows the default one.
                Advertisement.Show(null, showOptions);
            }
        }

        private IEnumerator LoadAd()
        {
            // The waits let the cover fade in and finish before the ad covers the screen.
            if (Advertisement.isSupported && Advertisement.isInitialized)
            {
                yield return Isotope.Helpers.Constants.Wait.One;
                EventManager.Global.Fire(Events.UI.FadeIn);
                yield return Isotope.Helpers.Constants.Wait.Fade;
                EventManager.Global.Fire(Events.Ads.Start);
                ShowOptions showOptions = new ShowOptions();
                showOptions.resultCallback = AdComplete;
                // AdComplete receives the result once the ad closes.
                Advertisement.Show(null, showOptions);
            }
            else
            {
                // Without ads the flow still ends with Ads.Finish after the same wait, so listeners
                // are not left waiting.
                yield return Isotope.Helpers.Constants.Wait.One;
                EventManager.Global.Fire(Events.Ads.Finish);
            }
        }

        private void AdComplete(ShowResult result)
        {
            // The callback starts a coroutine so the fade wait can run after the ad.
            StartCoroutine(DoAdComplete(result));
        }

        private void RetryAdComplete(ShowResult result)
        {
            EventManager.Global.Fire(Events.Ads.RetryAdFinish);
        }

        private IEnumerator DoAdComplete(ShowResult result)
        {
            bool finished = result == ShowResult.Finished;
            int gold = Constants.Collectables.AdsGiftMin.Between(Constants.Collectables.AdsGiftMax);
            // The full amount is paid only for ShowResult.Finished. Any other result pays it
            // scaled by AdsSkippedFactor and floored: 50 gold at a factor of 0.2 pays 10.
            EventManager.Global.Fire(Events.Game.ModifyGold, finished ? gold : Mathf.FloorToInt(Constants.Collectables.AdsSkippedFactor * gold));
            // The cover lifts right after the payout, before the fade wait.
            EventManager.Global.Fire(Events.UI.FadeOut);
            yield return Isotope.Helpers.Constants.Wait.Fade;
            // The payload says whether the ad played to the end.
            EventManager.Global.Fire(Events.Ads.Finish, finished);
        }

        #endregion
    }
}
