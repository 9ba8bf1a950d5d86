using System.Collections;
using Isotope.Components.Pooling;
using Isotope.Components.Tiling;
using UnityEngine;

namespace Isotope.Components.Projectiles
{
    /// <summary>
    /// Class FissureArray.
    /// </summary>
    public class FissureArray : Poolable
    {
        /// <summary>
        /// The direction
        /// </summary>
        public Vector3 Direction;

        /// <summary>
        /// The interval
        /// </summary>
        public float Interval;

        /// <summary>
        /// The range
        /// </summary>
        public int Range;

        public Helpers.Enums.PoolableType FissureType;
        public BaseComponent Owner;
        protected WaitForSeconds WaitInterval;

        public void Spawn()
        {
            StartCoroutine(SpawnFissures());
        }

        protected IEnumerator SpawnFissures()
        {
            // The wait is built here, not in Awake, so each spawn uses the current Interval.
            WaitInterval = new WaitForSeconds(Interval);
            var position = transform.position;

            // Up to Range fissures are placed one step apart along Direction, stopping early at a
            // position that is not traversable.
            for (var i = 0; i < Range && TileManager.Instance.IsPositionTraversable(position); i++)
            {
                // Each fissure is a pooled Explosion carrying Owner, so its hits are credited to
                // whoever launched the array.
                var fissure = ComponentManager.Instance.GetPooledComponent<Explosion>(FissureType);
                fissure.Owner = Owner;
                fissure.transform.position = position;
                position += Direction;
                yield return WaitInterval;
            }
            Deactivate();
        }
    }
}
