/*
 * Checks that pooling a board resets it and sends its tile placements back to their own pool,
 * reset as well. The board and two placements are filled with non-default values, then the board
 * is pooled. Popping again returns the same board, empty and zeroed, with `BossLevel` false. Two
 * more placement pops return both earlier placements, each with a zero index and position, no
 * asset and no collectable.
 */
using Isotope.Data.Assets;
using Isotope.Data.EventData.Tiling;
using Isotope.Helpers.Enums;
using UnityEngine;
using Xunit;

namespace Isotope.Tests
{
    public class TilePoolTests : GameTest
    {
        [Fact]
        public void APooledBoardAndItsPlacementsComeBackClean()
        {
            var board = TileStrategy.Pop();
            board.AnchorPoint = new Vector3(0.5f, 0, 5.5f);
            board.Dimensions = new Vector3(4, 0, 5);
            board.Direction = Vector3.forward;
            board.BossLevel = true;
            var first = TilePlacement.Pop();
            first.Index = 3;
            first.Position = new Vector3(1, 0, 2);
            first.TileAsset = new TileAsset();
            first.CollectableType = CollectableType.Artifact;
            var second = TilePlacement.Pop();
            second.CollectableType = CollectableType.Ghost;
            board.TilePlacements.Add(first);
            board.TilePlacements.Add(second);

            // Pooling the board is what also clears and returns the placements added above.
            board.Pool();

            var next = TileStrategy.Pop();
            // The pool hands the board just returned straight back out.
            Assert.Same(board, next);
            Assert.Empty(next.TilePlacements);
            Assert.Equal(Vector3.zero, next.AnchorPoint);
            Assert.Equal(Vector3.zero, next.Dimensions);
            Assert.Equal(Vector3.zero, next.Direction);
            Assert.False(next.BossLevel);

            // The order in which the two placements come back is not fixed, so each one is only
            // checked for membership.
            var reused = new[] { TilePlacement.Pop(), TilePlacement.Pop() };
            Assert.Contains(first, reused);
            Assert.Contains(second, reused);
            foreach (var placement in reused)
            {
                Assert.Equal(0, placement.Index);
                Assert.Equal(Vector3.zero, placement.Position);
                Assert.Null(placement.TileAsset);
                Assert.Equal(CollectableType.None, placement.CollectableType);
            }
        }
    }
}
