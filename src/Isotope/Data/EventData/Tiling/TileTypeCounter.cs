using System;
using Isotope.Helpers.Enums;

namespace Isotope.Data.EventData.Tiling
{
    /// <summary>
    /// How many tiles of each type a board has been given so far.
    /// </summary>
    public class TileTypeCounter
    {
        private readonly int[] _counts = new int[Enum.GetValues(typeof(TileType)).Length];

        public void Reset()
        {
            Array.Clear(_counts, 0, _counts.Length);
        }

        public void Increment(TileType tileType)
        {
            _counts[(int)tileType]++;
        }

        public int GetCount(TileType tileType)
        {
            return _counts[(int)tileType];
        }
    }
}
