/*
 * Sets exposed parameters on the master group's audio mixer from the options and the game state.
 * Awake reads the starting MusicVolume and SoundVolume values as base levels, and later updates
 * derive from those bases. An update mutes when the matching option is off or the factor is 0.
 * Pause and play change the game and music levels. A time-scale event lowers the filter frequency
 * on both music and sound unless the scale is exactly 1.
 */
using Isotope.Components.Managers;
using Isotope.Helpers;
using System;
using UnityEngine;
using UnityEngine.Audio;

namespace Scripts.Isotope.Components.Managers
{
	public class MixerManager : global::Isotope.Components.BaseComponent
	{
		public static MixerManager Instance { get; private set; }

		private static int[] EventTypes = new int[]       {
			Events.Options.Sound,
			Events.Options.Music,
			Events.Game.Pause,
			Events.Game.Play,
			Events.Game.Defeat,
			Events.Game.TimeScale
		};

		public AudioMixerGroup Master;
		private float _effectsVolume;
		private float _musicVolume;

		protected override void Awake()
		{
			// Instance is assigned before base.Awake runs, so it is already set for anything that
			// runs during the base method.
			Instance = this;
			base.Awake();
			// The base levels are read once here, before Start writes adjusted values back. Every
			// later update therefore starts from the mixer's authored values.
			this.Master.audioMixer.GetFloat("SoundVolume", out this._effectsVolume);
			this.Master.audioMixer.GetFloat("MusicVolume", out this._musicVolume);
		}

		protected override void Start()
		{
			base.Start();
			this.UpdateMusicVolume(1f);
			this.UpdateSoundVolume(1f);
		}

		public override void SubscribeEvents()
		{
			EventManager.Global.Subscribe(this, EventTypes);
		}

		public override void OnEvent(int eventName, object data)
		{
			switch (eventName)
			{
			case Events.Game.Pause:
				this.UpdateGameVolume(0f);
				this.UpdateMusicVolume(0.7f);
				break;
			case Events.Game.Play:
				this.UpdateGameVolume(1f);
				this.UpdateMusicVolume(1f);
				break;
			case Events.Options.Sound:
				this.UpdateSoundVolume(1f);
				break;
			case Events.Options.Music:
				this.UpdateMusicVolume(1f);
				break;
			case Events.Game.Defeat:
				break;
			case Events.Game.TimeScale:
				// data must be a boxed float. Only a scale of exactly 1 passes every frequency;
				// any other scale uses the low frequency.
				FilterFrequency(((float)data) == 1f ? Constants.Mixer.AllFrequency : Constants.Mixer.LowFrequency);
				break;
			}
		}

		private void UpdateMusicVolume(float factor = 1f)
		{
			// The mute level is used when music is off or the factor is 0. Otherwise the base is
			// divided by the factor, so a factor of 1 writes back the base value unchanged.
			float volume = LocalDataHelper.Music && factor != 0f ? this._musicVolume / factor : Constants.Mixer.Mute;
			this.Master.audioMixer.SetFloat("MusicVolume", volume);
		}

		private void UpdateSoundVolume(float factor = 1f)
		{
			float volume = LocalDataHelper.Sound && factor != 0f ? this._effectsVolume / factor : Constants.Mixer.Mute;
			this.Master.audioMixer.SetFloat("SoundVolume", volume);
		}

		private void UpdateGameVolume(float factor = 1f)
		{
			float volume = factor != 0f ? this._effectsVolume / factor : Constants.Mixer.Mute;
			this.Master.audioMixer.SetFloat("GameVolume", volume);
		}

		private void FilterFrequency(float frequency)
		{
			this.Master.audioMixer.SetFloat("MusicFilterFrequency", frequency);
			this.Master.audioMixer.SetFloat("SoundFilterFrequency", frequency);
		}
	}
}
