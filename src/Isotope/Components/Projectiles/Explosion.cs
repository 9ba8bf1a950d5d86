using System.Collections;
using UnityEngine;

namespace Isotope.Components.Projectiles
{
    /// <summary>
    /// A hit area that lasts Duration seconds, then goes back to its pool.
    /// </summary>
    public class Explosion : Collidable
    {
        public float Duration = 0.5f;

        public override void Activate()
        {
            base.Activate();
            StartCoroutine(Expire());
        }

        private IEnumerator Expire()
        {
            yield return new WaitForSeconds(Duration);
            Deactivate();
        }
    }
}
