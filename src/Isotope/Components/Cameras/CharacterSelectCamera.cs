namespace Isotope.Components.Cameras
{
    using Managers;

    /// <summary>
    /// Turns the camera on while the character picker or a gift reveal is shown, and off when the
    /// picker closes or a gift starts. Every other event goes to MainCamera.
    /// </summary>
    public class CharacterSelectCamera : MainCamera
    {
        #region private static variables

        private static int[] EventTypes = {
            EventName.GiftAugmentComplete,
            EventName.GiftAugmentStart,
            EventName.OpenCharacterSelection,
            EventName.CloseCharacterSelection_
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
                case EventName.GiftAugmentComplete:
                case EventName.OpenCharacterSelection:
                    Camera.enabled = true;
                    break;
                case EventName.GiftAugmentStart:
                case EventName.CloseCharacterSelection_:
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
