// Stand-in for Unity UI's graphics (UnityEngine.UI) and CanvasRenderer: Text, Image and RawImage hold
// their values, and a cross-fade moves the canvas renderer's alpha over time; nothing is drawn.
using System;
using System.Collections;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }
}

namespace UnityEngine
{
    /// <summary>The alpha a UI element is drawn with, on top of its colour.</summary>
    public class CanvasRenderer : Component
    {
        private float _alpha = 1f;

        public float GetAlpha()
        {
            return _alpha;
        }

        public void SetAlpha(float alpha)
        {
            _alpha = alpha;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;

        /// <summary>Whether the UI raycast of EventSystem finds this graphic.</summary>
        public bool raycastTarget = true;

        [NonSerialized] private Coroutine _fade;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        /// <summary>Unity gives every graphic a CanvasRenderer; here it is added when first asked for.</summary>
        public CanvasRenderer canvasRenderer
        {
            get
            {
                var renderer = GetComponent<CanvasRenderer>();
                return renderer != null ? renderer : gameObject.AddComponent<CanvasRenderer>();
            }
        }

        public Rect GetPixelAdjustedRect()
        {
            return rectTransform.rect;
        }

        /// <summary>
        /// Moves the canvas renderer's alpha to the target over the duration, frame by frame, as
        /// Unity's tween does; an inactive graphic takes the target at once.
        /// </summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            if (_fade != null)
            {
                StopCoroutine(_fade);
                _fade = null;
            }
            var from = canvasRenderer.GetAlpha();
            if (from == alpha)
            {
                return;
            }
            if (!gameObject.activeInHierarchy)
            {
                canvasRenderer.SetAlpha(alpha);
                return;
            }
            _fade = StartCoroutine(Fade(from, alpha, duration, ignoreTimeScale));
        }

        private IEnumerator Fade(float from, float to, float duration, bool ignoreTimeScale)
        {
            for (var elapsed = 0f; elapsed < duration; )
            {
                elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                canvasRenderer.SetAlpha(Mathf.Lerp(from, to, Mathf.Clamp01(elapsed / duration)));
                yield return null;
            }
            canvasRenderer.SetAlpha(to);
            _fade = null;
        }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public string text = string.Empty;
    }

    public class Image : MaskableGraphic
    {
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }
}
