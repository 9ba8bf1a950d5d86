/*
 * Listens on this object's LocalEventManager, not the global one. UpdateAnimations looks up
 * BaseOut and eight named emoticons on the skeleton and builds, for each emoticon, a
 * WaitForSeconds matching its clip length. ShowEmoticon then holds each step for exactly that
 * long. A Show request must name one of those eight clips.
 */
namespace Isotope.Components.Emoticons
{
    using System.Collections;
    using System.Collections.Generic;
    using Animator;
    using Helpers;
    using Helpers.Enums;
    using Spine;
    using UnityEngine;
    using Animation = Spine.Animation;

    /// <summary>
    /// Plays one emoticon animation at a time on this Spine skeleton, then the shared BaseOut
    /// animation, then fires Emoticons.Finish.
    /// </summary>
    public class EmoticonAnimator : BaseAnimator
    {
        #region private variables

        protected Animation OutAnimation;
        protected Animation DefaultAnimation;
        /// <summary>
        /// Keyed by the names loaded in UpdateAnimations; looking up any other name throws at the
        /// indexer in ShowEmoticon.
        /// </summary>
        protected Dictionary<string, Animation> Emoticons = new Dictionary<string, Animation>(10);
        protected WaitForSeconds WaitForOut;
        /// <summary>
        /// One WaitForSeconds per emoticon, built once and reused on every show.
        /// </summary>
        protected Dictionary<string, WaitForSeconds> WaitForEmoticon = new Dictionary<string, WaitForSeconds>(10);
        protected IEnumerator ShowCoroutine;
        #endregion
        #region private static variables

        private static int[] EventTypes = {Events.Emoticons.Show};

        #endregion
        #region public methods

        public override void SubscribeEvents()
        {
            LocalEventManager.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.Emoticons.Show:
                    // The payload is the emoticon's clip name.
                    StartShowEmoticon(data as string);
                    break;
            }
        }

        #endregion
        #region protected methods

        protected void StopShowEmoticon()
        {
            if (ShowCoroutine != null)
            {
                // Stops the coroutine through the stored enumerator, the same object that was
                // passed to StartCoroutine.
                StopCoroutine(ShowCoroutine);
                ShowCoroutine = null;
            }
        }

        /// <summary>
        /// Stopping first means a new request cuts off the running one, so Emoticons.Finish fires
        /// only for an emoticon that plays to the end.
        /// </summary>
        protected void StartShowEmoticon(string emoticon)
        {
            StopShowEmoticon();
            ShowCoroutine = ShowEmoticon(emoticon);
            StartCoroutine(ShowCoroutine);
        }

        protected IEnumerator ShowEmoticon(string name)
        {
            Animation emoticon = Emoticons[name];
            SetAnimation(emoticon, false, 1f);
            yield return WaitForEmoticon[name];
            SetAnimation(OutAnimation, false, 1f);
            yield return WaitForOut;
            LocalEventManager.Fire(Events.Emoticons.Finish);
        }

        /// <summary>
        /// Both dictionaries are cleared before reloading, so entries from an earlier skeleton
        /// don't linger.
        /// </summary>
        protected override void UpdateAnimations()
        {
            OutAnimation = GetAnimation("BaseOut");
            DefaultAnimation = GetAnimation("Default");
            WaitForOut = new WaitForSeconds(OutAnimation.duration);
            Emoticons.Clear();
            WaitForEmoticon.Clear();
            LoadEmoticon("Confused");
            LoadEmoticon("Cry");
            LoadEmoticon("Evil");
            LoadEmoticon("Pain");
            LoadEmoticon("Money");
            LoadEmoticon("Sweat");
            LoadEmoticon("Flex");
            LoadEmoticon("Peace");
        }

        protected void LoadEmoticon(string emoticon)
        {
            Emoticons[emoticon] = GetAnimation(emoticon);
            // The wait is built from the clip just stored, so a clip and its wait always have the
            // same length.
            WaitForEmoticon[emoticon] = new WaitForSeconds(Emoticons[emoticon].duration);
        }

        #endregion
    }
}
