// Stand-in for Unity's asset types (art and sound): placeholders that hold a name and their size;
// nothing is drawn or played.
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
    }

    public class Mesh : Object
    {
    }

    public class AudioClip : Object
    {
        /// <summary>Seconds the clip lasts.</summary>
        public float length { get; set; }
    }
}
