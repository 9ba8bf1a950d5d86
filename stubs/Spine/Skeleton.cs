// Stand-in for spine-csharp's Skeleton and Slot: one instance of a skeleton's data, with the skin
// it wears and its colour. There are no bones or attachments to pose.
using System;

namespace Spine
{
    public class Skeleton
    {
        public Skeleton(SkeletonData data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }
            Data = data;
            Skin = data.DefaultSkin;
            R = G = B = A = 1f;
        }

        public SkeletonData Data { get; private set; }
        public Skin Skin { get; set; }

        public float R { get; set; }
        public float G { get; set; }
        public float B { get; set; }
        public float A { get; set; }

        /// <summary>As in the runtime, a skin name the data does not hold is an error.</summary>
        public void SetSkin(string skinName)
        {
            Skin skin = Data.FindSkin(skinName);
            if (skin == null)
            {
                throw new ArgumentException("Skin not found: " + skinName, "skinName");
            }
            SetSkin(skin);
        }

        /// <summary>A null skin leaves only the default skin.</summary>
        public void SetSkin(Skin newSkin)
        {
            Skin = newSkin;
        }
    }

    public class Slot
    {
    }
}
