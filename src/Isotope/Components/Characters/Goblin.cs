/*
 * The goblin's Character subclass. Its attack marks it not alive, shows a detached Evil emoticon,
 * runs the base attack to completion, and then places a pooled explosion, owned by the goblin, at
 * its position. EndAttack is replaced so that it fires ThrowBag locally instead of running the
 * base behaviour.
 */
using System.Collections;

using UnityEngine;
using Isotope.Components.Managers;
using Isotope.Data.EventData.Emoticons;
using Isotope.Helpers;
using Isotope.Components.Pooling;
using Isotope.Components.Projectiles;
using Isotope.Helpers.Enums;

namespace Isotope.Components.Characters
{
    public class Goblin : Character
    {
        public override IEnumerator Attack(float duration, Vector3 targetPosition)
        {
            IsAlive = false;
            LocalEventManager.Fire(Events.Player.Express, new Expression() { Emoticon = "Evil", Offset = Constants.Characters.AttackEmoticonOffset, Attach = false });

            yield return StartCoroutine(base.Attack(duration, targetPosition));

            var explosion = ComponentManager.Instance.GetPooledComponent<Explosion>(PoolableType.Explosion);
            explosion.Owner = this;
            explosion.transform.position = transform.position;
            explosion.transform.localScale = Vector3.one;
        }

        protected override void EndAttack()
        {
            LocalEventManager.Fire(Events.Player.ThrowBag);
        }
    }
}
