// Stand-in for UnityEngine.UI.ScrollRect: holds its content and its normalized scroll position
// (no layout is computed, so the horizontal position is the value last set, 0 at the left to 1 at the right).
// On a blank placeholder ScrollRect, the content is the placeholder child "Viewport/Content", as in Unity's Scroll View.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] RectTransform m_Content;
        [SerializeField] bool m_Inertia = true;
        float m_HorizontalNormalizedPosition;

        public RectTransform content
        {
            get
            {
                if (m_Content == null && gameObject.placeholder) m_Content = (RectTransform)transform.Find("Viewport/Content");
                return m_Content;
            }
            set { m_Content = value; }
        }
        public bool inertia { get { return m_Inertia; } set { m_Inertia = value; } }
        public float horizontalNormalizedPosition { get { return m_HorizontalNormalizedPosition; } set { m_HorizontalNormalizedPosition = value; } }

        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }
}
