using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Isotope.Components;
using Isotope.Components.Characters;
using Isotope.Components.Managers;
using Isotope.Components.Tiling;
using Isotope.Data.Assets;
using Isotope.Helpers;
using Isotope.Helpers.Enums;
using IsotopeHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Isotope.Tests
{
    /// <summary>
    /// Each test starts the program afresh, as the host does, with its saves in a folder of its own
    /// and a seeded Random, and plays it with the host's commands.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string DataPath;
        protected Session Session;

        protected GameTest() : this(null)
        {
        }

        /// <summary>prepare runs on the fresh saves before the program starts.</summary>
        protected GameTest(Action prepare)
        {
            DataPath = Path.Combine(Path.GetTempPath(), "isotope-test-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable(Application.DataPathVariable, DataPath);
            if (prepare != null)
            {
                EngineLoop.Reset();
                prepare();
                PlayerPrefs.Save();
            }
            Session = Session.Boot(1);
        }

        /// <summary>Starts the program again on the same saves.</summary>
        protected void Restart()
        {
            Session = Session.Boot(1);
        }

        protected void Run(params string[] commands)
        {
            foreach (var command in commands)
            {
                Session.Execute(command);
            }
        }

        protected static Player Hero { get { return Player.Local; } }

        protected static Vector2Int HeroCell { get { return Look.Cell(Hero.transform.position); } }

        /// <summary>The tiles resting on the board, by cell.</summary>
        protected static Dictionary<Vector2Int, Tile> Board()
        {
            var board = new Dictionary<Vector2Int, Tile>();
            foreach (var tile in UnityEngine.Object.FindObjectsOfType<Tile>())
            {
                if (tile.TileAsset != null && Math.Abs(tile.transform.position.y) < 0.01f)
                {
                    board[Look.Cell(tile.transform.position)] = tile;
                }
            }
            return board;
        }

        /// <summary>Gives a board tile another asset, as TileManager gives a new one.</summary>
        protected static Tile Turn(Vector2Int cell, TileAsset asset)
        {
            var tile = Board()[cell];
            tile.LocalEventManager.Fire(Events.Tiles.SetTileAsset, asset);
            return tile;
        }

        private static readonly string[] Directions = { "up", "right", "down", "left" };
        private static readonly int[,] Steps = { { 0, 1 }, { 1, 0 }, { 0, -1 }, { -1, 0 } };

        /// <summary>
        /// Hops tile by tile toward the nearest cell that meets the goal, over tiles a hero can
        /// stand on, planning again after every hop. False when no way is left.
        /// </summary>
        protected bool HopTo(Func<Vector2Int, bool> goal, int maxHops = 40)
        {
            for (var hop = 0; hop < maxHops; hop++)
            {
                if (!Hero.IsAlive)
                {
                    return false;
                }
                if (goal(HeroCell))
                {
                    return true;
                }
                var first = FirstStep(goal);
                if (first < 0)
                {
                    return false;
                }
                Run(Directions[first]);
            }
            return goal(HeroCell);
        }

        protected bool HopTo(Vector2Int cell)
        {
            return HopTo(c => c.Equals(cell));
        }

        private int FirstStep(Func<Vector2Int, bool> goal)
        {
            var board = Board();
            var start = HeroCell;
            var firstStep = new Dictionary<Vector2Int, int> { { start, -1 } };
            var queue = new Queue<Vector2Int>();
            queue.Enqueue(start);
            while (queue.Count > 0)
            {
                var cell = queue.Dequeue();
                for (var d = 0; d < 4; d++)
                {
                    var next = new Vector2Int(cell.x + Steps[d, 0], cell.y + Steps[d, 1]);
                    Tile tile;
                    if (firstStep.ContainsKey(next) || !board.TryGetValue(next, out tile) || !Safe(tile))
                    {
                        continue;
                    }
                    firstStep[next] = cell.Equals(start) ? d : firstStep[cell];
                    if (goal(next))
                    {
                        return firstStep[next];
                    }
                    queue.Enqueue(next);
                }
            }
            return -1;
        }

        private static bool Safe(Tile tile)
        {
            var type = tile.TileAsset.TileType;
            return tile.TileAsset.IsTraversable && type != TileType.Lethal && type != TileType.Tower;
        }

        /// <summary>The cell of the board's tile of that type.</summary>
        protected static Vector2Int CellOf(TileType type)
        {
            return Board().Single(pair => pair.Value.TileAsset.TileType == type).Key;
        }

        /// <summary>From the home board onto the first grid, which starts the run.</summary>
        protected void StartRun()
        {
            Assert.True(HopTo(cell => Board().ContainsKey(cell) && Board()[cell].TileAsset.TileType == TileType.Basic));
            Assert.Equal(GamePhase.Started, GameManager.Instance.GamePhase);
        }

        /// <summary>The texts a player sees on objects of that name.</summary>
        protected static List<string> Texts(string name)
        {
            return UnityEngine.Object.FindObjectsOfType<Text>().Concat<Component>(UnityEngine.Object.FindObjectsOfType<TextMesh>())
                .Where(c => c.name == name && !Look.Hidden(c.transform))
                .Select(c => c is Text ? ((Text)c).text : ((TextMesh)c).text).ToList();
        }

        /// <summary>The text a player sees on the object of that name, or null when none is shown.</summary>
        protected static string Shown(string name)
        {
            return Texts(name).FirstOrDefault();
        }

        /// <summary>What the program prints while the play runs.</summary>
        protected static string Printed(Action play)
        {
            var output = new StringWriter();
            var console = Console.Out;
            Console.SetOut(output);
            try
            {
                play();
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }

        /// <summary>Hops onto the nearest artifact still out, then lets the game run for wait seconds.</summary>
        protected void CollectAnArtifact(float wait = 0f)
        {
            var artifacts = CollectableManager.Instance.Artifacts.Select(a => Look.Cell(a.transform.position)).ToList();
            Assert.True(HopTo(cell => artifacts.Contains(cell)));
            if (wait > 0f)
            {
                Run("wait " + wait.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        /// <summary>Collects artifacts until the level goes up.</summary>
        protected void CollectTheGridsArtifacts()
        {
            var level = TileManager.Instance.Level;
            for (var i = 0; i < 3 && TileManager.Instance.Level == level; i++)
            {
                CollectAnArtifact(0.5f);
            }
            Run("wait 2");
            Assert.Equal(level + 1, TileManager.Instance.Level);
        }

        /// <summary>Hops to the board's left edge and off it.</summary>
        protected void HopOffTheBoard()
        {
            var board = Board();
            Assert.True(HopTo(cell => !board.ContainsKey(new Vector2Int(cell.x - 1, cell.y))));
            Run("left");
        }

        /// <summary>Records the global events of the given ids, with their data.</summary>
        protected static List<KeyValuePair<int, object>> Listen(params int[] events)
        {
            var listener = new GameObject("TestListener").AddComponent<Listener>();
            EventManager.Global.Subscribe(listener, events);
            return listener.Heard;
        }

        private class Listener : BaseComponent
        {
            public readonly List<KeyValuePair<int, object>> Heard = new List<KeyValuePair<int, object>>();

            public override void OnEvent(int eventName, object data)
            {
                Heard.Add(new KeyValuePair<int, object>(eventName, data));
            }
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(Application.PlatformVariable, null);
            Assert.Empty(EngineLoop.Errors);
            EngineLoop.Reset();
            Environment.SetEnvironmentVariable(Application.DataPathVariable, null);
            if (Directory.Exists(DataPath))
            {
                Directory.Delete(DataPath, true);
            }
        }
    }
}
