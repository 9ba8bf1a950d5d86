/*
 * Owns the playable character roster: it loads the saved choice at startup, builds and tears down
 * the pooled character-select carousel, switches characters, passes purchases to a
 * PurchaseManager, and runs the paid random-character gift. OnEvent receives the global events
 * that drive it, and it reports results as global events such as SwitchCharacter, FadeIn/FadeOut
 * and the Gift.* sequence. CharacterSelectors is shared state: BuildCharacterSelection fills it
 * and FinishCharacterSelect deactivates and empties it, so one selection screen must be finished
 * before another is built. Ownership is stored in CachedPlayerPrefs under each asset's Key, where
 * 1 means owned.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using Isotope.Components.Managers;
using Isotope.Components.Pooling;
using Isotope.Data.Assets;
using Isotope.Helpers;
using Isotope.Helpers.Enums;

namespace Isotope.Components.Characters
{
    public class CharacterManager : BaseComponent
    {
        /// <summary>
        /// Serialized roster whose order sets each selector's slot on the carousel and the index
        /// sent with ShowCharacterIndex. Awake reads its Count, so it must be assigned before Awake
        /// runs.
        /// </summary>
        public List<CharacterAsset> CharacterAssets;
        public List<ConsumableAsset> ConsumableAssets;
        
        /// <summary>
        /// Assigned in every Awake, so the most recently awakened manager is the one returned.
        /// </summary>
        public static CharacterManager Instance { get; private set; }
        public CharacterAsset CurrentCharacterAsset { get; protected set; }
        public PurchaseManager PurchaseManager { get; private set; }

        protected List<CharacterSelector> CharacterSelectors;

        private static int[] EventTypes = new int[]
        {
            Events.Gift.Start,
            Events.UI.StartCharacterSelect,
            Events.UI.SelectCharacter,
            Events.UI.BuyCharacter,
            Events.Init.Characters,
            Events.Keys.Menu,
            Events.Keys.Pause
        };

        /// <summary>
        /// Cached waits reused on every gift run: WaitShuffle is the shuffle pause and WaitReveal
        /// is the reveal pause in GiftCharacter.
        /// </summary>
        private WaitForSeconds WaitShuffle = new WaitForSeconds(4.1f);
        private WaitForSeconds WaitReveal = new WaitForSeconds(3f);

        public override void SubscribeEvents()
        {
            EventManager.Global.Subscribe(this, EventTypes);
        }

        /// <summary>
        /// Payloads are cast with as, so data of the wrong type reaches a handler as null.
        /// </summary>
        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.UI.StartCharacterSelect:
                    StartCoroutine(BuildCharacterSelection());
                    break;
                case Events.UI.SelectCharacter:
                    // Selecting and gifting run as coroutines because they wait across fades,
                    // while buying is handled immediately.
                    StartCoroutine(SelectCharacter(data as CharacterAsset));
                    break;
                case Events.UI.BuyCharacter:
                    BuyCharacter(data as CharacterAsset);
                    break;
                case Events.Init.Characters:
                    LoadCharacterAsset();
                    break;
                case Events.Gift.Start:
                    StartCoroutine(GiftCharacter());
                    break;
            }
        }

        public void RestorePurchases()
        {
            PurchaseManager.RestorePurchases();
        }

        /// <summary>
        /// Leaves CurrentCharacterAsset unchanged. CloseCharacterSelect goes out first, then the
        /// same teardown that a successful selection uses.
        /// </summary>
        public void Close()
        {
            EventManager.Global.Fire(Events.UI.CloseCharacterSelect);
            StartCoroutine(FinishCharacterSelect());
        }

        public bool CharacterPurchased(CharacterAsset characterAsset)
        {
            // A key counts as owned only when its stored value is exactly 1. A key that was never
            // written reads as the default 0, so it counts as not owned.
            return CachedPlayerPrefs.GetInt(characterAsset.Key, 0) == 1;
        }

        public void PurchaseConsumable(ConsumableAsset consumable)
        {
            PurchaseManager.PurchaseConsumable(consumable);
        }

        protected override void Awake()
        {
            base.Awake();
             
            Instance = this;
            
            // This sets capacity only. The list starts empty and BuildCharacterSelection fills it.
            CharacterSelectors = new List<CharacterSelector>(CharacterAssets.Count);

            // PurchaseManager is created here, so RestorePurchases, PurchaseConsumable and
            // BuyCharacter all depend on Awake having run first.
            PurchaseManager = new PurchaseManager();
            PurchaseManager.InitializePurchases();
        }

        protected void LoadCharacterAsset()
        {   
            // Ensure default character
            CachedPlayerPrefs.SetInt("redshadow", 1);

            // With an empty saved key the lookup is skipped and any earlier CurrentCharacterAsset
            // is kept. If the result is still null, the check below falls back to the default key.
            string characterKey = LocalDataHelper.Character;
            
            if (characterKey != string.Empty)
            {
                CurrentCharacterAsset = CharacterAssets.QFind(a => a.Key == characterKey);
            }
            
            if (CurrentCharacterAsset == null)
            {
                CurrentCharacterAsset = CharacterAssets.QFind(a => a.Key == "redshadow");
            }

            // SwitchCharacter fires before CharactersFinish, so listeners already have the character when the
            // load is announced.
            EventManager.Global.Fire(Events.Player.SwitchCharacter, CurrentCharacterAsset);
            EventManager.Global.Fire(Events.Init.CharactersFinish);
        }

        /// <summary>
        /// Builds one pooled selector per asset behind a UI.FadeIn, and releases it with
        /// UI.FadeOut at the end.
        /// </summary>
        protected IEnumerator BuildCharacterSelection()
        {
            EventManager.Global.Fire(Events.UI.FadeIn);
            
            yield return Constants.Wait.Fade;

            // This stays 0 unless an asset matches CurrentCharacterAsset by reference.
            int selectedIndex = 0;

            for (var i = 0; i < CharacterAssets.Count; i++)
            {
                var asset = CharacterAssets[i];

                if (asset == CurrentCharacterAsset)
                {
                    selectedIndex = i;
                }

                var selector = ComponentManager.Instance.GetPooledComponent<CharacterSelector>(PoolableType.CharacterSelector);
                // The asset goes through the selector's own local event manager, and
                // CharacterSelector stores it. It must arrive before the global HighlightCharacter
                // at the end, because that handler compares keys.
                selector.LocalEventManager.Fire(Events.Player.SetCharacterAsset, asset);
                selector.transform.SetParent(transform);
                // Selectors sit one unit apart along local x, so the fourth asset, at i = 3, is
                // placed at (3, 0, 0).
                selector.transform.localPosition = i * Vector3.right;
                selector.transform.localRotation = Quaternion.identity;

                CharacterSelectors.Add(selector);

                // One frame is yielded after creating each selector and another after
                // unhighlighting it, so building N selectors takes 2N frames.
                yield return null;

                selector.LocalEventManager.Fire(Events.Player.Unhighlight);

                yield return null;
            }

            GC.Collect();

            EventManager.Global.Fire(Events.UI.ShowCharacterSelect);
            EventManager.Global.Fire(Events.UI.FadeOut);
            // Index and highlight fire after ShowCharacterSelect, so every selector already exists to
            // receive HighlightCharacter. If the current asset is not in the list, the index stays 0.
            EventManager.Global.Fire(Events.UI.ShowCharacterIndex, selectedIndex);
            EventManager.Global.Fire(Events.UI.HighlightCharacter, CurrentCharacterAsset);
        }

        protected IEnumerator SelectCharacter(CharacterAsset characterAsset)
        {
            // Picking an asset that is not owned does nothing: no teardown starts and the screen
            // stays open.
            if (!CharacterPurchased(characterAsset))
            {
                yield break;
            }

            // The choice is saved to LocalDataHelper before the teardown starts.
            CurrentCharacterAsset = characterAsset;
            LocalDataHelper.Character = CurrentCharacterAsset.Key;

            // The teardown runs alongside this coroutine. This coroutine then waits the same
            // Constants.Wait.Fade that FinishCharacterSelect waits after its FadeIn, so
            // SwitchCharacter fires at about the time the selectors start being deactivated.
            StartCoroutine(FinishCharacterSelect());

            yield return Constants.Wait.Fade;

            EventManager.Global.Fire(Events.Player.SwitchCharacter, CurrentCharacterAsset);
        }

        protected IEnumerator FinishCharacterSelect()
        {
            EventManager.Global.Fire(Events.UI.FadeIn);

            yield return Constants.Wait.Fade;
            
            // One selector is deactivated per frame. The list is cleared only after the loop, so
            // it never changes while it is being enumerated.
            foreach (var selector in CharacterSelectors)
            {
                selector.Deactivate();

                yield return null;
            }

            CharacterSelectors.Clear();

            EventManager.Global.Fire(Events.UI.HideCharacterSelect);

            yield return Constants.Wait.One;

            GC.Collect();

            EventManager.Global.Fire(Events.UI.FadeOut);

            yield return Constants.Wait.Fade;

            // FinishCharacterSelect fires last, after the screen has closed and input has been released.
            EventManager.Global.Fire(Events.UI.FinishCharacterSelect);
        }

        protected void BuyCharacter(CharacterAsset characterAsset)
        {
            // This only forwards the request. Ownership is read back later through
            // CharacterPurchased.
            PurchaseManager.PurchaseCharacter(characterAsset);
        }
        
        protected IEnumerator GiftCharacter()
        {
            // The gift costs 100 gold. The balance is checked here and the deduction is requested
            // through ModifyGold with -100, so a player with 99 gold takes the else branch.
            if (LocalDataHelper.Gold >= 100)
            {
                EventManager.Global.Fire(Events.Game.ModifyGold, -100);

                EventManager.Global.Fire(Events.Gift.Shuffle);
                yield return WaitShuffle;

                // Set wait cursor
                EventManager.Global.Fire(Events.UI.FadeIn);
                yield return Constants.Wait.Fade;

                // Select a random character
                int randomIndex = RandomExtensions.Between(1, CharacterAssets.Count);
                // The picked asset is marked owned and made the saved current character, and Flush
                // is called right after both writes, before anything is shown.
                CharacterAsset character = CharacterAssets[randomIndex];
                LocalDataHelper.OwnCharacter(character.Key);
                LocalDataHelper.Character = character.Key;
                CachedPlayerPrefs.Flush();

                // Set up character selector
                var characterSelector = ComponentManager.Instance.GetPooledComponent<CharacterSelector>(PoolableType.CharacterSelector);
                // This selector is not added to CharacterSelectors, so FinishCharacterSelect never
                // touches it. Instead it is deactivated further down in this coroutine.
                characterSelector.LocalEventManager.Fire(Events.Player.SetCharacterAsset, character);
                characterSelector.transform.SetParent(transform);
                characterSelector.transform.localPosition = Vector3.zero;
                characterSelector.transform.localRotation = Quaternion.identity;

                // Highlight selection in gift window
                EventManager.Global.Fire(Events.UI.ShowCharacterIndex, 0);
                // Only one selector exists here, so index 0 and this highlight both target it.
                EventManager.Global.Fire(Events.UI.HighlightCharacter, character);

                // Explains character
                EventManager.Global.Fire(Events.Gift.Reveal, character);
                // The gifted character becomes current straight away, and SwitchCharacter fires
                // while the screen is still faded in. FadeOut comes only after Constants.Wait.One.
                CurrentCharacterAsset = character;
                EventManager.Global.Fire(Events.Player.SwitchCharacter, character);

                yield return Constants.Wait.One;

                EventManager.Global.Fire(Events.Gift.RevealStart);
                EventManager.Global.Fire(Events.UI.FadeOut);

                // The revealed character stays on screen for WaitReveal, which is 3 seconds.
                yield return WaitReveal;
    
                // Return wait cursor
                EventManager.Global.Fire(Events.UI.FadeIn);
                yield return Constants.Wait.Fade;
                
                // Hide character
                EventManager.Global.Fire(Events.Gift.RevealFinish);
                characterSelector.Deactivate();

                yield return Constants.Wait.One;

                // Restore cursor
                EventManager.Global.Fire(Events.UI.FadeOut);
                yield return Constants.Wait.Fade;

                // Gift option
                EventManager.Global.Fire(Events.Gift.Finish);
            }
            else
            {
                // Delay
                yield return Constants.Wait.Half;

                // Flash Buy Gift!
                EventManager.Global.Fire(Events.Gift.Finish);
                // Finish fires before NoMoney. PlayerController unlocks input and hops right on
                // Finish, and shows a crying expression on NoMoney.
                EventManager.Global.Fire(Events.Gift.NoMoney);
            }
        }
    }
}
