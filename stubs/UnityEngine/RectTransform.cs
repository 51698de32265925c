// Stand-in for Unity's engine (UnityEngine.RectTransform), not the UI layout rebuilt: anchors, size and a rect computed from them.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);

        /// <summary>The position relative to the anchors; it is the x and y of localPosition (anchors and pivots centred).</summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        /// <summary>Size = sizeDelta plus the anchors' share of the parent rect; the origin sits at minus half the size (pivot centred).</summary>
        public Rect rect
        {
            get
            {
                var parentSize = parent is RectTransform p ? p.rect.size : Vector2.zero;
                float w = sizeDelta.x + parentSize.x * (anchorMax.x - anchorMin.x);
                float h = sizeDelta.y + parentSize.y * (anchorMax.y - anchorMin.y);
                return new Rect(-w / 2f, -h / 2f, w, h);
            }
        }

        internal override void CopyValuesTo(Transform target)
        {
            base.CopyValuesTo(target);
            if (!(target is RectTransform rt)) return;
            rt.anchorMin = anchorMin;
            rt.anchorMax = anchorMax;
            rt.sizeDelta = sizeDelta;
        }
    }
}
