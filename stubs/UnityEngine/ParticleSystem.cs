// Stand-in for UnityEngine.ParticleSystem: it only knows whether it plays, and for how long.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        /// <summary>Seconds one play lasts.</summary>
        public float duration = 1f;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
