/*
 * Keyboard tools for taking screenshots. Keys pause or resume time, advance one frame, rebroadcast
 * the aspect ratio, cycle the window resolution, and capture one screenshot per configured
 * resolution with the UI hidden.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;
using Isotope.Helpers;

namespace Isotope.Components.Managers
{
	public class ScreenshotManager : BaseComponent
	{
		public List<Vector2> Resolutions;
		public List<Vector2> DisplayResolutions;
		public GameObject UIObject;
		private int DisplayIndex = 0;

		private void Update()
		{
			if(Input.GetKeyUp(KeyCode.P))
			{
				// Toggles between exactly 1 and 0. Any other time scale becomes 1.
				Time.timeScale = Time.timeScale == 1f ? 0f : 1f;
			}

			if(Input.GetKeyUp(KeyCode.LeftBracket))
			{
				this.StartCoroutine(this.StepFrame());
			}

			if(Input.GetKeyUp(KeyCode.RightBracket))
			{
				this.UpdateAspect();
			}

			if(Input.GetKeyUp(KeyCode.O))
			{
				this.StartCoroutine(this.CaptureScreenshots());
			}

			if(Input.GetKeyUp(KeyCode.Z))
			{
				// The index wraps around. With three entries it goes 0, 1, 2, 0.
				this.DisplayIndex = (this.DisplayIndex + 1) % this.DisplayResolutions.Count;
				Screen.SetResolution((int)this.DisplayResolutions[this.DisplayIndex].x, (int)this.DisplayResolutions[this.DisplayIndex].y, false);
			}
		}

		private IEnumerator CaptureScreenshots()
		{
			this.UIObject.SetActive(false);

			string timestamp = DateTime.Now.ToString("yyyyMMddHHmmss");

			foreach (var resolution in this.Resolutions)
			{
				Screen.SetResolution((int)resolution.x, (int)resolution.y, false);

				// Waiting one frame lets the new resolution take effect before the aspect ratio is
				// sent and the capture is taken.
				yield return null;

				this.UpdateAspect();

				Application.CaptureScreenshot(String.Format("{0}_{1}x{2}.png", timestamp, (int)resolution.x, (int)resolution.y));

				// Real time is used so that the half-second wait still passes when the time scale
				// is 0.
				float time = Time.realtimeSinceStartup;
				while(Time.realtimeSinceStartup - time < 0.5f)
				{
					yield return null;
				}
			}

			this.UIObject.SetActive(true);
		}

		private void UpdateAspect()
		{
			EventManager.Global.Fire(Events.UI.AspectRatio, (float)Screen.width / (float)Screen.height);
		}

		private IEnumerator StepFrame()
		{
			// Runs a single frame at normal speed and then freezes again. This leaves time stopped
			// even if it was running before.
			Time.timeScale = 1;
			yield return null;
			Time.timeScale = 0;
		}
	}
}
