// Stand-in for UnityEngine.EventSystems.PointerEventData: a touch or click as the handlers see it.
// The host fills it in (Unity's EventSystem would).
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public PointerEventData() { }

        /// <summary>Current screen position of the pointer.</summary>
        public Vector2 position { get; set; }

        /// <summary>Screen position where the press began.</summary>
        public Vector2 pressPosition { get; set; }

        /// <summary>Camera of the pressed UI (null for a screen-space overlay canvas).</summary>
        public Camera pressEventCamera { get; set; }
    }
}
