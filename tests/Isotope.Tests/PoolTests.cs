/*
 * Builds a particle prefab by hand and makes it the pool's only prefab, then runs one pooled
 * instance through its whole life. Two requests give two separate active clones, each with its own
 * particle system. Once a played clone's duration has passed, it marks itself pooled and goes
 * inactive. The next request returns that same clone, no longer marked pooled.
 */
using Isotope.Components;
using Isotope.Components.Animator;
using Isotope.Helpers.Enums;
using UnityEngine;
using Xunit;

namespace Isotope.Tests
{
    public class PoolTests : GameTest
    {
        [Fact]
        public void APlayedParticleGoesBackToItsPoolAndIsHandedOutAgain()
        {
            var prefab = new GameObject("Sparks");
            prefab.SetActive(false);
            var particles = prefab.AddComponent<ParticleAnimator>();
            particles.Type = PoolableType.ArtifactParticles;
            particles.Particles = prefab.AddComponent<ParticleSystem>();
            // Replacing the prefab list means this type is served from this prefab alone.
            ComponentManager.Instance.Prefabs = new[] { (Isotope.Components.Pooling.Poolable)particles };

            var first = ComponentManager.Instance.GetPooledComponent<ParticleAnimator>(PoolableType.ArtifactParticles);
            var second = ComponentManager.Instance.GetPooledComponent<ParticleAnimator>(PoolableType.ArtifactParticles);
            Assert.NotSame(first, second);
            Assert.True(first.gameObject.activeInHierarchy);
            // Each clone carries its own copy of the particle system, not the prefab's.
            Assert.NotSame(particles.Particles, first.Particles);

            first.Play();
            // Advancing 0.1 s past the effect's duration lets the finished clone return itself to
            // the pool.
            Session.Advance(first.Particles.duration + 0.1f);
            Assert.True(first.Pooled);
            Assert.False(first.gameObject.activeSelf);

            Assert.Same(first, ComponentManager.Instance.GetPooledComponent<ParticleAnimator>(PoolableType.ArtifactParticles));
            Assert.False(first.Pooled);
        }
    }
}
