/*
 * Gives a Button visual feedback by recolouring and scaling its first child Text. The pointer
 * handlers switch between the normal and pressed looks only while the button is interactable. The
 * Toggled and Interactable setters apply the right look at once, and Toggled just picks which
 * colour pair the normal and pressed looks use.
 */
using Isotope.Helpers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Isotope.Components.UI
{
    public class TextButton : BaseComponent,
        IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
    {
        #region Properties
        public Button Button { get; protected set; }

        public Text Text { get; protected set; }

        /// <summary>
        /// On a disabled button the flag is only stored; its colour appears once Interactable is
        /// set back to true, which calls NormalState.
        /// </summary>
        public bool Toggled
        {
            get { return _toggled; }
            set
            {
                _toggled = value;
                // A disabled button keeps its disabled look.
                if (Button.interactable)
                {
                    NormalState();
                }
            }
        }

        public bool Interactable
        {
            get { return Button.interactable; }
            // DisabledState is called only from this setter. Disabling the Button component
            // directly leaves the text looking as it did.
            set
            {
                Button.interactable = value;
                if (Button.interactable)
                {
                    NormalState();
                }
                else
                {
                    DisabledState();
                }
            }
        }
        #endregion

        #region Unity Members
        public Color TextNormalColor;
        public Color TextDisabledColor;
        public Color TextPressedColor;
        public Color TextToggledColor;
        public Color TextToggledPressedColor;
        /// <summary>
        /// Multiplier on the rest scale while pressed; a value of 0.9 shrinks the text to 90
        /// percent.
        /// </summary>
        public float TextPressedScale;
        #endregion

        #region Protected Members
        protected Vector3 TextScale;
        #endregion

        #region Private Members
        private bool _toggled;
        #endregion

        #region Unity Callbacks
        protected override void Awake()
        {
            base.Awake();

            Button = GetComponent<Button>();
            Text = GetComponentsInChildren<Text>(true).QFirst();
            // The rest scale is captured once, and every state either restores it or multiplies
            // from it, so pressed scaling never compounds.
            TextScale = Text.transform.localScale;
        }
        #endregion

        #region IEventSystems Handlers
        /// <summary>
        /// Dragging the pointer off a held button returns it to the normal look.
        /// </summary>
        public void OnPointerExit(PointerEventData eventData)
        {
            if (Button.interactable)
            {
                NormalState();
            }
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (Button.interactable)
            {
                PressedState();
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (Button.interactable)
            {
                NormalState();
            }
        }
        #endregion

        #region Instance Methods
        protected void NormalState()
        {
            Text.color = Toggled ? TextToggledColor : TextNormalColor;
            Text.transform.localScale = TextScale;
        }

        protected void DisabledState()
        {
            Text.color = TextDisabledColor;
            Text.transform.localScale = TextScale;
        }

        protected void PressedState()
        {
            Text.color = Toggled ? TextToggledPressedColor : TextPressedColor;
            Text.transform.localScale = TextPressedScale*TextScale;
        }
        #endregion
    }
}
