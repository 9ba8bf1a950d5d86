namespace Isotope.Components.Managers
{
    using System.Collections;
    using Helpers;
    using UnityEngine;
    using UnityEngine.Advertisements;

    /// <summary>
    /// Shows rewarded ads and turns the result into revival gold. Instance is set in Awake, so it
    /// is only valid after this component has woken.
    /// </summary>
    public class AdsManager : BaseComponent
    {
        #region public properties

        public static AdsManager Instance { get; private set; }

        public bool AdsReady
        {
            get
            {
                return Advertisement.IsReady();
            }
        }

        #endregion

        #region private static variables

        private static int[] EventTypes = {
            EventName.LoadAd,
            EventName.RetryAdNo,
            EventName.InitializeAds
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
                case EventName.LoadAd:
                    StartCoroutine(LoadAd());
                    break;
                case EventName.RetryAdNo:
                    LoadRetryAd();
                    break;
                case EventName.InitializeAds:
                    InitializeAds();
                    break;
            }
        }

        #endregion

        #region private methods

        private void InitializeAds()
        {
            EventManager.Global.Fire(EventName.InitializeAdsComplete);
        }

        private void LoadRetryAd()
        {
            // When ads are unsupported or not initialised, nothing is shown and RetryAdComplete
            // never fires.
            if (Advertisement.isSupported && Advertisement.isInitialized)
            {
                ShowOptions showOptions = new ShowOptions();
                showOptions.resultCallback = RetryAdComplete;
                Advertisement.Show(null, showOptions);
            }
        }

        private IEnumerator LoadAd()
        {
            // The waits let the back button appear and the fade finish before the ad covers the
            // screen.
            if (Advertisement.isSupported && Advertisement.isInitialized)
            {
                yield return Isotope.Helpers.Constants.Wait.One;
                EventManager.Global.Fire(EventName.AddBackButton);
                yield return Isotope.Helpers.Constants.Wait.Fade;
                EventManager.Global.Fire(EventName.AdStart);
                ShowOptions showOptions = new ShowOptions();
                showOptions.resultCallback = AdComplete;
                Advertisement.Show(null, showOptions);
            }
            else
            {
                // Without ads the flow still ends with AdNoOptIn after the same wait, so listeners
                // are not left waiting.
                yield return Isotope.Helpers.Constants.Wait.One;
                EventManager.Global.Fire(EventName.AdNoOptIn);
            }
        }

        private void AdComplete(ShowResult result)
        {
            StartCoroutine(DoAdComplete(result));
        }

        private void RetryAdComplete(ShowResult result)
        {
            EventManager.Global.Fire(EventName.RetryAdComplete);
        }

        private IEnumerator DoAdComplete(ShowResult result)
        {
            // A finished view pays the full rolled amount; a skipped or failed one pays a quarter,
            // rounded down. Example: 56 rolled gives 14 when not finished.
            bool finished = result == ShowResult.Finished;
            int gold = (50).Between(60);
            EventManager.Global.Fire(EventName.RevivalGoldBonus, finished ? gold : Mathf.FloorToInt(0.25f * gold));
            // The save comes right after the payout, before the fade wait.
            EventManager.Global.Fire(EventName.SaveGame);
            yield return Isotope.Helpers.Constants.Wait.Fade;
            EventManager.Global.Fire(EventName.AdNoOptIn, finished);
        }

        #endregion
    }
}
