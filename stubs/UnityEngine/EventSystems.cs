// Stand-in for Unity's UnityEngine.EventSystems (headless, for running the game's scripts): pointer handler interfaces, event data, UI raycasts.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }

    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class EventSystem : MonoBehaviour
    {
        private static EventSystem s_Current;

        public static EventSystem current
        {
            get
            {
                if (s_Current == null)
                {
                    s_Current = new EventSystem();
                }
                return s_Current;
            }
            set => s_Current = value;
        }

        private void OnEnable() => s_Current = this;

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (GameObject go in Engine.Walk(true, false))
            {
                Graphic g = go.GetComponent<Graphic>();
                if (g != null && g.enabled && g.raycastTarget && go.transform is RectTransform rt && Hit(rt, eventData.position) && !Blocked(rt))
                {
                    raycastResults.Insert(0, new RaycastResult { gameObject = go });
                }
            }
        }

        private static bool Hit(RectTransform rt, Vector2 p)
        {
            Rect r = rt.rect;
            Vector3 s = rt.lossyScale;
            Vector3 w = rt.position;
            float x1 = w.x + r.xMin * s.x, x2 = w.x + r.xMax * s.x, y1 = w.y + r.yMin * s.y, y2 = w.y + r.yMax * s.y;
            return p.x >= Mathf.Min(x1, x2) && p.x < Mathf.Max(x1, x2) && p.y >= Mathf.Min(y1, y2) && p.y < Mathf.Max(y1, y2);
        }

        private static bool Blocked(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                foreach (CanvasGroup cg in t.GetComponents<CanvasGroup>())
                {
                    if (cg.enabled && !cg.blocksRaycasts)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
