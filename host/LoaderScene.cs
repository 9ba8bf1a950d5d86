/*
 * Builds the loader scene: a canvas holding a container with a progress Text and a bar Image. A
 * LoaderOverlay on the canvas is handed all three objects, and then the scene is activated.
 */
using Scripts.Isotope.Components.UI;
using UnityEngine;
using UnityEngine.UI;

namespace IsotopeHost
{
    /// <summary>
    /// Scene 0: the loader, a progress text and bar that LoaderOverlay fills while scene 1 loads.
    /// </summary>
    public static class LoaderScene
    {
        public static void Build()
        {
            var scene = new SceneBuilder();
            var canvas = scene.UIRoot("LoaderCanvas");
            var container = SceneBuilder.Child(canvas, "Container", true);
            var progress = SceneBuilder.Child(container, "Progress", true);
            SceneBuilder.Add<Text>(progress);
            var bar = SceneBuilder.Child(container, "Bar", true);
            SceneBuilder.Add<Image>(bar);
            // The overlay sits on the canvas itself, outside the container it is given.
            SceneBuilder.Add<LoaderOverlay>(canvas, loader =>
            {
                loader.ProgressObject = progress;
                loader.BarObject = bar;
                loader.ContainerObject = container;
            });
            scene.Activate();
        }
    }
}
