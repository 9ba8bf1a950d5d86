/*
 * Pooled glow effect that flashes once. Flash runs two phases of GlowDuration each: the meshes
 * fade in while stretching up to a height scale of 2, then fade out while scaling toward
 * GlowHeight. The glow then deactivates itself.
 */
using System.Collections;
using System.Collections.Generic;
using Isotope.Components.Pooling;
using Isotope.Helpers;
using UnityEngine;

namespace Isotope.Components.Tiling
{
	public class GridGlow : Poolable
	{
		public List<GameObject> Meshes;
		protected List<MeshRenderer> Renderers;
		private Color InColor = new Color(1f, 1f, 1f, 1f);
		private Color OutColor = new Color(1f, 1f, 1f, 0f);
	
		protected override void Awake()
		{
			base.Awake();
			// Renderers follow the order of Meshes, and each mesh object needs a MeshRenderer.
			Renderers = new List<MeshRenderer>(Meshes.Count);
			for(int i = 0; i < Meshes.Count; i++)
			{
				Renderers.Add(Meshes[i].GetComponent<MeshRenderer>());
			}
		}
	
		public void Flash()
		{
			StartCoroutine(DoFlash());
		}
		
		public IEnumerator DoFlash()
		{
			float time = 0f;
			float glowHeightMid = 2f;
			while(time < Constants.Tiles.GlowDuration)
			{
				time += Time.deltaTime;
				for(int i = 0; i < Renderers.Count; i++)
				{
					// Reading .material gives each renderer its own material copy, so the colour
					// change stays on this glow.
					Renderers[i].material.color = Color.Lerp(OutColor, InColor, time/Constants.Tiles.GlowDuration);
				}
				transform.localScale = transform.localScale.Y(Mathf.Lerp(0f, glowHeightMid, time/Constants.Tiles.GlowDuration));
				yield return null;				
			}
	
			time = 0f;			
			while(time < Constants.Tiles.GlowDuration)
			{
				time += Time.deltaTime;
				for(int i = 0; i < Renderers.Count; i++)
				{
					Renderers[i].material.color = Color.Lerp(InColor, OutColor, time/Constants.Tiles.GlowDuration);
				}
				// Phase two carries the y scale on from 2 to GlowHeight while alpha falls back to
				// 0.
				transform.localScale = transform.localScale.Y(Mathf.Lerp(glowHeightMid, Constants.Tiles.GlowHeight, time/Constants.Tiles.GlowDuration));
				yield return null;
			}
				
			Deactivate();
		}
	}
}
