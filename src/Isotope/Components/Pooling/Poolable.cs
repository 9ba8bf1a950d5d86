using UnityEngine;

namespace Isotope.Components.Pooling
{
    /// <summary>
    /// A pooled object: ComponentManager hands it out through Activate, and Deactivate gives it
    /// back. Type names the pool it belongs to.
    /// </summary>
    public class Poolable : BaseComponent
    {
        public Helpers.Enums.PoolableType Type;

        public bool Pooled { get; private set; }

        public virtual void Activate()
        {
            Pooled = false;
            gameObject.SetActive(true);
        }

        public virtual void Deactivate()
        {
            Pooled = true;
            ComponentManager.Instance.Deactivate(this);
        }
    }
}
