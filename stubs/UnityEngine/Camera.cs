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
    }
}
