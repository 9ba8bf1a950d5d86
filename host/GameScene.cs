using Isotope.Components;
using Isotope.Components.Managers;
using Isotope.Components.Pooling;
using UnityEngine;

namespace IsotopeHost
{
    /// <summary>
    /// Scene 1: the game. The global EventManager comes first so it wakes first; each area adds
    /// its objects here.
    /// </summary>
    public static partial class GameScene
    {
        public static void Build()
        {
            var scene = new SceneBuilder();

            SceneBuilder.Add<EventManager>(scene.Root("EventManager"), events => events.IsGlobal = true);
            SceneBuilder.Add<GameManager>(scene.Root("GameManager"));

            var pool = scene.Root("ComponentManager");
            var prefabs = SceneBuilder.Child(pool, "Prefabs");
            prefabs.SetActive(false);
            SceneBuilder.Add<ComponentManager>(pool, manager => manager.Prefabs = Prefabs(prefabs));

            scene.Activate();
        }

        /// <summary>The pooled prefabs, one per PoolableType that the game asks for.</summary>
        private static Poolable[] Prefabs(GameObject parent)
        {
            return new Poolable[0];
        }
    }
}
