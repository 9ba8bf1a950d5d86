// Stand-in for UnityEngine.RectTransform: the layout values of a UI element, and the rectangle they
// give on the screen.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition = Vector2.zero;
        public Vector2 sizeDelta = new Vector2(100f, 100f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        /// <summary>The rectangle around the pivot, in the element's own units.</summary>
        public Rect rect
        {
            get
            {
                var onScreen = ScreenRect();
                return new Rect(-pivot.x * onScreen.width, -pivot.y * onScreen.height, onScreen.width, onScreen.height);
            }
        }

        /// <summary>
        /// Stand-in only: where the element lies on the screen, in pixels from the bottom left. An
        /// element whose parent is not a RectTransform is a canvas and covers the screen. Any other
        /// element is laid out in its parent's rectangle as Unity does: the anchors mark a share of
        /// the parent, sizeDelta adds to that share's size, and anchoredPosition places the pivot
        /// from the point the pivot marks between the anchors. Scale and rotation are left out.
        /// </summary>
        internal Rect ScreenRect()
        {
            var parentRect = _parent as RectTransform;
            if (parentRect == null)
            {
                return new Rect(0f, 0f, Screen.width, Screen.height);
            }
            var area = parentRect.ScreenRect();
            var minX = area.x + area.width * anchorMin.x;
            var minY = area.y + area.height * anchorMin.y;
            var spanX = area.width * (anchorMax.x - anchorMin.x);
            var spanY = area.height * (anchorMax.y - anchorMin.y);
            var width = spanX + sizeDelta.x;
            var height = spanY + sizeDelta.y;
            var pivotX = minX + spanX * pivot.x + anchoredPosition.x;
            var pivotY = minY + spanY * pivot.y + anchoredPosition.y;
            return new Rect(pivotX - width * pivot.x, pivotY - height * pivot.y, width, height);
        }
    }
}
