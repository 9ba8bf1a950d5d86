/*
 * Spawns enemies from pools: a goblin wherever a GoblinBag collectable is collected, a boss when
 * SpawnBoss arrives, and a dragon near the edge of a tile strategy's area when SpawnDragon is
 * called directly. Instance is set in Awake so other code can reach SpawnDragon.
 */
using UnityEngine;
using Isotope.Components.Managers;
using Isotope.Components.Collectables;
using Isotope.Components.Pooling;
using Isotope.Helpers;
using Isotope.Helpers.Enums;
using Isotope.Data.Assets;
using Isotope.Components.PowerUps;
using Isotope.Components.Tiling;
using Isotope.Data.EventData.Tiling;
using System.Collections.Generic;

namespace Isotope.Components.Characters
{
    public class MonsterManager : BaseComponent
    {
        public static MonsterManager Instance { get; private set; }

        private static int[] EventTypes = new int[]
        {
            Events.Collectable.Collect,
            Events.Game.SpawnBoss
        };

        protected override void Awake()
        {
            base.Awake();

            Instance = this;
        }

        public override void SubscribeEvents()
        {
            EventManager.Global.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.Collectable.Collect:
                    Collect(data as Collectable);
                break;
                case Events.Game.SpawnBoss:
                    // This is a direct cast, unlike the as casts elsewhere here, so the payload
                    // must be a SpawnBoss.
                    SpawnBoss((SpawnBoss)data);
                break;
            }
        }

        protected void Collect(Collectable collectable)
        {
            if (collectable.CollectableType == CollectableType.GoblinBag)
            {
                ComponentManager.Instance.GetPooledComponent<GoblinController>(PoolableType.Goblin).Spawn(collectable.transform.position);
            }
        }

        protected void SpawnBoss(SpawnBoss bossData)
        {
            var bossController = ComponentManager.Instance.GetPooledComponent<BossController>(PoolableType.Boss);
            // The boss asset is sent before Spawn, so the controller already has its data when it
            // appears.
            bossController.LocalEventManager.Fire(Events.Player.SetBossAsset, bossData.BossAsset);
            bossController.Spawn(bossData.Position);
        }

        public void SpawnDragon(WorldLayoutAsset layout, TileStrategy tileStrategy, List<DragonAsset> dragonAssets)
        {   
            // No dragon spawns when there are no assets. Random.value is never below 0, so a
            // DragonChance of 0 never spawns one.
            if (dragonAssets != null && dragonAssets.Count > 0 && Random.value < layout.DragonChance)
            {
                var dragonAsset = dragonAssets.Random();
                var direction = dragonAsset.ProjectileDirection;
                // The axis across the projectile direction gets a random whole-tile offset, and
                // the axis along it is shifted by half the dimension, then one unit is stepped
                // back against the direction. For direction (1,0,0) with Dimensions (8,_,6), x
                // shifts by -4 and z by a value from 3 down to -2.
                var target = tileStrategy.AnchorPoint + (tileStrategy.Dimensions / 2f - 2f * Constants.Tiles.StartAnchorPoint) - direction + new Vector3((tileStrategy.Dimensions.x / 2f - Mathf.Floor(Random.value * tileStrategy.Dimensions.x)) * Mathf.Abs(direction.z) - tileStrategy.Dimensions.x / 2f * direction.x, 0, (tileStrategy.Dimensions.z / 2f - Mathf.Floor(Random.value * tileStrategy.Dimensions.z)) * Mathf.Abs(direction.x) - tileStrategy.Dimensions.z / 2f * direction.z);
                
                // The position must be set before Spawn, because Dragon.DoSpawn anchors its whole
                // flight on the current position.
                var dragon = ComponentManager.Instance.GetPooledComponent<Dragon>(PoolableType.Dragon);
                dragon.transform.position = target;
                dragon.Spawn(dragonAsset);
            }
        }
    }
}
