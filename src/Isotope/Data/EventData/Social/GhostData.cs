namespace Isotope.Data.EventData.Social
{
    /// <summary>
    /// Another player's top scores, shown on a ghost tombstone.
    /// </summary>
    public class GhostData
    {
        public string PlayerName;
        public int TopChallengeScore;
        public int TopAdventureScore;
    }
}
