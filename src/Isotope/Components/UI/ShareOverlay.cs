/*
 * Runs the end-of-run summary screen. It keeps the latest death-shot render texture, slides a
 * photo and a column of buttons in or out, and turns the Continue, Retry, ad retry, Rate, Share
 * and Replay actions into global events. Objects are hidden by reparenting them under UIHider and
 * shown by moving them back to the parents remembered in Awake. A DeathShot event must arrive
 * before ShowSummary, because LoadDeathShot reads the stored texture. BuildButtonList rebuilds the
 * shared ObjectList and ButtonList on each show, and both AnimateShowSummary and HideSummary walk
 * those lists.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Isotope.Components.Characters;
using Isotope.Components.Managers;
using Isotope.Components.Tiling;
using Isotope.Factory;
using Isotope.Helpers;
using Wait = Isotope.Helpers.Constants.Wait;
using Isotope.Helpers.Enums;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Isotope.Components.UI
{
    public class ShareOverlay : Overlay
    {
        #region Constants

        private static readonly int[] EventTypes =
        {
            Events.Player.DeathShot,
            Events.UI.ShowSummary,
            Events.Game.Load,
            Events.UI.AspectRatio,
            Events.Ads.RetryAdFinish
        };

        #endregion

        #region Properties
        /// <summary>
        /// True only on Android and iOS players. BuildButtonList checks it, so the Rate button, and
        /// with it RateUrl, is offered only on platforms where RateUrl is not null.
        /// </summary>
        private bool RateSupported
        {
            get
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.Android:
                    case RuntimePlatform.IPhonePlayer:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Store URL that Rate opens, chosen per platform; any other platform gets null.
        /// </summary>
        private string RateUrl
        {
            get
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.Android:
                        return "market://details?id=YOUR_ANDROID_PACKAGE_ID";
                    case RuntimePlatform.IPhonePlayer:
                        return "itms-apps://itunes.apple.com/app/idYOUR_IOS_APP_ID";
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// The score rounded down to a multiple of 3, which is also what Game.Retry receives. For
        /// example, 17 gives 15.
        /// </summary>
        private int RetryScore
        {
            get { return Mathf.FloorToInt(ScoreOverlay.Instance.Score / Constants.Tiles.ArtifactsPerLevel) * Constants.Tiles.ArtifactsPerLevel; }
        }

        /// <summary>
        /// Gold charged by Retry. It is zero unless the retry score is above one level's worth of
        /// artifacts; otherwise it is the retry score times RetryCostFactor, floored. If
        /// ArtifactsPerLevel were 3 and the factor 0.5, a retry score of 15 would cost 7 and a
        /// score of 3 would cost nothing. BuildButtonList hides Retry when this is zero.
        /// </summary>
        private int RetryCost
        {
            get
            {
                int retryScore = RetryScore;

                return retryScore > Constants.Tiles.ArtifactsPerLevel ? Mathf.FloorToInt(retryScore * Constants.Tiles.RetryCostFactor) : 0;
            }
        }
        #endregion

        #region Unity Members
        public GameObject ContainerObject;
        public GameObject ButtonGroupObject;
        public GameObject PhotoGroupObject;
        public GameObject ImageObject;
        public GameObject ScoreObject;
        public GameObject PhotoObject;
        public GameObject ShareObject;
        public GameObject ContinueObject;
        public GameObject RetryObject;
        public GameObject RetryAdObject;
        public GameObject ReplayObject;
        public GameObject RateObject;
        public GameObject GameOverObject;
        public GameObject TopScoreObject;
        /// <summary>
        /// When false, ShowSummary skips the screen and behaves as if Continue had been pressed.
        /// </summary>
        public bool ShouldShowSummary;
        #endregion

        #region Protected Members
        /// <summary>
        /// Objects that slide in and out. Awake seeds it with five fixed entries so the first
        /// HideSummary has something to reset, and BuildButtonList replaces them on each show.
        /// </summary>
        protected List<GameObject> ObjectList;
        /// <summary>
        /// Buttons in top-to-bottom order, used to wire TV navigation. Its entries match the button
        /// rows of ObjectList, but GameOverObject is not among them.
        /// </summary>
        protected List<Button> ButtonList;
        /// <summary>
        /// Original parent of ContainerObject, which ShowSummary restores to bring the screen into
        /// view.
        /// </summary>
        protected Transform ContainerParent;
        protected Transform TopScoreParent;
        /// <summary>
        /// Rest scale of the top-score badge. The pulse grows it to 1.1 times this value, and
        /// StopAnimateTopScore puts it back.
        /// </summary>
        protected Vector3 TopScoreScale;
        protected Button ContinueButton;
        protected Button RetryButton;
        protected Button ReplayButton;
        protected Button RateButton;
        protected Button ShareButton;
        protected Button RetryAdButton;
        protected RawImage RawImage;
        protected Text Score;
        protected Text RetryText;
        protected Sprite ImageSprite;
        protected Texture2D ImageTexture;
        protected RenderTexture RenderTexture;
        /// <summary>
        /// Set once SaveDeathShot has written the current death shot to ImagePath; a new DeathShot
        /// event clears it.
        /// </summary>
        protected bool TextureLoaded;
        protected string ImagePath;
        #endregion

        #region Private Members
        /// <summary>
        /// Capacity and maximum capacity are both 160, so the share caption must stay within 160
        /// characters; appending past the maximum throws ArgumentOutOfRangeException.
        /// </summary>
        private StringBuilder _shareBuilder = new StringBuilder(160, 160);
        private bool _hasNewTopScore;
        /// <summary>
        /// Handle of the running pulse coroutine, or null. Keeping it lets StopAnimateTopScore end
        /// the pulse before another one starts.
        /// </summary>
        private Coroutine TopScoreCoroutine;
        #endregion

        #region Unity Callbacks
        /// <summary>
        /// Parks the container, the top-score badge and the optional buttons under UIHider, and
        /// records the parents they must return to. ContainerObject is activated here, so from then
        /// on it is hidden or shown only by where it is parented.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            // Store references to objects
            ContainerParent = ContainerObject.transform.parent;
            ContainerObject.SetActive(true);
            ContainerObject.transform.SetParent(UIHider.Instance.transform, false);
            TopScoreParent = TopScoreObject.transform.parent;

            TopScoreObject.transform.SetParent(UIHider.Instance.transform, false);
            TopScoreScale = TopScoreObject.transform.localScale;

            RetryAdObject.transform.SetParent(UIHider.Instance.transform, false);
            RetryObject.transform.SetParent(UIHider.Instance.transform, false);
            RateObject.transform.SetParent(UIHider.Instance.transform, false);
            ReplayObject.transform.SetParent(UIHider.Instance.transform, false);

            RawImage = ImageObject.GetComponent<RawImage>();
            Score = ScoreObject.GetComponent<Text>();
            RetryText = RetryObject.GetComponentsInChildren<Text>(true).QFirst();

            ContinueButton = ContinueObject.GetComponent<Button>();
            RetryButton = RetryObject.GetComponent<Button>();
            ReplayButton = ReplayObject.GetComponent<Button>();
            RateButton = RateObject.GetComponent<Button>();
            ShareButton = ShareObject.GetComponent<Button>();
            RetryAdButton = RetryAdObject.GetComponent<Button>();

            // Create a list of things to animate
            ObjectList = new List<GameObject>(5);
            ButtonList = new List<Button>(5);

            // The share image is a square with the length of the shorter screen side at startup.
            // SaveDeathShot crops the middle of the render texture to this size.
            int imageSize = Mathf.Min(Screen.width, Screen.height);

            ImageTexture = new Texture2D(imageSize, imageSize, TextureFormat.RGB24, false);
            ImagePath = Application.persistentDataPath + "/share.png";

            // First items in the array are constant
            ObjectList.Add(GameOverObject);
            ObjectList.Add(ContinueObject);
            ObjectList.Add(RetryObject);
            ObjectList.Add(RetryAdObject);
            ObjectList.Add(RateObject);

            // Start off with summary hidden
            HideSummary();
        }
        #endregion

        #region BaseComponent Overrides
        public override void SubscribeEvents()
        {
            EventManager.Global.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.Player.DeathShot:
                    // A new death shot invalidates any PNG saved for the previous one, so the next
                    // Share writes a fresh file.
                    TextureLoaded = false;
                    // The as cast yields null when data is not a RenderTexture.
                    RenderTexture = data as RenderTexture;
                    break;
                case Events.UI.ShowSummary:
                    ShowSummary();
                    break;
                case Events.Game.Load:
                    HideSummary();
                    break;
                case Events.UI.AspectRatio:
                    // The payload must be a boxed float; unboxing any other type throws
                    // InvalidCastException.
                    Layout((float) data);
                    break;
                case Events.Ads.RetryAdFinish:
                    FinishAndRetry();
                    break;
            }
        }
        #endregion

        #region Instance Methods
        /// <summary>
        /// Shared end of both retry paths, the paid Retry and the finished ad. Clearing the
        /// selected object first leaves no summary button focused. The retry is fired with
        /// RetryScore, not the raw score.
        /// </summary>
        private void FinishAndRetry()
        {
            EventSystem.current.SetSelectedGameObject(null);
            
            EventManager.Global.Fire(Events.Game.Retry, RetryScore);
        }

        public void Continue()
        {
            EventSystem.current.SetSelectedGameObject(null);
            EventManager.Global.Fire(Events.UI.HideSummary);
        }

        /// <summary>
        /// Fires a negative gold change for RetryCost before retrying. FinishAndRetry then reads
        /// RetryScore again, after the gold change has been fired.
        /// </summary>
        public void Retry()
        {
            EventManager.Global.Fire(
                Events.Game.ModifyGold, 
                -1 * RetryCost);

            FinishAndRetry();
        }

        /// <summary>
        /// Saves the PNG before building the caption, so ShareImage finds the file at ImagePath.
        /// SaveDeathShot writes it only if it has not already been saved for this death shot. The
        /// caption reports TotalArtifactsCollected and the current character's name. Setting Length
        /// to 0 reuses the same builder each time.
        /// </summary>
        public void Share()
        {
            EventManager.Global.Fire(Events.UI.SharePhoto);
            SaveDeathShot();

             _shareBuilder.Length = 0;
            _shareBuilder.Append("I got ");
            _shareBuilder.Append(CollectableManager.Instance.TotalArtifactsCollected);
            _shareBuilder.Append(" points playing as ");
            _shareBuilder.Append(CharacterManager.Instance.CurrentCharacterAsset.Name);
            _shareBuilder.Append(" in #SkyHopSaga!");

            ShareFactory.ShareImage(ImagePath,
                _shareBuilder.ToString());
        }

        /// <summary>
        /// Reachable only where RateSupported holds, since RateUrl is null elsewhere. Setting Rated
        /// stops BuildButtonList from offering Rate again.
        /// </summary>
        public void Rate()
        {
            EventManager.Global.Fire(Events.UI.Rate);
            Application.OpenURL(RateUrl);
            LocalDataHelper.Rated = true;
        }

        /// <summary>
        /// Only requests the ad. The retry happens when RetryAdFinish reaches OnEvent, which calls
        /// FinishAndRetry directly and charges no gold.
        /// </summary>
        public void RetryAd()
        {
            EventManager.Global.Fire(Events.Ads.RetryAdLoad);
        }

        /// <summary>
        /// Fills in the score text and reparents the container back into view. If the top score was
        /// beaten, it shows and pulses the badge, and then it starts the slide-in coroutine.
        /// </summary>
        protected void ShowSummary()
        {
            if (ShouldShowSummary)
            {
                Score.text = ScoreOverlay.Instance.ScoreString;
                ContainerObject.transform.SetParent(ContainerParent, false);

                if (ScoreOverlay.Instance.TopScoreBeaten)
                {
                    TopScoreObject.transform.SetParent(TopScoreParent, false);
                    // Stopping any earlier pulse first keeps two coroutines from driving the badge
                    // scale at once.
                    StopAnimateTopScore();
                    TopScoreCoroutine = StartCoroutine(
                        UIHelper.AnimatePulse(
                            TopScoreObject.transform,
                            TopScoreScale,
                            1.1f * TopScoreScale,
                            0.2f));
                }

                StartCoroutine(AnimateShowSummary());
            }
            else
            {
                Continue();
            }
        }

        /// <summary>
        /// With no pulse running, this only resets the badge to its rest scale.
        /// </summary>
        protected void StopAnimateTopScore()
        {
            if (TopScoreCoroutine != null)
            {
                StopCoroutine(TopScoreCoroutine);
                TopScoreCoroutine = null;
            }
            TopScoreObject.transform.localScale = TopScoreScale;
        }

        /// <summary>
        /// Splits the panel between photo and buttons according to the aspect ratio. Mathf.Lerp
        /// clamps its t to the range 0 to 1, so each split changes only within a band of aspects
        /// and holds at its end values outside it.
        /// </summary>
        protected void Layout(float aspect)
        {
            RectTransform photoTransform = PhotoGroupObject.transform as RectTransform;
            RectTransform buttonTransform = ButtonGroupObject.transform as RectTransform;

            if (aspect > 1.0f)
            {
                // Place it on the left hand side
                photoTransform.anchorMin = new Vector2(0.0f, 0.0f);
                // Here t = (LandscapeAspect - aspect) / 0.44445. At LandscapeAspect or wider, the
                // photo ends at 0.6 and the buttons start at 0.4. This eases to an even 0.5 split
                // once aspect has fallen 0.44445 below LandscapeAspect.
                photoTransform.anchorMax = new Vector2(Mathf.Lerp(0.6f, 0.5f, (Constants.UI.LandscapeAspect - aspect) / 0.44445002f), 1.0f);
                buttonTransform.anchorMin = new Vector2(Mathf.Lerp(0.4f, 0.5f, (Constants.UI.LandscapeAspect - aspect) / 0.44445002f), 0.0f);
                buttonTransform.anchorMax = new Vector2(1.0f, 1.0f);
            }
            else
            {
                // Place it on the top
                photoTransform.anchorMin = new Vector2(0.0f, Mathf.Lerp(0.5f, 0.45f, (Constants.UI.PortraitAspect - aspect) / -0.10416001f));
                photoTransform.anchorMax = new Vector2(1.0f, 1.0f);
                buttonTransform.anchorMin = new Vector2(0.0f, 0.0f);
                // The negative divisor makes t = (aspect - PortraitAspect) / 0.10416. At
                // PortraitAspect or narrower, the photo starts at 0.5 and the buttons reach 0.65
                // of the height. These move to 0.45 and 0.5 as aspect grows by 0.10416.
                buttonTransform.anchorMax = new Vector2(1.0f, Mathf.Lerp(0.65f, 0.5f, (Constants.UI.PortraitAspect - aspect) / -0.10416001f));
            }
        }

        /// <summary>
        /// Rebuilds ObjectList and ButtonList from the current game state and moves each optional
        /// button into the button group or under UIHider. It then stacks the optional rows and sets
        /// navigation. Every object is left off screen at anchor x 1.5, ready for
        /// AnimateShowSummary to slide it in.
        /// </summary>
        protected void BuildButtonList()
        {
            ObjectList.Clear();
            ButtonList.Clear();

            // First items in the array are constant
            ObjectList.Add(GameOverObject);
            ObjectList.Add(ContinueObject);
            ButtonList.Add(ContinueButton);

            // Retry needs Adventure mode, a level above 0 and a nonzero cost. The paid button also
            // needs enough gold, while the ad button needs only that ads are ready.
            int retryCost = RetryCost;

            // Check if retry is available
            if (GameManager.Instance.GameMode == GameMode.Adventure
                && TileManager.Instance.Level > 0
                && RetryCost > 0)
            {
                if (RetryCost <= LocalDataHelper.Gold)
                {
                    // The label is the cost followed by the coin sign, for example "Retry 7©".
                    RetryText.text = string.Concat("Retry ", retryCost, "©");
                    RetryObject.transform.SetParent(ButtonGroupObject.transform, false);
                    ObjectList.Add(RetryObject);
                    ButtonList.Add(RetryButton);
                }
                else
                {
                    RetryObject.transform.SetParent(UIHider.Instance.transform, false);
                }

                if (AdsManager.Instance.AdsReady)
                {
                    // Check if retry ads are available
                    RetryAdObject.transform.SetParent(ButtonGroupObject.transform, false);
                    ObjectList.Add(RetryAdObject);
                    ButtonList.Add(RetryAdButton);
                }
                else
                {
                    RetryAdObject.transform.SetParent(UIHider.Instance.transform, false);
                }
            }
            // Check if rating is available
            if (RateSupported &&
                !LocalDataHelper.Rated &&
                LocalDataHelper.PlayCount > Constants.Share.MinRateCount &&
                (LocalDataHelper.PlayCount % Constants.Share.RateCount == 0 || ScoreOverlay.Instance.TopScoreBeaten))
            {
                // Rate appears on mobile for players who have not rated yet and have played more
                // than MinRateCount times. Even then it shows only on every RateCount-th play or
                // after a new top score.
                RateObject.transform.SetParent(ButtonGroupObject.transform, false);
                ObjectList.Add(RateObject);
                ButtonList.Add(RateButton);
            }
            else
            {
                RateObject.transform.SetParent(UIHider.Instance.transform, false);
            }


            // Rows 0 and 1, GameOver and Continue, keep their editor positions. Later rows stack
            // 80 units apart: index 2 sits at y = 100 - 2*80 = -60, then -140 and -220.
            for (int i = 0; i < ObjectList.Count; ++i)
            {
                RectTransform rect = ObjectList[i].transform as RectTransform;
                AnchorX(ObjectList[i], 1.5f);
                if (i > 1)
                {
                    rect.anchoredPosition = new Vector2(0.0f, 100.0f - i*80.0f);
                }
            }

            // With auto record on, Replay sits beside Share, which takes the left half of the
            // bottom edge and navigates right to Replay. Otherwise Replay is hidden, Share spans
            // 0.1 to 0.85, and it navigates right to Continue.
            if (RecordingManager.Instance.AutoRecord)
            {
                ReplayObject.transform.SetParent(TopScoreParent, false);

                (ShareButton.transform as RectTransform).anchorMin = Vector2.zero;
                (ShareButton.transform as RectTransform).anchorMax = new Vector2(0.5f, 0.0f);
                ShareButton.navigation = new Navigation
                {
                    mode = Navigation.Mode.Explicit,
                    selectOnRight = ReplayButton
                };
            }
            else
            {
                ReplayObject.transform.SetParent(UIHider.Instance.transform, false);

                (ShareButton.transform as RectTransform).anchorMin = new Vector2(0.1f, 0.0f);
                (ShareButton.transform as RectTransform).anchorMax = new Vector2(0.85f, 0.0f);
                ShareButton.navigation = new Navigation
                {
                    mode = Navigation.Mode.Explicit,
                    selectOnRight = ContinueButton
                };
            }

            // On TV, ButtonList forms a vertical loop, and left leads to Replay or Share. For the
            // list Continue, Retry, Rate, up from Continue goes to Rate and down from Rate goes
            // back to Continue. With Continue alone, up and down are null.
            if (UIHelper.IsTVPlatform)
            {
                for (int i = 0; i < ButtonList.Count; ++i)
                {
                    if (i == 0)
                    {
                        ButtonList[i].navigation = new Navigation
                        {
                            mode = Navigation.Mode.Explicit,
                            selectOnLeft = RecordingManager.Instance.AutoRecord ? ReplayButton : ShareButton,
                            selectOnUp = ButtonList.Count > 1 ? ButtonList[ButtonList.Count - 1] : null,
                            selectOnDown = ButtonList.Count > 1 ? ButtonList[i+1] : null
                        };
                    }
                    else
                    {
                        ButtonList[i].navigation = new Navigation
                        {
                            mode = Navigation.Mode.Explicit,
                            selectOnLeft = RecordingManager.Instance.AutoRecord ? ReplayButton : ShareButton,
                            selectOnUp = ButtonList[i-1],
                            selectOnDown = i == ButtonList.Count - 1 ? ButtonList[0] : ButtonList[i + 1]
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Parks the photo above the view, loads the death shot, waits one frame, then slides the
        /// photo down and each row in. Rows alternate between entering from the right (1.5) and the
        /// left (-1.5), all ending at 0.5, one Wait.Tenth apart. After Wait.UIAnimation it
        /// announces completion and selects Continue so keyboard or controller input has a focus.
        /// </summary>
        protected IEnumerator AnimateShowSummary()
        {
            AnchorY(PhotoObject, 1.5f);
            LoadDeathShot();

            yield return null;

            StartCoroutine(AnimateAnchorY(PhotoObject, 1.5f, 0.5f, Constants.UI.AnimationDuration));

            // BuildButtonList runs after the frame wait and resets every row off screen before the
            // loop starts animating them.
            BuildButtonList();
            float sign = 1.5f;

            for (int i = 0; i < ObjectList.Count; ++i)
            {
                StartCoroutine(AnimateAnchorX(ObjectList[i], sign, 0.5f, Constants.UI.AnimationDuration));
                sign *= -1.0f;
                yield return Wait.Tenth;
            }

            yield return Wait.UIAnimation;

            EventManager.Global.Fire(Events.UI.ShowSummaryComplete);
            ContinueButton.Select();
        }

        /// <summary>
        /// Hides the screen without animation. Everything snaps back to its hidden anchors, and the
        /// badge pulse is stopped with its scale restored. Awake and Game.Load both call it.
        /// </summary>
        protected void HideSummary()
        {
            ContainerObject.transform.SetParent(UIHider.Instance.transform, false);
            
            AnchorY(PhotoObject, 1.5f);
            for (int i = 0; i < ObjectList.Count; ++i)
            {
                AnchorX(ObjectList[i], 1.5f);
            }

            StopAnimateTopScore();
            TopScoreObject.transform.SetParent(UIHider.Instance.transform, false);
        }

        protected void LoadDeathShot()
        {
            // Needs a render texture from DeathShot first. Without one, reading its width
            // throws.
            RawImage.texture = RenderTexture;

            RectTransform rectTransform = RawImage.transform as RectTransform;
            float aspect = (float) RenderTexture.width/RenderTexture.height;
            // The anchors are stretched so the image keeps the texture's ratio when its parent is
            // square. For 1920x1080, aspect is 1.778 and squareCorner is 0.389, so x runs from
            // -0.389 to 1.389. For an aspect of 0.5, y runs from -0.5 to 1.5.
            float squareCorner = 0.5f*(aspect - 1.0f);

            if (aspect > 1.0f)
            {
                rectTransform.anchorMin = new Vector2(-squareCorner, 0.0f);
                rectTransform.anchorMax = new Vector2(1.0f + squareCorner, 1.0f);
            }
            else
            {
                rectTransform.anchorMin = new Vector2(0.0f, 0.5f - 0.5f/aspect);
                rectTransform.anchorMax = new Vector2(1.0f, 0.5f + 0.5f/aspect);
            }
        }

        /// <summary>
        /// Writes the death shot as a PNG at ImagePath at most once per DeathShot event. The crop
        /// is centred: a 1920x1080 render texture with a 1080x1080 image gives a rect starting at
        /// (420, 0).
        /// </summary>
        protected void SaveDeathShot()
        {
            if (!TextureLoaded)
            {
                TextureLoaded = true;

                // RenderTexture.active names Unity's static property, not the field of the same
                // name. ReadPixels copies from whichever render texture is active, and active is
                // reset to null afterwards.
                RenderTexture.active = RenderTexture;
                Rect textureRect = new Rect(
                    0.5f*(RenderTexture.width - ImageTexture.width),
                    0.5f*(RenderTexture.height - ImageTexture.height),
                    ImageTexture.width,
                    ImageTexture.height);

                ImageTexture.ReadPixels(textureRect, 0, 0);
                ImageTexture.Apply(false);
                RenderTexture.active = null;
                byte[] bytes = ImageTexture.EncodeToPNG();
                // WriteAllBytes replaces any earlier file at ImagePath.
                File.WriteAllBytes(ImagePath, bytes);
            }
        }

        #endregion
    }
}
