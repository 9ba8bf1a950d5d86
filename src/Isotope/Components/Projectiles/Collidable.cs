using Isotope.Components.Pooling;
using Isotope.Helpers.Enums;

namespace Isotope.Components.Projectiles
{
    /// <summary>
    /// A pooled hit area: who made it, and the kind of damage it deals.
    /// </summary>
    public class Collidable : Poolable
    {
        public BaseComponent Owner;
        public DamageType DamageType;
    }
}
