/*
 * Shows a short animated banner when a new top score is set, when a boss is defeated and when a
 * boss spawns. The container is hidden by parenting it under UIHider's transform and shown by
 * moving it back under the parent recorded in Awake. ShowMessage stops any running message and
 * starts DoShowMessage. DoShowMessage fades the text in while shrinking the container from Scale
 * to one, holds for Duration, and then reverses both steps. It then parks the container under
 * UIHider again.
 */
using System.Collections;
using Isotope.Components.Characters;
using Isotope.Components.Managers;
using Isotope.Helpers;
using Colors = Isotope.Helpers.Constants.Colors;
using Isotope.Helpers.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace Isotope.Components.UI
{
    public class MessageUI : BaseComponent
    {
        private static readonly int[] EventTypes =
        {
            Events.Game.NewTopScore,
            Events.Player.DefeatedBoss,
            Events.Game.SpawnBoss
        };

        public GameObject TextObject;
        public GameObject ContainerObject;
        public Vector3 Scale;
        public float FadeDuration;
        public float Duration;

        protected Text MessageText;
        protected Coroutine MessageCoroutine;
        protected Transform ContainerParent;

        protected override void Awake()
        {
            base.Awake();

            // The container is activated once and then hidden by reparenting, so later showing and
            // hiding never touch its active flag.
            ContainerObject.SetActive(true);
            // Remembered so DoShowMessage can move the container back to where it was laid out.
            ContainerParent = ContainerObject.transform.parent;
            ContainerObject.transform.SetParent(UIHider.Instance.transform, false);

            MessageText = TextObject.GetComponent<Text>();
        }

        public override void SubscribeEvents()
        {    
            EventManager.Global.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch(eventName)
            {
                case Events.Game.NewTopScore:
                    ShowMessage("New\nTop Score!", Color.white);
                    break;
                case Events.Player.DefeatedBoss:
                    // The boss name comes from the Boss passed as event data, and the newline
                    // splits the banner into two lines.
                    ShowMessage((data as Boss).BossAsset.Character.Name + "\nDefeated!", Color.white);
                    break;
                case Events.Game.SpawnBoss:
                    ShowMessage("Beware!!", Colors.Red);
                    break;
            }
        }

        protected void StopMessage()
        {
            // Only the latest coroutine is tracked. Stopping it mid-fade leaves the container
            // visible, but the next DoShowMessage resets its colour, scale and parent anyway.
            if(MessageCoroutine != null)
            {
                StopCoroutine(MessageCoroutine);
            }
        }

        protected void ShowMessage(string message, Color color)
        {
            StopMessage();
            MessageCoroutine = StartCoroutine(DoShowMessage(message, color));
        }

        protected IEnumerator DoShowMessage(string message, Color color)
        {
            EventManager.Global.Fire(Events.UI.ShowMessage);

            // Same RGB with zero alpha, so the lerps below change only opacity.
            var fadedColor = new Color(color.r, color.g, color.b, 0);

            MessageText.color = color;
            ContainerObject.transform.localScale = Scale;
            MessageText.text = message;

            ContainerObject.transform.SetParent(ContainerParent, false);

            var time = 0f;

            // Example: FadeDuration 0.5 with 0.1 s frames gives t = 0.2, 0.4 … 1.0. Lerp clamps t,
            // so an overshoot such as 1.04 still ends at full colour. With FadeDuration 0 both
            // loops are skipped and the container shows at Scale rather than one.
            while(time < FadeDuration)
            {
                time += Time.deltaTime;
                MessageText.color = Color.Lerp(fadedColor, color, time / FadeDuration);
                ContainerObject.transform.localScale = Vector3.Lerp(Scale, Vector3.one, time / FadeDuration);
                yield return null;
            }

            // The fades and this wait both run on scaled game time, so they stall while
            // Time.timeScale is 0.
            yield return new WaitForSeconds(Duration);

            time = 0f;

            while(time < FadeDuration)
            {
                time += Time.deltaTime;
                MessageText.color = Color.Lerp(color, fadedColor, time / FadeDuration);
                ContainerObject.transform.localScale = Vector3.Lerp(Vector3.one, Scale, time / FadeDuration);
                yield return null;
            }

            // Hides the banner again by parking it under UIHider.
            ContainerObject.transform.SetParent(UIHider.Instance.transform, false);
        }
    }
}
