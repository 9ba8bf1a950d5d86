/*
 * Covers and uncovers the screen by cross-fading a full-screen image's alpha and reparenting it
 * between its original parent and UIHider. The coroutine named FadeIn uncovers, taking alpha from
 * 1 to 0, and UI.FadeOut and SpawnPlayer start it. FadeOut covers, taking alpha from 0 to 1, and
 * UI.FadeIn starts it. _firstLoad makes the first uncover complete the progress bar first.
 * _showingLogo lets a logo that slid in during a cover slide out on the next uncover.
 */
using Isotope.Components.Managers;
using Isotope.Helpers;
using Wait = Isotope.Helpers.Constants.Wait;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace Isotope.Components.UI
{
	/// <summary>
	/// Full-screen cover with a sliding logo and a load progress bar. UI.FadeIn covers the screen
	/// and UI.FadeOut, or the hero's spawn once a board has loaded, uncovers it.
	/// </summary>
	public class Fader : BaseComponent
	{
		public GameObject FadeObject;
		public GameObject LogoObject;
		public GameObject ProgressObject;
		public GameObject ProgressTextObject;
		public GameObject ProgressBarObject;
		public float LogoHideDuration;

		private Image _image;
		private Image _logo;
		private Text _progressText;
		private bool _showingLogo;
		private bool _firstLoad = true;

		private Transform ContainerParent;

		private static int[] EventTypes =
		{
			Events.UI.FadeOut,
			Events.UI.FadeIn,
			Events.Game.SpawnPlayer
		};
		
		protected override void Awake()
		{
			base.Awake();

			_image = FadeObject.GetComponent<Image>();
			_image.rectTransform.sizeDelta = new Vector2(10f, 10f);
			_image.rectTransform.anchorMax = Vector2.one;
			// Starts opaque with the logo and progress shown, so the screen stays covered until
			// the home board has loaded.
			_image.canvasRenderer.SetAlpha(1f);
			_logo = LogoObject.GetComponent<Image>();
			_progressText = ProgressTextObject.GetComponent<Text>();
			FadeObject.SetActive(true);
			LogoObject.SetActive(true);
			ProgressObject.SetActive(true);
			_showingLogo = true;
			// Remembered so that FadeOut can put the cover and the logo back after they were
			// parked under UIHider.
			ContainerParent = FadeObject.transform.parent;
		}
		
		public override void SubscribeEvents()
		{
			EventManager.Global.Subscribe(this, EventTypes);
		}

		public override void OnEvent(int eventName, object data)
		{
			switch (eventName)
			{
				case Events.UI.FadeOut:
				case Events.Game.SpawnPlayer:
					StartCoroutine(FadeIn());
					break;
				case Events.UI.FadeIn:
					// The event data is an optional bool; null means cover without the logo.
					StartCoroutine(FadeOut(data != null ? (bool) data : false));
					break;
			}
		}

		/// <summary>
		/// Horizontal distance from the centre at which the logo sits just past the screen edge:
		/// half the cover's pixel width plus half the logo's width. For a 1920-pixel cover and a
		/// 400-wide logo, that is 960 + 200 = 1160.
		/// </summary>
		private float GetLogoHiddenOffset()
		{
			return _image.GetPixelAdjustedRect().width / 2 + _logo.rectTransform.sizeDelta.x / 2;
		}

		private IEnumerator FadeIn()
		{
			// Only the first uncover completes and collapses the progress bar before uncovering.
			if (_firstLoad)
			{
				_firstLoad = false;
				yield return StartCoroutine(HideProgress());
			}
			
			// Fade out
			_image.canvasRenderer.SetAlpha(1f);
			_image.CrossFadeAlpha(0f, Constants.UI.FadeDuration, true);
			yield return Wait.Fade;
		 
			// Hide container
			FadeObject.transform.SetParent(UIHider.Instance.transform, false);
			
			// Hide logo
			if (_showingLogo)
			{
				_showingLogo = false;
				yield return Wait.One;
				
				float time = 0;
				// The logo eases from the centre down and to the right along a 15-degree slope. If
				// LogoHideDuration is zero or less, the loop is skipped and the logo is parked at
				// once.
				float baseOffset = GetLogoHiddenOffset();
				FadeObject.transform.SetAsLastSibling();

				while (time < LogoHideDuration)
				{
					time += Time.deltaTime;
					_logo.rectTransform.anchoredPosition = MathfExtensions.EaseIn(Vector2.zero, new Vector2(baseOffset, -baseOffset * Mathf.Tan(15f * Mathf.Deg2Rad)), time / LogoHideDuration);
					yield return null;
				}
	
				LogoObject.transform.SetParent(UIHider.Instance.transform, false);
			}
		}

		private IEnumerator FadeOut(bool showLogo = false)
		{
			// Show container
			FadeObject.transform.SetParent(ContainerParent, false);
			// As first sibling, the cover is drawn under the later siblings, such as the logo.
			FadeObject.transform.SetAsFirstSibling();
			
			// Fade out
			_image.canvasRenderer.SetAlpha(0f);
			_image.CrossFadeAlpha(1f, Constants.UI.FadeDuration, true);

			// Without the logo, the coroutine ends right after the cross-fade starts.
			if (showLogo)
			{
				_showingLogo = true;
				yield return Wait.Fade;
			
				// Show logo
				float time = 0;
				float baseOffset = GetLogoHiddenOffset();
				LogoObject.transform.SetParent(ContainerParent, false);
			
				while (time < LogoHideDuration)
				{
					time += Time.deltaTime;
					// Enters from the mirrored point up and to the left, so it travels the same
					// 15-degree diagonal that FadeIn uses to leave.
					_logo.rectTransform.anchoredPosition = MathfExtensions.EaseOut(new Vector2(-baseOffset, baseOffset * Mathf.Tan(15f * Mathf.Deg2Rad)), Vector2.zero, time / LogoHideDuration);
					yield return null;
				}
			}
		}
		
		/// <summary>
		/// Shows the bar full at 100%, pauses, then collapses the progress block's top anchor from
		/// 0.5 to 0 over 0.3 seconds. Mathf.Lerp clamps, so the last frame lands on 0 before the
		/// block is deactivated.
		/// </summary>
		protected IEnumerator HideProgress()
		{
			float time = 0;
			float duration = 0.3f;
			
			((RectTransform)ProgressBarObject.transform).anchorMax = Vector2.one;
			_progressText.text = "100%";
			yield return Wait.Third;
			
			while (time <= duration)
			{
				time += Time.deltaTime;
				((RectTransform)ProgressObject.transform).anchorMax = new Vector2(1f, Mathf.Lerp(0.5f, 0f, time / duration));
				yield return null;
			}
			
			ProgressObject.SetActive(false);
		}
	}
}
