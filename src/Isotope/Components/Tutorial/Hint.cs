/*
 * Floating text label taken from a pool. Show sets the text and colour and starts a hover that
 * swings the Offset child between StartPosition and EndPosition forever, reversing every Duration
 * seconds. Deactivate stops the hover before the object returns to the pool.
 */
using Isotope.Components.Pooling;
using Isotope.Helpers;
using System.Collections;
using UnityEngine;

namespace Isotope.Components.Tutorial
{
    public class Hint : Poolable
    {
        public Vector3 StartPosition;
        public Vector3 EndPosition;
        public float Duration;
        public GameObject LabelObject;
        public GameObject Offset;

        protected TextMesh Label;
        protected Coroutine HoverCoroutine;

        protected override void Awake()
        {
            base.Awake();
            // LabelObject must carry a TextMesh; every Show and SetHint writes through it.
            Label = LabelObject.GetComponent<TextMesh>();
        }

        public void Show(string hint)
        {
            Show(hint, Color.white);
        }

        public void Show(string hint, Color color)
        {
            SetHint(hint);
            Label.color = color;
            // Stopping first leaves one hover running when Show is called again on a live hint.
            StopHover();
            HoverCoroutine = StartCoroutine(Hover());
        }

        public void SetHint(string hint)
        {
            Label.text = hint;
        }

        protected void StopHover()
        {
            if (HoverCoroutine != null)
            {
                StopCoroutine(HoverCoroutine);
            }
            HoverCoroutine = null;
        }

        protected IEnumerator Hover()
        {
            var time = 0.0f;
            var start = StartPosition;
            var end = EndPosition;
            var nextStart = EndPosition;
            while (true)
            {
                time += Time.deltaTime;
                Offset.transform.localPosition = start.EaseInOut(end, time / Duration);
                // After a full leg the ends swap and time restarts, so the motion runs back and
                // forth. Duration must be above zero for time / Duration to stay finite.
                if (time >= Duration)
                {
                    time = 0.0f;
                    nextStart = end;
                    end = start;
                    start = nextStart;
                }
                yield return null;
            }
        }

        public override void Activate()
        {
            base.Activate();
            // A reused hint gets the default rotation and unit scale back.
            transform.rotation = Quaternion.Euler(Constants.Characters.DefaultRotation);
            transform.localScale = Vector3.one;
        }

        public override void Deactivate()
        {
            StopHover();
            base.Deactivate();
        }
    }
}
