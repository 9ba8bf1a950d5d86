// Stand-in for spine-csharp's Animation: a named clip of the placeholder art, holding only its
// length (there are no timelines to apply, since nothing is drawn).
namespace Spine
{
    public class Animation
    {
        /// <summary>
        /// Seconds the clip lasts. The runtime keeps this field internal; the game reads it
        /// directly as well as through Duration, so here it is public.
        /// </summary>
        public float duration;

        public Animation(string name, float duration)
        {
            Name = name;
            this.duration = duration;
        }

        public string Name { get; private set; }

        public float Duration
        {
            get { return duration; }
            set { duration = value; }
        }
    }
}
