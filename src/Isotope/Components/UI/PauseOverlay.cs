/*
 * Shows the pause screen and a 3-2-1 countdown before play resumes. Pause and Resume events carry
 * a bool saying whether the player paused by hand. A manual pause shows the resume button and
 * hides the count text. Resume only acts when its flag matches _manualPause. Countdown measures
 * real time, then hides the overlay and fires Game.Play. The pause button is shown on Game.Start
 * or Game.Continue and parked under UIHider on Game.Clean.
 */
using System.Collections;
using Isotope.Components.Managers;
using Isotope.Helpers;
using Isotope.Helpers.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace Isotope.Components.UI
{
    public class PauseOverlay : BaseComponent
    {
        private static readonly int[] EventTypes = 
        { 
            Events.Game.Start,
            Events.Game.Pause,
            Events.Game.Resume,
            Events.Game.Clean,
            Events.Game.Continue
        };

        public GameObject CountTextObject;
        public GameObject PauseOverlayObject;
        public GameObject PauseButtonObject;
        public GameObject ResumeButtonObject;

        private string[] _countdown = { "3", "2", "1" };

        protected Text CountText;
        private Transform ContainerParent;
        private Transform PauseButtonParent;
        private int _resumeCount;
        private float _resumeTime;
        private bool _manualPause;

        protected override void Awake()
        {
            CountText = CountTextObject.GetComponent<Text>();

            PauseOverlayObject.SetActive(true);
            // Both original parents are saved before the objects are parked, so they can be
            // restored later.
            ContainerParent = PauseOverlayObject.transform.parent;
            PauseButtonParent = PauseButtonObject.transform.parent;

            PauseOverlayObject.transform.SetParent(UIHider.Instance.transform, false);
            PauseButtonObject.transform.SetParent(UIHider.Instance.transform, false);

            base.Awake();
        }

        public override void SubscribeEvents()
        {    
            EventManager.Global.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch(eventName)
            {
                case Events.Game.Pause:
                    // Pause and Resume events must carry a boxed bool, or these casts throw.
                    Pause((bool)data);
                    break;
                case Events.Game.Resume:
                    Resume((bool)data);
                    break;
                case Events.Game.Start:
                case Events.Game.Continue:
                    // Passing false keeps the button's local layout values when it returns to its
                    // parent.
                    PauseButtonObject.transform.SetParent(PauseButtonParent, false);
                    break;
                case Events.Game.Clean:
                    PauseButtonObject.transform.SetParent(UIHider.Instance.transform, false);
                    break;
            }
        }

        private void Pause(bool manual)
        {
            if(manual)
            {
                _manualPause = true;
                // A manual pause swaps the count text for the resume button. A non-manual pause
                // leaves both where they are.
                ResumeButtonObject.transform.SetParent(PauseOverlayObject.transform, false); 
                CountTextObject.transform.SetParent(UIHider.Instance.transform, false); 
            }
            // The overlay is shown for both kinds of pause.
            PauseOverlayObject.transform.SetParent(ContainerParent, false);
        }

        private void Resume(bool manual = false)
        {
            // Example: after a manual pause, _manualPause is true, so Resume(false) is ignored and
            // only Resume(true) from the player starts the countdown. After a non-manual pause,
            // only Resume(false) matches.
            if(_manualPause == manual)
            {
                _manualPause = false;
                ResumeButtonObject.transform.SetParent(UIHider.Instance.transform, false);
                CountTextObject.transform.SetParent(PauseOverlayObject.transform, false); 
                // Reset so every countdown starts at the first entry, with its clock measured from
                // now.
                _resumeCount = 0;
                _resumeTime = Time.realtimeSinceStartup;
                StartCoroutine(Countdown());
            }
        }

        private IEnumerator Countdown()
        {
            // realtimeSinceStartup keeps counting while Time.timeScale is 0, so the countdown
            // advances even when game time is stopped.
            while(_resumeCount < _countdown.Length)
            {
                CountText.text = _countdown[_resumeCount];
                EventManager.Global.Fire(Events.UI.TickTock);
                // Each digit is held about one real second, so three digits take about 3 s before
                // Game.Play.
                while(Time.realtimeSinceStartup - _resumeTime < 1)
                {
                    yield return null;
                }
                // Re-measured from the moment the wait ends, so each digit gets its own full
                // second.
                _resumeTime = Time.realtimeSinceStartup;
                _resumeCount++;
            }
                
            PauseOverlayObject.transform.SetParent(UIHider.Instance.transform, false);
            // The overlay is hidden before Play is fired.
            EventManager.Global.Fire(Events.Game.Play);
        }
    }
}
