// Stand-in for Unity's audio (AudioSource, UnityEngine.Audio's AudioMixer and AudioMixerGroup): data
// only; nothing is heard. A source plays its clip until stopped; a mixer keeps its exposed
// parameters' values.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> _parameters = new Dictionary<string, float>();

        /// <summary>False for a parameter the mixer does not expose, as in Unity.</summary>
        public bool GetFloat(string name, out float value)
        {
            return _parameters.TryGetValue(name, out value);
        }

        /// <summary>Stand-in only: exposes a parameter with its starting value, as the mixer asset does.</summary>
        public void Expose(string name, float value)
        {
            _parameters[name] = value;
        }

        /// <summary>False, and nothing kept, for a parameter the mixer does not expose.</summary>
        public bool SetFloat(string name, float value)
        {
            if (!_parameters.ContainsKey(name))
            {
                return false;
            }
            _parameters[name] = value;
            return true;
        }
    }

    public class AudioMixerGroup : Object
    {
        /// <summary>Stand-in only: a group of the given mixer.</summary>
        public AudioMixerGroup(AudioMixer audioMixer)
        {
            this.audioMixer = audioMixer;
        }

        public AudioMixer audioMixer { get; private set; }
    }
}
