/*
 * Adds the hazard side of the scene: the pooled hazard prefabs, the emoticon manager and kill cam
 * as root objects, and two canvas overlays, one for the boss's name and life bar and one for the
 * message banner.
 */
using Isotope.Components.Cameras;
using Isotope.Components.Emoticons;
using Isotope.Components.UI;
using UnityEngine;

namespace IsotopeHost
{
    public static partial class GameScene
    {
        /// <summary>
        /// The hazards: their data in the world, their pooled prefabs, the emoticon manager, the
        /// kill cam, and the boss's life bar and the banner on the canvas.
        /// </summary>
        static partial void AddHazards(SceneParts parts)
        {
            Prefabs.Hazards(parts.Prefabs, parts.Poolables);
            SceneBuilder.Add<EmoticonManager>(parts.Scene.Root("EmoticonManager"));
            SceneBuilder.Add<KillCam>(parts.Scene.Root("KillCam"));

            var bossOverlay = SceneBuilder.Child(parts.Canvas, "BossOverlay", true);
            var name = Label(bossOverlay, "BossName", string.Empty);
            var lifeBar = Picture(bossOverlay, "LifeBar");
            // The inner bar is a child of the frame, so it moves with it.
            var inner = Picture(lifeBar, "LifeBarInner");
            SceneBuilder.Add<BossOverlay>(bossOverlay, o =>
            {
                o.NameObject = name;
                o.LifeBarObject = lifeBar;
                o.LifeBarInnerObject = inner;
                o.InPosition = Vector3.zero;
                // InPosition is the origin and OutPosition is 300 units above it.
                o.OutPosition = new Vector3(0f, 300f, 0f);
                o.LifeBarColor = new Color(0.9f, 0.1f, 0.1f);
                o.LifeBarFlashColor = Color.white;
            });

            var messages = SceneBuilder.Child(parts.Canvas, "MessageUI", true);
            var container = SceneBuilder.Child(messages, "MessageContainer", true);
            var message = Label(container, "Message", string.Empty);
            SceneBuilder.Add<MessageUI>(messages, m =>
            {
                m.TextObject = message;
                m.ContainerObject = container;
                // The z scale stays at 1, so only the flat text is enlarged, to 1.5 times in x and
                // y.
                m.Scale = new Vector3(1.5f, 1.5f, 1f);
                m.FadeDuration = 0.25f;
                m.Duration = 1.5f;
            });
        }
    }
}
