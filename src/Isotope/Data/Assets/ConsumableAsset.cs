using UnityEngine;

namespace Isotope.Data.Assets
{
    /// <summary>
    /// A coin pack sold in the store; Key is its product id.
    /// </summary>
    public class ConsumableAsset : ScriptableObject
    {
        public string Key;
        public int CoinAmount;
    }
}
