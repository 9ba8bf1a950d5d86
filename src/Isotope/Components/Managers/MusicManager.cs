/*
 * Plays background music in response to global events and crossfades between two audio sources. A
 * theme change or a return home plays the current world theme's music, a boss spawn plays the boss
 * clip, and a boss defeat goes back to the theme. Each request runs as a coroutine through
 * PlayAudioClip. That coroutine waits for any running fade, skips a clip that is already playing,
 * and then swaps the roles of the active and idle sources, so the next fade starts from whichever
 * source is now audible.
 */
using Isotope.Data.Assets;
using Isotope.Helpers;
using System.Collections;
using UnityEngine;

namespace Isotope.Components.Managers
{
	public class MusicManager : BaseComponent
	{
		public GameObject ActiveAudioSourceObject;
		public GameObject IdleAudioSourceObject;
		public AudioClip BossMusic;

		protected AudioSource ActiveAudioSource;
		protected AudioSource IdleAudioSource;
		/// <summary>
		/// Set only by SetTheme. The Home and DefeatedBoss cases read its Music, so a theme event
		/// must arrive before those events.
		/// </summary>
		protected WorldThemeAsset CurrentWorldTheme;
		/// <summary>
		/// True from the start of a crossfade until the source swap finishes.
		/// </summary>
		protected bool Fading;

		private static int[] EventTypes = new int[]
		{
			Events.Worlds.SetTheme,	
			Events.Game.SpawnBoss,		
			Events.Player.DefeatedBoss,
			Events.Game.Home
		};

		protected override void Awake()
		{
			base.Awake();
			this.ActiveAudioSource = this.ActiveAudioSourceObject.GetComponent<AudioSource>();
			this.IdleAudioSource = this.IdleAudioSourceObject.GetComponent<AudioSource>();
		}

		public override void SubscribeEvents()
		{
			EventManager.Global.Subscribe(this, EventTypes);
		}

		public override void OnEvent(int eventName, object data)
		{
			switch (eventName)
			{
			case Events.Worlds.SetTheme:
				this.SetTheme(data as WorldThemeAsset);
				break;
			case Events.Game.SpawnBoss:
				StartCoroutine(this.PlayAudioClip(this.BossMusic));
				break;
			case Events.Game.Home:
			case Events.Player.DefeatedBoss:
				StartCoroutine(this.PlayAudioClip(this.CurrentWorldTheme.Music));
				break;
			}
		}

		protected void SetTheme(WorldThemeAsset worldTheme)
		{
			this.CurrentWorldTheme = worldTheme;
			StartCoroutine(this.PlayAudioClip(this.CurrentWorldTheme.Music));
		}

		protected IEnumerator PlayAudioClip(AudioClip audioClip)
		{
			// A fade under way ends first, so two fades never fight over the sources.
			while (this.Fading)
			{
				yield return null;
			}

			if (this.ActiveAudioSource.clip == audioClip)
			{
				yield break;
			}

			// With nothing playing there is nothing to fade out, so the clip starts at full volume
			// on the active source.
			if (this.ActiveAudioSource.clip == null)
			{
				this.ActiveAudioSource.clip = audioClip;
				this.ActiveAudioSource.Play();
			}
			else
			{
				this.Fading = true;
				this.IdleAudioSource.clip = audioClip;
				this.IdleAudioSource.volume = 0;
				this.IdleAudioSource.Play();

				float time = 0;
				while (time < Constants.Mixer.FadeDuration)
				{
					time += Time.deltaTime;
					// The active volume falls linearly from 1 to 0 over FadeDuration, and the idle
					// volume rises by the same amount. For example, with a duration of 2 and 0.5
					// seconds elapsed, active is 0.75 and idle is 0.25.
					this.ActiveAudioSource.volume = (Constants.Mixer.FadeDuration - time) / Constants.Mixer.FadeDuration;
					this.IdleAudioSource.volume = 1 - this.ActiveAudioSource.volume;
					yield return null;
				}

				this.ActiveAudioSource.Stop();
				// Clearing the clip lets a later call treat this source as empty. The swap below
				// makes the faded-in source the active one.
				this.ActiveAudioSource.clip = null;
				var newActive = this.IdleAudioSource;
				this.IdleAudioSource = ActiveAudioSource;
				this.ActiveAudioSource = newActive;
				this.Fading = false;
			}
		}
	}
}
