using UnityEngine;

namespace Isotope.Data.Assets
{
    /// <summary>
    /// A power-up a firefly grants. The game only hands it on, to the pooled PowerUp it
    /// initialises.
    /// </summary>
    public class PowerUpAsset : ScriptableObject
    {
    }
}
