// Stand-in for the Unity engine: the UI components and the pointer events the game's scripts use.
using System;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        public TextAnchor alignment;
        /// <summary>Lines times the font size.</summary>
        public float preferredHeight => (text ?? "").Split('\n').Length * fontSize;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    public class Slider : Selectable
    {
        public float value;
    }

    public class InputField : Selectable
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class PointerEventData
    {
        public Vector2 position;
        public RaycastResult pointerCurrentRaycast;
        public PointerEventData() { }
        /// <summary>A pointer event over the given object, as the event system would hand it on.</summary>
        public PointerEventData(GameObject target) { pointerCurrentRaycast.gameObject = target; }
    }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler { void OnEndDrag(PointerEventData eventData); }
}

// Namespaces that the scripts import, with a plain member each.
namespace UnityEngine.Events { public delegate void UnityAction(); }
namespace UnityEngine.Serialization { public class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } } }
namespace UnityEngine.Assertions { public static class Assert { public static void IsTrue(bool condition) { if (!condition) throw new Exception("Assertion failed"); } } }
namespace UnityEngine.Sprites { public static class DataUtility { } }
