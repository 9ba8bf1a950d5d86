// Stand-in for Unity UI's controls (UnityEngine.UI): a click or a toggle runs the listeners the
// host wired; Select makes the control the EventSystem's selection; Navigation is kept as data.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Which controls the selection moves to from a control.</summary>
    public struct Navigation
    {
        public enum Mode
        {
            None = 0,
            Horizontal = 1,
            Vertical = 2,
            Automatic = 3,
            Explicit = 4
        }

        public Mode mode;
        public Selectable selectOnUp;
        public Selectable selectOnDown;
        public Selectable selectOnLeft;
        public Selectable selectOnRight;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;

        public Navigation navigation = new Navigation { mode = Navigation.Mode.Automatic };

        /// <summary>Makes this control the current EventSystem's selection, as in Unity.</summary>
        public virtual void Select()
        {
            if (EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(gameObject);
            }
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();

        private bool _isOn = true;

        /// <summary>Setting a new value sends onValueChanged, as in Unity.</summary>
        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (_isOn != value)
                {
                    _isOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }
}
