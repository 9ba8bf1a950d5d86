using System.Collections;
using Isotope.Components.Pooling;
using UnityEngine;

namespace Isotope.Components.Animator
{
    /// <summary>
    /// A pooled particle effect. Play starts it; unless told otherwise it goes back to the pool
    /// when the particles are done, and a caller that keeps it stops and deactivates it itself.
    /// </summary>
    public class ParticleAnimator : Poolable
    {
        public ParticleSystem Particles;

        public void Play(bool returnToPool = true)
        {
            Particles.Play();
            if (returnToPool)
            {
                StartCoroutine(ReturnWhenDone());
            }
        }

        private IEnumerator ReturnWhenDone()
        {
            yield return new WaitForSeconds(Particles.duration);
            Particles.Stop();
            Deactivate();
        }
    }
}
