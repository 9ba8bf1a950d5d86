// Stand-in for spine-csharp's SkeletonData and Skin: the animations and skins of a skeleton, found
// by name. SkeletonDataAsset builds it from the names and durations the scene gives.
namespace Spine
{
    public class SkeletonData
    {
        public SkeletonData(string name)
        {
            Name = name;
            Animations = new ExposedList<Animation>();
            Skins = new ExposedList<Skin>();
        }

        public string Name { get; private set; }
        public ExposedList<Animation> Animations { get; private set; }
        public ExposedList<Skin> Skins { get; private set; }
        public Skin DefaultSkin { get; set; }

        /// <summary>Returns null when no animation has this name.</summary>
        public Animation FindAnimation(string animationName)
        {
            for (int i = 0; i < Animations.Count; i++)
            {
                if (Animations.Items[i].Name == animationName)
                {
                    return Animations.Items[i];
                }
            }
            return null;
        }

        /// <summary>Returns null when no skin has this name.</summary>
        public Skin FindSkin(string skinName)
        {
            for (int i = 0; i < Skins.Count; i++)
            {
                if (Skins.Items[i].Name == skinName)
                {
                    return Skins.Items[i];
                }
            }
            return null;
        }
    }

    public class Skin
    {
        public Skin(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public override string ToString()
        {
            return Name;
        }
    }
}
