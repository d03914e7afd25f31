// Stand-in for Unity's UI and event system (UnityEngine.UI, UnityEngine.EventSystems): images and
// texts that hold their values, and a raycast over the active images. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    /// <summary>Blank art; every active Image is a raycast target.</summary>
    public class Image : Behaviour
    {
        private float fill = 1;

        public float fillAmount { get => fill; set => fill = System.Math.Clamp(value, 0f, 1f); }
    }

    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector3 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }

    public class EventSystem
    {
        public static EventSystem current { get; } = new EventSystem();

        /// <summary>The active Images whose rect (position ± sizeDelta / 2) holds the pointer, topmost
        /// (latest in the hierarchy) first.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            Vector3 p = eventData.position;
            foreach (Transform t in Transform.All().Reverse())
            {
                RectTransform r = (RectTransform)t;
                Vector3 c = r.position;
                if (t.gameObject.activeInHierarchy && t.GetComponent<UI.Image>() != null
                    && System.Math.Abs(p.x - c.x) <= r.sizeDelta.x / 2 && System.Math.Abs(p.y - c.y) <= r.sizeDelta.y / 2)
                {
                    raycastResults.Add(new RaycastResult { gameObject = t.gameObject });
                }
            }
        }
    }
}
