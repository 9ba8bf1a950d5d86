// Stand-in for Unity UI's event system (UnityEngine.EventSystems): the selected object with its
// select and deselect handlers, and the raycast of UI under a screen point. Nothing turns input
// into pointer or navigation events here; the host clicks controls itself.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler : IEventSystemHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        /// <summary>The pointer's screen position in pixels from the bottom left.</summary>
        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> Systems = new List<EventSystem>();

        [NonSerialized] private GameObject _selected;

        public bool sendNavigationEvents = true;

        /// <summary>The first event system that is enabled, as in Unity.</summary>
        public static EventSystem current
        {
            get
            {
                Systems.RemoveAll(system => !system);
                return Systems.Count > 0 ? Systems[0] : null;
            }
        }

        public GameObject currentSelectedGameObject
        {
            get { return _selected; }
        }

        private void OnEnable()
        {
            Systems.Add(this);
        }

        private void OnDisable()
        {
            Systems.Remove(this);
        }

        /// <summary>Sends OnDeselect to the old selection's handlers, then OnSelect to the new one's.</summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == _selected)
            {
                return;
            }
            var eventData = new BaseEventData(this);
            Send<IDeselectHandler>(_selected, handler => handler.OnDeselect(eventData));
            _selected = selected;
            Send<ISelectHandler>(_selected, handler => handler.OnSelect(eventData));
        }

        /// <summary>
        /// Fills the list with the UI objects under the pointer's position, the topmost first: every
        /// active and enabled Graphic with raycastTarget whose RectTransform's screen rectangle
        /// (RectTransform.ScreenRect) holds the point. Later in the hierarchy is drawn on top, so
        /// the order is the hierarchy's depth-first order reversed.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (var gameObject in EngineLoop.GameObjects())
            {
                if (gameObject.transform.parent == null)
                {
                    Collect(gameObject, eventData.position, raycastResults);
                }
            }
            raycastResults.Reverse();
        }

        private static void Collect(GameObject gameObject, Vector2 point, List<RaycastResult> results)
        {
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            var rectTransform = gameObject.transform as RectTransform;
            if (rectTransform != null)
            {
                foreach (var graphic in gameObject.GetComponents<UI.Graphic>())
                {
                    if (graphic.raycastTarget && graphic.enabled && rectTransform.ScreenRect().Contains(point))
                    {
                        results.Add(new RaycastResult { gameObject = gameObject });
                        break;
                    }
                }
            }
            foreach (var child in gameObject.transform._children)
            {
                Collect(child.gameObject, point, results);
            }
        }

        /// <summary>As Unity's ExecuteEvents: to each handler on an active object, behaviours only when enabled.</summary>
        private static void Send<T>(GameObject target, Action<T> call)
        {
            if (target == null || !target.activeInHierarchy)
            {
                return;
            }
            foreach (var handler in target.GetComponents<T>())
            {
                var behaviour = handler as Behaviour;
                if (behaviour == null || behaviour.isActiveAndEnabled)
                {
                    EngineLoop.Call(() => call(handler));
                }
            }
        }
    }
}
