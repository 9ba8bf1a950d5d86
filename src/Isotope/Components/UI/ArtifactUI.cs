/*
 * Shows artifact progress on the HUD: each collected artifact lights its slot, and when the count
 * reaches Constants.Tiles.ArtifactsPerLevel a completion animation plays and the panel resets. A
 * glow pulse runs except during completion, kept in GlowArtifactsCoroutine so it can be stopped
 * and restarted. The expanded flag links ExpandArtifact, HideComplete and CollapseArtifact, and a
 * collapse is announced only after an expansion. Game resets clear the count and snap the layout
 * back.
 */
using Isotope.Components.Collectables;
using Isotope.Components.Managers;
using Isotope.Helpers;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Isotope.Components.UI
{
    public class ArtifactUI : BaseComponent
    {
        public GameObject ArtifactContainer;
        public GameObject ScalerContainer;
        public GameObject ScaleObject;
        public List<GameObject> Artifacts;
        public List<GameObject> BackArtifacts;
        public GameObject GlowObject;
        public GameObject CompleteObject;
        public Vector3 ExpandArtifactScale;
        public float ExpandArtifactDuration;
        public Vector2 CompleteStartPosition;
        public Vector2 CompleteEndPosition;
        public Vector2 ArtifactStartSize;
        public Vector2 ArtifactEndSize;
        public Vector2 ArtifactLandscapeEndSize;

        private RectTransform ArtifactRect;
        private RectTransform CompleteRect;
        private List<Image> ArtifactImages;
        private List<Image> BackArtifactImages;
        private Image GlowImage;
        /// <summary>
        /// Collect events counted since the last reset; each event adds one, even for an index
        /// already lit.
        /// </summary>
        private int _collected = 0;
        /// <summary>
        /// Kept as an IEnumerator so StopCoroutine stops the same instance StartGlowArtifacts
        /// began.
        /// </summary>
        private IEnumerator GlowArtifactsCoroutine;
        /// <summary>
        /// True from the start of ExpandArtifact until CollapseArtifact.
        /// </summary>
        private bool expanded = false;

        private static int[] EventTypes = { Events.Collectable.Collect, Events.Game.Reset };

        protected override void Awake()
        {
            base.Awake();
            ArtifactRect = ArtifactContainer.transform as RectTransform;
            ArtifactImages = new List<Image>(Artifacts.Count);
            for (int i = 0; i < Artifacts.Count; i++)
            {
                ArtifactImages.Add(Artifacts[i].GetComponent<Image>());
                // Front images start hidden; Start then runs ResetArtifacts, which also shows the
                // back images.
                ArtifactImages[i].canvasRenderer.SetAlpha(0.0f);
            }
            BackArtifactImages = new List<Image>(BackArtifacts.Count);
            for (int i = 0; i < BackArtifacts.Count; i++)
            {
                BackArtifactImages.Add(BackArtifacts[i].GetComponent<Image>());
            }
            GlowImage = GlowObject.GetComponent<Image>();
            CompleteRect = CompleteObject.transform as RectTransform;
        }

        protected override void Start()
        {
            base.Start();
            ResetArtifacts();
            StartGlowArtifacts();
        }

        public override void SubscribeEvents()
        {
            EventManager.Global.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.Collectable.Collect:
                    Collect(data as Collectable);
                    break;
                case Events.Game.Reset:
                    GameReset();
                    break;
            }
        }

        private void StartGlowArtifacts()
        {
            // Stopping first keeps a single glow loop alive.
            StopGlowArtifacts();
            GlowArtifactsCoroutine = GlowArtifacts();
            StartCoroutine(GlowArtifactsCoroutine);
        }

        private void StopGlowArtifacts()
        {
            if (GlowArtifactsCoroutine != null)
            {
                StopCoroutine(GlowArtifactsCoroutine);
                GlowArtifactsCoroutine = null;
            }
        }

        private IEnumerator GlowArtifacts()
        {
            // Pulses the glow alpha between 0.15 and 1, one second per leg. Example: the first leg
            // rises from 0.15 to 1, then both ends swap, so the next leg falls from 1 to 0.15.
            var from = 0.15f;
            var to = 1.0f;
            var duration = 1.0f;
            while (true)
            {
                var time = 0.0f;
                while (time < duration)
                {
                    time += Time.deltaTime;
                    // time / duration can pass 1 on the last frame; Mathf.Lerp clamps it, so each
                    // leg ends exactly on its target.
                    GlowImage.canvasRenderer.SetAlpha(Mathf.Lerp(from, to, time / duration));
                    yield return null;
                }
                to = to == 1.0f ? 0.15f : 1.0f;
                from = from == 1.0f ? 0.15f : 1.0f;
            }
        }

        private void GameReset()
        {
            ResetArtifacts();
            CollapseArtifact();
        }

        private void Collect(Collectable collectable)
        {
            if (collectable is Artifact)
            {
                _collected++;
                // ArtifactIndex selects the slot and must be within the Artifacts list.
                ArtifactImages[(collectable as Artifact).ArtifactIndex].canvasRenderer.SetAlpha(1.0f);
                // Completion fires on the exact count; CompleteArtifact then sets the counter back
                // to zero through ResetArtifacts.
                if (_collected == Constants.Tiles.ArtifactsPerLevel)
                {
                    StartCoroutine(CompleteArtifact());
                }
            }
        }

        private IEnumerator CompleteArtifact()
        {
            // The glow is stopped for the animation and restarted at its end.
            StopGlowArtifacts();
            var duration = 0.4f;
            // Backs hidden, fronts and glow at full alpha, so the fade below starts from a fully
            // lit panel.
            for (int i = 0; i < BackArtifactImages.Count; i++)
            {
                BackArtifactImages[i].canvasRenderer.SetAlpha(0.0f);
            }
            for (int i = 0; i < ArtifactImages.Count; i++)
            {
                ArtifactImages[i].canvasRenderer.SetAlpha(1.0f);
            }
            GlowImage.canvasRenderer.SetAlpha(1.0f);
            if (expanded)
            {
                // Runs alongside this animation, sliding the Complete element back while the
                // artifact grows.
                StartCoroutine(HideComplete());
            }
            float time = 0.0f;
            float scale = 0.1f;
            // First phase, 0.4 s: scale grows from 0.1 to 0.3 while the glow and artifacts fade
            // from 1 to 0.
            while (time < duration)
            {
                time += Time.deltaTime;
                scale = Mathf.Lerp(0.1f, 0.3f, time / duration);
                ScaleObject.transform.localScale = new Vector3(scale, scale, 1.0f);

                GlowImage.canvasRenderer.SetAlpha(Mathf.Lerp(1.0f, 0.0f, time / duration));
                for (int i = 0; i < ArtifactImages.Count; i++)
                {
                    ArtifactImages[i].canvasRenderer.SetAlpha(Mathf.Lerp(1.0f, 0.0f, time / duration));
                }
                yield return null;
            }

            // Collapsing here fires CollapseArtifact to match the enable sent on expansion.
            if (expanded)
            {
                CollapseArtifact();
            }

            // Clears the count and restores the backs before the empty panel reappears.
            ResetArtifacts();

            time = 0.0f;
            scale = 0.0f;
            // Second phase, 0.4 s: the empty panel grows from 0 to 0.1.
            while (time < duration)
            {
                time += Time.deltaTime;
                scale = Mathf.Lerp(0.0f, 0.1f, time / duration);
                ScaleObject.transform.localScale = new Vector3(scale, scale, 1.0f);
                yield return null;
            }

            StartGlowArtifacts();
        }

        private void ResetArtifacts()
        {
            _collected = 0;
            ScaleObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            for (int i = 0; i < BackArtifactImages.Count; i++)
            {
                BackArtifactImages[i].canvasRenderer.SetAlpha(1.0f);
            }
            for (int i = 0; i < ArtifactImages.Count; i++)
            {
                ArtifactImages[i].canvasRenderer.SetAlpha(0.0f);
            }
        }

        private IEnumerator ExpandArtifact()
        {
            // Announces the expansion before animating; CollapseArtifact sends the matching
            // collapse.
            EventManager.Global.Fire(Events.UI.ExpandArtifact);
            expanded = true;
            var time = 0.0f;
            while (time < ExpandArtifactDuration)
            {
                time += Time.deltaTime;
                // Portrait screens widen the container by moving anchorMax.x from 0 to 1 and pivot
                // the Complete element on its top centre; landscape uses ArtifactLandscapeEndSize
                // and pivots on its top left.
                if (Screen.width < Screen.height)
                {
                    ArtifactRect.sizeDelta = Vector2.Lerp(ArtifactStartSize, ArtifactEndSize, time / ExpandArtifactDuration);
                    ArtifactRect.anchorMax = new Vector2(Mathf.Lerp(0, 1, time / ExpandArtifactDuration), 1);
                    CompleteRect.pivot = new Vector2(0.5f, 1.0f);
                }
                else
                {
                    ArtifactRect.sizeDelta = Vector2.Lerp(ArtifactStartSize, ArtifactLandscapeEndSize, time / ExpandArtifactDuration);
                    CompleteRect.pivot = new Vector2(0f, 1.0f);
                }
                // Lerp clamps t, so the last frame lands exactly on the end values even when time
                // passes the duration.
                ScalerContainer.transform.localScale = Vector3.Lerp(Vector3.one, ExpandArtifactScale, time / ExpandArtifactDuration);
                CompleteRect.anchoredPosition = Vector2.Lerp(CompleteStartPosition, CompleteEndPosition, time / ExpandArtifactDuration);
                yield return null;
            }
        }

        private void CollapseArtifact()
        {
            // Snaps every layout value back to the collapsed state at once, with no animation.
            ArtifactRect.sizeDelta = ArtifactStartSize;
            CompleteRect.anchoredPosition = CompleteStartPosition;
            ArtifactRect.anchorMax = new Vector2(0f, 1f);
            ScalerContainer.transform.localScale = Vector3.one;
            if (expanded) EventManager.Global.Fire(Events.UI.CollapseArtifact);
            expanded = false;
        }

        private IEnumerator HideComplete()
        {
            // Drops the Game.Pause subscription, then slides the Complete element from its end
            // position back to its start.
            EventManager.Global.Unsubscribe(this, Events.Game.Pause);
            var time = 0.0f;
            while (time < ExpandArtifactDuration)
            {
                time += Time.deltaTime;
                CompleteRect.anchoredPosition = Vector2.Lerp(CompleteEndPosition, CompleteStartPosition, time / ExpandArtifactDuration);
                yield return null;
            }
        }
    }
}
