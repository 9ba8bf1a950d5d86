/*
 * Once the splash screen is gone, loads the scene at build index 1 as a single scene and shows the
 * load progress as a percentage and a bar width.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;

namespace Scripts.Isotope.Components.UI
{
	public class LoaderOverlay : MonoBehaviour
	{
		public GameObject ProgressObject;
		public GameObject BarObject;
		public GameObject ContainerObject;

		protected Text ProgressText;
		protected AsyncOperation LoadAsync;
		protected bool LoadStarted;
		
		public void Awake()
		{
			ProgressText = ProgressObject.GetComponent<Text>();
		}

		protected void Update()
		{
			// The load starts once, on the first frame after the splash screen is gone.
			if (!LoadStarted && !Application.isShowingSplashScreen)
			{
				LoadStarted = true;
				StartCoroutine(Load());
			}

			if (LoadAsync != null)
			{
				// Progress is scaled so that MaxProgress counts as full, then capped at 1. At half
				// of MaxProgress, the text reads 50% and the bar's right anchor sits at 0.5.
				float progress = Mathf.Min(1f, LoadAsync.progress / global::Isotope.Helpers.Constants.UI.MaxProgress);
				ProgressText.text = Mathf.RoundToInt(progress * 100).ToString() + "%";
				((RectTransform)BarObject.transform).anchorMax = new Vector2(progress, 1f);
			}
		}

		protected IEnumerator Load()
		{
			LoadAsync = SceneManager.LoadSceneAsync(1, LoadSceneMode.Single);
			yield return LoadAsync;
		}
	}
}
