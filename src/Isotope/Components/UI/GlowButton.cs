/*
 * Shows a child glow image only while the button has focus on TV platforms. Awake takes the first
 * child that has an Image and hides it, so other platforms never show the glow.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Isotope.Helpers;

namespace Isotope.Components.UI
{
	public class GlowButton : MonoBehaviour, ISelectHandler, IDeselectHandler
	{
		protected Button Button;
		protected Image Image;
		protected Color ImageColor;

		protected void Awake()
		{
			Button = GetComponent<Button>();

			for (int i = 0; i < transform.childCount; i++)
			{
				Image = transform.GetChild(i).GetComponent<Image>();

				if (Image != null)
					break;
			}

			Image.enabled = false;
		}
		
		public void OnSelect(BaseEventData eventData)
		{
			if (UIHelper.IsTVPlatform)
				Image.enabled = true;
		}

		public void OnDeselect(BaseEventData eventData)
		{
			if (UIHelper.IsTVPlatform)
				Image.enabled = false;
		}
	}
}
