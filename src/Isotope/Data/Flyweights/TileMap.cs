using UnityEngine;

namespace Isotope.Data.Flyweights
{
    /// <summary>
    /// A cell reached by the collectable path search, with its step count from the start.
    /// </summary>
    public struct TileMap
    {
        public int Counter;
        public Vector3 Position;
    }
}
