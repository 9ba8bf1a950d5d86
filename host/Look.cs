/*
 * Turns the live scene into text for the `look` command. Describe writes header lines from
 * whichever managers exist, then appends the map when there is a hero. Map finds tiles,
 * collectables, ghosts, hazards and the hero, and stores one symbol per cell in a dictionary keyed
 * by floored x and z. It then reads an 11 by 11 window around the centre cell. Vector2Int is this
 * namespace's own cell key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Isotope.Components.Characters;
using Isotope.Components.Collectables;
using Isotope.Components.Managers;
using Isotope.Components.Social;
using Isotope.Components.Tiling;
using Isotope.Components.UI;
using Isotope.Helpers;
using Isotope.Helpers.Enums;
using UnityEngine;

namespace IsotopeHost
{
    /// <summary>
    /// What the `look` command prints: the phase, the hero's tile, score and gold, the music that
    /// plays, and the tiles around the hero as a small map, forward at the top.
    /// </summary>
    public static partial class Look
    {
        /// <summary>
        /// The map spans 2 × 5 + 1 = 11 cells each way.
        /// </summary>
        public const int Radius = 5;

        /// <summary>
        /// Tile types absent from this table are skipped and print as '.'.
        /// </summary>
        private static readonly Dictionary<TileType, char> TileSymbols = new Dictionary<TileType, char>
        {
            { TileType.Basic, '_' }, { TileType.Falling, '~' }, { TileType.Blocking, '#' }, { TileType.Lethal, '!' },
            { TileType.Tower, 'T' }, { TileType.Home, '=' }, { TileType.TV, 'V' }, { TileType.Leaderboard, 'L' },
            { TileType.House, 'H' }, { TileType.Gift, 'G' }, { TileType.Achievements, 'A' }, { TileType.LevelSelect, 'S' }
        };

        /// <summary>
        /// Artifact and BossArtifact share '*', and Bag and Bounty share '$', so the map cannot
        /// tell these pairs apart.
        /// </summary>
        private static readonly Dictionary<CollectableType, char> CollectableSymbols = new Dictionary<CollectableType, char>
        {
            { CollectableType.Artifact, '*' }, { CollectableType.BossArtifact, '*' }, { CollectableType.Chest, 'C' },
            { CollectableType.Bag, '$' }, { CollectableType.GoblinBag, 'g' }, { CollectableType.Bounty, '$' },
            { CollectableType.FireFly, 'f' }
        };

        public static string Describe()
        {
            var text = new StringBuilder();
            var game = GameManager.Instance;
            // Before a GameManager exists, the whole report is that one line.
            if (!game)
            {
                return "phase: loading";
            }
            text.AppendLine("phase: " + game.GamePhase + ", mode: " + game.GameMode + ", " + game.PauseState);

            var hero = Player.Local;
            if (hero)
            {
                var tile = Cell(hero.transform.position);
                text.AppendLine("hero: tile " + tile.x + "," + tile.y + (hero.IsAlive ? ", alive" : ", down") + PowerUpNote(hero));
            }
            var score = ScoreOverlay.Instance;
            // A missing ScoreOverlay or SocialManager reports 0 rather than failing.
            text.AppendLine("score: " + (score ? score.Score : 0) + ", top score: " + (SocialManager.Instance ? SocialManager.Instance.TopScore : 0) + ", gold: " + LocalDataHelper.Gold);
            AppendHazards(text);
            var music = UnityEngine.Object.FindObjectOfType<MusicManager>();
            if (music)
            {
                // Lists the clip name of each child AudioSource that is playing; with none
                // playing, the line ends after "music: ".
                var playing = music.GetComponentsInChildren<AudioSource>().Where(source => source.isPlaying).Select(source => source.clip.name);
                text.AppendLine("music: " + string.Join(", ", playing));
            }
            if (hero)
            {
                AppendMap(text, Cell(hero.transform.position));
            }
            // TrimEnd drops the newline left by the last AppendLine.
            return text.ToString().TrimEnd();
        }

        /// <summary>The map's rows, forward (higher z) first.</summary>
        public static string[] Map(Vector2Int center)
        {
            // Later layers overwrite earlier ones: tiles, then collectables, ghosts, hazards and
            // finally the hero, so '@' always takes its cell and a shot over a tile shows as 'o'.
            var cells = new Dictionary<Vector2Int, char>();
            foreach (var tile in UnityEngine.Object.FindObjectsOfType<Tile>())
            {
                char symbol;
                if (tile.TileAsset != null && TileSymbols.TryGetValue(tile.TileAsset.TileType, out symbol))
                {
                    cells[Cell(tile.transform.position)] = symbol;
                }
            }
            foreach (var collectable in UnityEngine.Object.FindObjectsOfType<Collectable>())
            {
                char symbol;
                if (CollectableSymbols.TryGetValue(collectable.CollectableType, out symbol))
                {
                    cells[Cell(collectable.transform.position)] = symbol;
                }
            }
            foreach (var ghost in UnityEngine.Object.FindObjectsOfType<Ghost>())
            {
                cells[Cell(ghost.transform.position)] = '+';
            }
            MapHazards(cells);
            if (Player.Local)
            {
                cells[Cell(Player.Local.transform.position)] = '@';
            }

            var rows = new string[2 * Radius + 1];
            for (var z = Radius; z >= -Radius; z--)
            {
                var row = new StringBuilder();
                for (var x = -Radius; x <= Radius; x++)
                {
                    char symbol;
                    // Offsets x and z read cell (center.x + x, center.y + z). With centre (3,7),
                    // the first row (z = 5) covers (-2,12) to (8,12). Each symbol is followed by a
                    // space, which TrimEnd removes at the row's end.
                    row.Append(cells.TryGetValue(new Vector2Int(center.x + x, center.y + z), out symbol) ? symbol : '.');
                    row.Append(' ');
                }
                rows[Radius - z] = row.ToString().TrimEnd();
            }
            return rows;
        }

        private static void AppendMap(StringBuilder text, Vector2Int center)
        {
            foreach (var row in Map(center))
            {
                text.AppendLine("  " + row);
            }
        }

        public static Vector2Int Cell(Vector3 position)
        {
            // Math.Floor before the cast rounds negative coordinates down. For example, x = -0.3
            // lands in cell -1, whereas a plain cast would truncate it to 0.
            return new Vector2Int((int)Math.Floor(position.x), (int)Math.Floor(position.z));
        }

        /// <summary>Whether a UI part is parked off-screen (under UIHider, or moved there), where no player sees it.</summary>
        public static bool Hidden(Transform transform)
        {
            // Walks from the given transform up through each parent. It returns true at the first
            // one that is UIHider's transform or a RectTransform anchored at
            // Constants.UI.Offscreen.
            for (var current = transform; current != null; current = current.parent)
            {
                var rect = current as RectTransform;
                if ((UIHider.Instance && current == UIHider.Instance.transform) || (rect != null && rect.anchoredPosition == Constants.UI.Offscreen))
                {
                    return true;
                }
            }
            return false;
        }
    }

    public struct Vector2Int : IEquatable<Vector2Int>
    {
        public readonly int x;
        public readonly int y;

        public Vector2Int(int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public bool Equals(Vector2Int other) { return x == other.x && y == other.y; }
        public override bool Equals(object other) { return other is Vector2Int v && Equals(v); }
        /// <summary>
        /// (1,2) hashes to 7921, the same as (0,7921); Equals settles such collisions.
        /// </summary>
        public override int GetHashCode() { return x * 7919 + y; }
    }
}
