using UnityEngine;

namespace Isotope.Factory
{
    /// <summary>
    /// Hands an image and a message to the platform's share sheet. This machine has none, so the
    /// sheet is a printed line of what a player would see.
    /// </summary>
    public static class ShareFactory
    {
        public static void ShareImage(string imagePath, string message)
        {
            Debug.Log("[Share sheet] " + message + " (image " + imagePath + ")");
        }
    }
}
