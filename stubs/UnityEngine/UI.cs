// Stand-in for Unity's UnityEngine engine API: Unity UI and EventSystems components as plain data.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [field: SerializeField] public virtual Color color { get; set; } = Color.white;
        [field: SerializeField] public virtual bool raycastTarget { get; set; } = true;
        /// <summary>
        /// Null here on a plain Transform; Unity's Graphic requires a RectTransform, so there it is
        /// always set.
        /// </summary>
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        [field: SerializeField] public Sprite sprite { get; set; }
    }

    public class RawImage : Graphic
    {
        [field: SerializeField] public Texture texture { get; set; }
    }

    public class Text : Graphic
    {
        [field: SerializeField] public virtual string text { get; set; } = "";
    }

    public class LayoutElement : MonoBehaviour
    {
        [field: SerializeField] public virtual bool ignoreLayout { get; set; }
    }

    public class Shadow : MonoBehaviour
    {
    }
}

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType
    {
        PointerEnter = 0,
        PointerExit = 1,
        PointerDown = 2,
        PointerUp = 3,
        PointerClick = 4,
        Drag = 5,
        Drop = 6,
        Scroll = 7,
        UpdateSelected = 8,
        Select = 9,
        Deselect = 10,
        Move = 11,
        InitializePotentialDrag = 12,
        BeginDrag = 13,
        EndDrag = 14,
        Submit = 15,
        Cancel = 16
    }

    public class EventTrigger : MonoBehaviour
    {
        [Serializable]
        public class Entry
        {
            /// <summary>
            /// Unlike Unity's, this entry carries no callback.
            /// </summary>
            public EventTriggerType eventID = EventTriggerType.PointerClick;
        }

        [field: SerializeField] public List<Entry> triggers { get; set; } = new List<Entry>();
    }
}
