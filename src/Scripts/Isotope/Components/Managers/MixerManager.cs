using Isotope.Components.Managers;
using System;
using UnityEngine;
using UnityEngine.Audio;

namespace Scripts.Isotope.Components.Managers
{
	public class MixerManager : global::Isotope.Components.BaseComponent
	{
		public new static MixerManager Instance { get; private set; }

		private static int[] EventTypes = new int[]       {
			81002,
			81003,
			10011,
			10014,
			10010,
			10020
		};

		public AudioMixerGroup Master;
		private float _effectsVolume;
		private float _musicVolume;

		protected override void Awake()
		{
			Instance = this;
			base.Awake();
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
			case 10011:
				this.UpdateGameVolume(0f);
				this.UpdateMusicVolume(0.7f);
				break;
			case 10014:
				this.UpdateGameVolume(1f);
				this.UpdateMusicVolume(1f);
				break;
			case 81002:
				this.UpdateSoundVolume(1f);
				break;
			case 81003:
				this.UpdateMusicVolume(1f);
				break;
			case 10010:
				break;
			case 10020:
				FilterFrequency(((float)data) == 1f ? 22000 : 850);
				break;
			}
		}

		private void UpdateMusicVolume(float factor = 1f)
		{
			float volume = LocalDataHelper.Music && factor != 0f ? this._musicVolume / factor : -80f;
			this.Master.audioMixer.SetFloat("MusicVolume", volume);
		}

		private void UpdateSoundVolume(float factor = 1f)
		{
			float volume = LocalDataHelper.Sound && factor != 0f ? this._effectsVolume / factor : -80f;
			this.Master.audioMixer.SetFloat("SoundVolume", volume);
		}

		private void UpdateGameVolume(float factor = 1f)
		{
			float volume = factor != 0f ? this._effectsVolume / factor : -80f;
			this.Master.audioMixer.SetFloat("GameVolume", volume);
		}

		private void FilterFrequency(float frequency)
		{
			this.Master.audioMixer.SetFloat("MusicFilterFrequency", frequency);
			this.Master.audioMixer.SetFloat("SoundFilterFrequency", frequency);
		}
	}
}
