// Stand-in for Unity's renderers (Renderer, SpriteRenderer, MeshRenderer), TextMesh and
// RenderTexture: rendering is data only; they hold what the game sets and nothing is drawn.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public Material sharedMaterial;

        [NonSerialized] private Material _material;

        /// <summary>As in Unity: the first use copies the shared material, so changes stay on this renderer.</summary>
        public Material material
        {
            get
            {
                if (_material == null)
                {
                    _material = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
                    sharedMaterial = _material;
                }
                return _material;
            }
            set
            {
                sharedMaterial = _material = value;
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer
    {
    }

    /// <summary>Text shown in the world.</summary>
    public class TextMesh : Component
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    public enum RenderTextureFormat
    {
        ARGB32 = 0
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>The texture that ReadPixels reads from; null for the screen.</summary>
        public static RenderTexture active { get; set; }

        /// <summary>Frees the texture's memory on the graphics card; here there is none to free.</summary>
        public void Release()
        {
        }
    }
}
