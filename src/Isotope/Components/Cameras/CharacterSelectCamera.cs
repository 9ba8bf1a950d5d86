namespace Isotope.Components.Cameras
{
    using Helpers;
    using Managers;

    /// <summary>
    /// Turns the camera on while the character picker or a gift reveal is shown, and off when the
    /// picker closes or a gift reveal ends. Every other event goes to MainCamera.
    /// </summary>
    public class CharacterSelectCamera : MainCamera
    {
        #region private static variables

        private static int[] EventTypes = {
            Events.Gift.Reveal,
            Events.Gift.RevealFinish,
            Events.UI.ShowCharacterSelect,
            Events.UI.HideCharacterSelect
        };

        #endregion
        #region public overridden methods

        public override void SubscribeEvents()
        {
            // Keeps the MainCamera subscriptions that the default branch depends on.
            base.SubscribeEvents();
            EventManager.Global.Subscribe(this, EventTypes);
        }

        public override void OnEvent(int eventName, object data)
        {
            switch (eventName)
            {
                case Events.Gift.Reveal:
                case Events.UI.ShowCharacterSelect:
                    Camera.enabled = true;
                    break;
                case Events.Gift.RevealFinish:
                case Events.UI.HideCharacterSelect:
                    Camera.enabled = false;
                    break;
                default:
                    base.OnEvent(eventName, data);
                    break;
            }
        }

        #endregion
    }
}
