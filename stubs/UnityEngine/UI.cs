// Stand-in for the Unity engine's UI and event system components that the scripts use.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
    }

    public interface IEventSystemHandler { }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public int pointerId;
        public Vector2 position;
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current;
        public int pixelDragThreshold = 10;
        /// <summary>
        /// Sets current once in Awake and never clears it in this stub; in Unity, current follows
        /// the enabled event systems and drops one that is disabled or destroyed.
        /// </summary>
        protected override void Awake() { current = this; }
    }

    public abstract class BaseInputModule : UIBehaviour { }

    public abstract class PointerInputModule : BaseInputModule
    {
        public const int kMouseLeftId = -1;
        protected Dictionary<int, PointerEventData> m_PointerData = new Dictionary<int, PointerEventData>();

        /// <summary>The cached pointer data for the id; made when create is set. True when it was made now.</summary>
        protected bool GetPointerData(int id, out PointerEventData data, bool create)
        {
            if (!m_PointerData.TryGetValue(id, out data) && create)
            {
                data = new PointerEventData(EventSystem.current) { pointerId = id };
                m_PointerData.Add(id, data);
                return true;
            }
            return false;
        }
    }

    public class StandaloneInputModule : PointerInputModule { }
}

namespace UnityEngine.UI
{
    public enum VerticalWrapMode { Truncate, Overflow }

    public class Graphic : EventSystems.UIBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public int fontSize = 14;
        public bool resizeTextForBestFit;
        public int resizeTextMinSize = 10;
        public int resizeTextMaxSize = 40;
        public VerticalWrapMode verticalOverflow;
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        /// <summary>Sizes the rect to the sprite's pixel size.</summary>
        public void SetNativeSize()
        {
            // Copies the sprite's pixel rect size straight into sizeDelta, unlike Unity, which
            // divides it by the image's pixels-per-unit ratio.
            if (sprite != null) rectTransform.sizeDelta = sprite.rect.size;
        }
    }

    public class Selectable : EventSystems.UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    public class ScrollRect : EventSystems.UIBehaviour
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public MovementType movementType = MovementType.Elastic;
        public bool inertia = true;
        public float decelerationRate = 0.135f;
        public RectTransform content;
    }

    public class CanvasScaler : EventSystems.UIBehaviour
    {
        public Vector2 referenceResolution = new Vector2(800, 600);
    }

    public class Shadow : EventSystems.UIBehaviour
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance = new Vector2(1f, -1f);
        public bool useGraphicAlpha = true;
    }

    public class Outline : Shadow { }
}
