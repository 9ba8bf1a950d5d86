using Isotope.Helpers;
using UnityEngine;

namespace Isotope.Components.UI
{
    /// <summary>
    /// The off-screen parent that overlays park the parts they hide under.
    /// </summary>
    public class UIHider : BaseComponent
    {
        public static UIHider Instance { get; private set; }

        protected override void Awake()
        {
            Instance = this;
            (transform as RectTransform).anchoredPosition = Constants.UI.Offscreen;
            base.Awake();
        }
    }
}
