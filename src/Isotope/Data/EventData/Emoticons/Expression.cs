using UnityEngine;

namespace Isotope.Data.EventData.Emoticons
{
    /// <summary>
    /// An emoticon to show: its animation name, the object it shows over, the offset from that
    /// object and whether it stays attached to it.
    /// </summary>
    public class Expression
    {
        public string Emoticon;
        public GameObject Target;
        public Vector3 Offset;
        public bool Attach;
    }
}
