/*
 * Caches the Camera on the same GameObject in Awake and switches it to orthographic transparency
 * sorting, so subclasses can use the field.
 */
namespace Isotope.Components.Cameras
{
    using UnityEngine;

    public class BaseCamera : BaseComponent
    {
        protected Camera Camera;

        protected override void Awake()
        {
            base.Awake();
            Camera = GetComponent<Camera>();
            Camera.transparencySortMode = TransparencySortMode.Orthographic;
        }
    }
}
