using System.Collections.Generic;
using Isotope.Components.Pooling;
using Isotope.Helpers.Enums;
using UnityEngine;

namespace Isotope.Components
{
    /// <summary>
    /// Object pools, one per PoolableType, filled from the Prefabs whose Type matches. Objects
    /// are made when none is free, and wait inactive under this object while pooled.
    /// </summary>
    public class ComponentManager : BaseComponent
    {
        public static ComponentManager Instance { get; private set; }

        public Poolable[] Prefabs;

        private readonly Dictionary<PoolableType, List<Poolable>> _pools = new Dictionary<PoolableType, List<Poolable>>();

        protected override void Awake()
        {
            Instance = this;
            base.Awake();
        }

        /// <summary>
        /// Hands out an activated object of the given type, a free one when there is one.
        /// </summary>
        public T GetPooledComponent<T>(PoolableType type) where T : Component
        {
            List<Poolable> pool;
            if (!_pools.TryGetValue(type, out pool))
            {
                pool = new List<Poolable>();
                _pools.Add(type, pool);
            }

            Poolable poolable = null;
            for (var i = 0; i < pool.Count; i++)
            {
                if (pool[i].Pooled)
                {
                    poolable = pool[i];
                    break;
                }
            }

            if (poolable == null)
            {
                var prefab = FindPrefab(type);
                if (prefab == null)
                {
                    Debug.LogError("No pooled prefab of type " + type);
                    return null;
                }
                poolable = Instantiate(prefab, transform);
                pool.Add(poolable);
            }

            poolable.Activate();
            return poolable.GetComponent<T>();
        }

        /// <summary>
        /// Takes an object back: it is parked inactive under this object at the pooled position.
        /// Pooled objects riding on it (a pickup on a tile) go back to their own pools first.
        /// </summary>
        public void Deactivate(Poolable poolable)
        {
            foreach (var rider in poolable.GetComponentsInChildren<Poolable>(true))
            {
                if (rider != poolable && !rider.Pooled)
                {
                    rider.Deactivate();
                }
            }
            poolable.gameObject.SetActive(false);
            poolable.transform.SetParent(transform, false);
            poolable.transform.position = Helpers.Constants.Poolable.PooledPosition;
        }

        private Poolable FindPrefab(PoolableType type)
        {
            for (var i = 0; i < Prefabs.Length; i++)
            {
                if (Prefabs[i].Type == type)
                {
                    return Prefabs[i];
                }
            }
            return null;
        }
    }
}
