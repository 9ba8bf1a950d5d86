/*
 * Takes a still of the scene after the player dies. On Player.PlayerDeath it waits a delay chosen
 * by the death type, then at the end of a frame renders Camera.main once into a screen-sized
 * render texture with layer 5 added to the culling mask, and fires Player.DeathShot with that
 * texture. The texture is cached between deaths and is released and recreated only when the screen
 * size or orientation changes.
 */
using System.Collections;
using Isotope.Components.Managers;
using Isotope.Helpers;
using Isotope.Helpers.Enums;
using Wait = Isotope.Helpers.Constants.Wait;
using UnityEngine;

namespace Isotope.Components.Cameras
{
	public class KillCam : BaseComponent
	{
		private static int[] EventTypes =
		{
			Events.Player.PlayerDeath
		};

		protected RenderTexture landscapeRenderTexture;
		protected RenderTexture portraitRenderTexture;
		protected RenderTexture renderTexture;

		/// <summary>
		/// Kept at screen size, with the long side following orientation. A 1920x1080 landscape
		/// screen gives 1920x1080; rotating to portrait releases it and makes 1080x1920.
		/// </summary>
		protected RenderTexture RenderTexture
		{
			get
			{
				var maxSide = Mathf.Max(Screen.width, Screen.height);
				var minSide = Mathf.Min(Screen.width, Screen.height);

				// A square screen falls to the portrait branch, where both sides are equal anyway.
				if (Screen.width > Screen.height)
				{
					if (renderTexture == null || renderTexture.width != maxSide || renderTexture.height != minSide)
					{
						if (renderTexture != null)
						{
							renderTexture.Release();
						}
						// The 24 asks for a 24-bit depth buffer, so Camera.Render can depth-test
						// into this texture.
						renderTexture = new RenderTexture(maxSide, minSide, 24, RenderTextureFormat.ARGB32);
					}
				}
				else
				{
					if (renderTexture == null || renderTexture.width != minSide || renderTexture.height != maxSide)
					{
						if (renderTexture != null)
						{
							renderTexture.Release();
						}
						renderTexture = new RenderTexture(minSide, maxSide, 24, RenderTextureFormat.ARGB32);
					}
				}

				return renderTexture;
			}
		}

		protected override void Awake()
		{
			base.Awake();
		}

		public override void SubscribeEvents()
		{
			Managers.EventManager.Global.Subscribe(this, EventTypes);
		}

		public override void OnEvent(int eventName, object data)
		{
			switch (eventName)
			{
				case Events.Player.PlayerDeath:
					// data is the boxed DeathType.
					StartCoroutine(CaptureDeath((DeathType)data));
					break;
			}
		}

		protected WaitForSeconds DelayForDeath(DeathType deathType)
		{
			switch (deathType)
			{
				case DeathType.Crush:
				{
					return Wait.Half;
				}
                case DeathType.Fall:
                {
                    return Wait.Fifth;
                }
				case DeathType.Projectile:
				{
					return Wait.Third;
				}
				case DeathType.Melee:
				{
					return Wait.Fifth;
				}
				default:
				{
					return Wait.Fifth;
				}
			}
		}

		protected IEnumerator CaptureDeath(DeathType deathType)
		{
			yield return DelayForDeath(deathType);


			// Runs the capture after the frame's own rendering has finished.
			yield return new WaitForEndOfFrame();

			// Adds layer 5 for this one render only; the mask is put back as it was afterwards.
			var cullingMask = Camera.main.cullingMask;
			Camera.main.cullingMask |= (1 << 5);

			var texture = RenderTexture;

			Camera.main.targetTexture = texture;
			// Render draws once, immediately, into the target texture; clearing targetTexture
			// below sends the main camera's normal rendering back to the screen.
			Camera.main.Render();

			Camera.main.cullingMask = cullingMask;

			// Because the property shares its type's name, this reaches the static
			// UnityEngine.RenderTexture.active and does not run the getter above.
			RenderTexture.active = null;
			Camera.main.targetTexture = null;

		    EventManager.Global.Fire(Events.Player.DeathShot, texture);
		}
	}
}
