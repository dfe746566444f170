// Stand-in for UnityEngine.UI.Button: a clickable control whose onClick event runs its listeners.
// A click delivered by the host through OnPointerClick acts only if the button is active, enabled
// and interactable, as in Unity; onClick.Invoke() calls the listeners regardless.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        // Run-time listeners only (readonly: the engine does not copy it), so a copy made by
        // Instantiate starts with none, as in Unity for listeners added by AddListener.
        private readonly ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick => m_OnClick;

        /// <summary>Host (as the EventSystem): a click on this button.</summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            if (!isActiveAndEnabled || !interactable) return;
            m_OnClick.Invoke();
        }
    }
}
