/*
 * Drives the home-screen options panel and its toggles, backed by LocalDataHelper. Awake loads the
 * stored settings into the toggles, forcing auto record off on Android and battery saver off every
 * time. Each toggle handler writes its new value back and fires the matching Options event. The
 * panel is shown and hidden by reparenting between its original parent and UIHider, with Showing
 * tracking which state it is in. OnOptions and OnSave are the only open and close paths, reached
 * from buttons or from Keys.Menu. The options button is parked when a game starts or continues and
 * comes back on Game.Clean.
 */
using Isotope.Components.Managers;
using Isotope.Helpers;
using Isotope.Helpers.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace Isotope.Components.UI
{
    public class OptionsOverlay : Overlay
    {
        private static readonly int[] EventTypes =
        {
            Events.Game.Start,
            Events.Game.Continue,
            Events.Game.Clean,
            Events.Keys.Menu
        };

        public GameObject OptionsOverlayObject;
        public GameObject OptionsButtonObject;
        public GameObject SaveButtonObject;
        public GameObject RecordToggleObject;
        public GameObject SoundToggleObject;
        public GameObject MusicToggleObject;
        public GameObject BatteryToggleObject;
        public GameObject RemindersToggleObject;

        protected Transform OverlayParent;
        protected Transform OptionsButtonParent;
        protected Toggle RecordToggle;
        protected Toggle SoundToggle;
        protected Toggle MusicToggle;
        protected Toggle BatteryToggle;
        protected Toggle RemindersToggle;
        protected bool Showing;

        protected override void Awake()
        {
            base.Awake();

            // Runs before the record toggle reads the value, so on Android the toggle always
            // starts off and the stored setting is overwritten.
            if(Application.platform == RuntimePlatform.Android)
            {
                LocalDataHelper.AutoRecord = false;
            }

            RecordToggle = RecordToggleObject.GetComponent<Toggle>();
            RecordToggle.isOn = LocalDataHelper.AutoRecord;
            SoundToggle = SoundToggleObject.GetComponent<Toggle>();
            SoundToggle.isOn = LocalDataHelper.Sound;
            MusicToggle = MusicToggleObject.GetComponent<Toggle>();
            MusicToggle.isOn = LocalDataHelper.Music;

            // Battery saver is cleared on every Awake, so whatever value it held before does not
            // carry over and the toggle starts off.
            LocalDataHelper.BatterySaver = false;
            BatteryToggle = BatteryToggleObject.GetComponent<Toggle>();
            BatteryToggle.isOn = false;
            RemindersToggle = RemindersToggleObject.GetComponent<Toggle>();
            RemindersToggle.isOn = LocalDataHelper.Reminders;

            OptionsOverlayObject.SetActive(true);
            // OverlayParent is where OnOptions puts the panel back. Until then the panel sits
            // hidden under UIHider.
            OverlayParent = OptionsOverlayObject.transform.parent;
            OptionsOverlayObject.transform.SetParent(UIHider.Instance.transform, false);

            // Only the parent is recorded here. The button stays visible until Game.Start or
            // Game.Continue moves it.
            OptionsButtonParent = OptionsButtonObject.transform.parent;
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
                case Events.Game.Continue:
                    // Starting or continuing closes the panel directly, so HideOptions is not
                    // fired on this path.
                    OptionsOverlayObject.transform.SetParent(UIHider.Instance.transform, false);
                    Showing = false;
                    // The one-argument SetParent keeps world position, unlike the panel calls, and
                    // Game.Clean restores it the same way.
                    OptionsButtonObject.transform.SetParent(UIHider.Instance.transform);
                    break;
                case Events.Game.Clean:
                    OptionsButtonObject.transform.SetParent(OptionsButtonParent);
                    break;
                case Events.Keys.Menu:
                    // Any Keys.Menu event toggles the panel; the key in data is not checked. It
                    // only works on the home phase while level select is closed.
                    if(GameManager.Instance.GamePhase == GamePhase.Home && !LevelSelectOverlay.Instance.IsOpen)
                    {
                        if(Showing)
                        {
                            // Closing by key goes through OnSave so HideOptions is still fired.
                            OnSave();
                        }
                        else
                        {
                            OnOptions();
                        }
                    }
                    break;
            }
        }

        public void OnOptions()
        {
            OptionsOverlayObject.transform.SetParent(OverlayParent, false);
            // Gives the record toggle UI focus so keyboard or controller navigation starts on it.
            RecordToggle.Select();
            Showing = true;
            EventManager.Global.Fire(Events.UI.ShowOptions);
        }

        public void OnRecordToggle()
        {
            // Each handler stores the toggle's value before firing its event, so listeners that
            // read LocalDataHelper already see the new setting.
            LocalDataHelper.AutoRecord = RecordToggle.isOn;
            EventManager.Global.Fire(Events.Options.AutoRecord);
        }

        public void OnSoundToggle()
        {
            LocalDataHelper.Sound = SoundToggle.isOn;
            EventManager.Global.Fire(Events.Options.Sound);
        }

        public void OnMusicToggle()
        {
            LocalDataHelper.Music = MusicToggle.isOn;
            EventManager.Global.Fire(Events.Options.Music);
        }

        public void OnBatteryToggle()
        {
            // This setting only lasts until the next Awake resets it to false.
            LocalDataHelper.BatterySaver = BatteryToggle.isOn;
            EventManager.Global.Fire(Events.Options.BatterySaver);
        }

        public void OnReminderToggle()
        {
            LocalDataHelper.Reminders = RemindersToggle.isOn;
            EventManager.Global.Fire(Events.Options.Reminders);
        }

        /// <summary>
        /// Nothing is written here, because every toggle has already saved its value. This only
        /// hides the panel and fires HideOptions.
        /// </summary>
        public void OnSave()
        {
            OptionsOverlayObject.transform.SetParent(UIHider.Instance.transform, false);
            Showing = false;
            EventManager.Global.Fire(Events.UI.HideOptions);
        }
    }
}
