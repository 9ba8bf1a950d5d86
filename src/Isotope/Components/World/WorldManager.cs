using Isotope.Components.Managers;
using Isotope.Data.Assets;
using Isotope.Helpers;

namespace Isotope.Components.World
{
    /// <summary>
    /// Holds the world's current theme and announces it (global Worlds.SetTheme) once the scene
    /// has woken, so tiles take its skin and the music its clip.
    /// </summary>
    public class WorldManager : BaseComponent
    {
        public static WorldManager Instance { get; private set; }

        public WorldThemeAsset WorldTheme;

        protected override void Awake()
        {
            Instance = this;
            base.Awake();
        }

        protected override void Start()
        {
            EventManager.Global.Fire(Events.Worlds.SetTheme, WorldTheme);
        }
    }
}
