using System;
using Isotope.Helpers.Enums;

namespace Isotope.Data.EventData.Social
{
    /// <summary>
    /// Pairs an achievement with its id on the platform's game service.
    /// </summary>
    [Serializable]
    public class AchievementMapping
    {
        public Achievements Achievement;
        public string Id;
    }
}
