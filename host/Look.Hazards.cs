using System.Collections.Generic;
using System.Text;
using Isotope.Components.Characters;
using Isotope.Components.Emoticons;
using Isotope.Components.PowerUps;
using Isotope.Components.Projectiles;
using Isotope.Components.UI;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace IsotopeHost
{
    /// <summary>
    /// What `look` shows of the hazards: the hero's power-up, the boss's life bar while it is on
    /// screen, the emoticon bubbles, and on the map enemies, shots in flight and live hit areas.
    /// </summary>
    public static partial class Look
    {
        private static string PowerUpNote(Player hero)
        {
            var powerUp = hero.GetComponentInChildren<PowerUp>();
            return powerUp && powerUp.Active ? ", " + powerUp.PowerUpAsset.name : string.Empty;
        }

        private static void AppendHazards(StringBuilder text)
        {
            var overlay = Object.FindObjectOfType<BossOverlay>();
            if (overlay && overlay.transform.localPosition != overlay.OutPosition)
            {
                var life = overlay.LifeBarInnerObject.GetComponent<Image>().rectTransform.anchorMax.x;
                text.AppendLine("boss: " + overlay.NameObject.GetComponent<Text>().text + ", life " + Mathf.RoundToInt(100f * life) + "%");
            }
            foreach (var emoticon in Object.FindObjectsOfType<Emoticon>())
            {
                var playing = emoticon.GetComponentInChildren<SkeletonAnimation>().state.GetCurrent(0);
                if (playing != null && playing.Animation.Name != "BaseOut")
                {
                    var cell = Cell(emoticon.transform.position);
                    text.AppendLine("bubble: " + playing.Animation.Name + " at " + cell.x + "," + cell.y);
                }
            }
        }

        /// <summary>x a live hit area, o a shot in flight, D a dragon, B a boss, &amp; a goblin.</summary>
        private static void MapHazards(Dictionary<Vector2Int, char> cells)
        {
            foreach (var hit in Object.FindObjectsOfType<Collidable>())
            {
                cells[Cell(hit.transform.position)] = hit is Projectile || hit is Grenade ? 'o' : 'x';
            }
            foreach (var dragon in Object.FindObjectsOfType<Dragon>())
            {
                cells[Cell(dragon.transform.position)] = 'D';
            }
            foreach (var character in Object.FindObjectsOfType<Character>())
            {
                // A body flung off the board is no longer shown.
                if (character != Player.Local && character.transform.position.y > -1f)
                {
                    cells[Cell(character.transform.position)] = character is Boss ? 'B' : '&';
                }
            }
        }
    }
}
