// Stand-in for UnityEngine.Camera: rendering is data only; nothing is drawn.
namespace UnityEngine
{
    public enum TransparencySortMode
    {
        Default = 0,
        Perspective = 1,
        Orthographic = 2
    }

    public class Camera : Behaviour
    {
        public TransparencySortMode transparencySortMode;
        public float fieldOfView = 60f;
        /// <summary>The layers the camera draws, one bit each; every layer at first.</summary>
        public int cullingMask = -1;
        /// <summary>Where Render draws; null for the screen.</summary>
        public RenderTexture targetTexture;

        /// <summary>The first enabled camera on an active object tagged "MainCamera", as in Unity.</summary>
        public static Camera main
        {
            get
            {
                foreach (var camera in FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>Renders the camera once; nothing is drawn here, so the target keeps its blank pixels.</summary>
        public void Render()
        {
        }
    }
}
