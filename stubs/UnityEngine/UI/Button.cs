// Stand-in for UnityEngine.UI.Button: a clickable control whose onClick event runs its listeners
// (the host taps it by invoking onClick).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        // Run-time listeners only (readonly: the engine does not copy it), so a copy made by
        // Instantiate starts with none, as in Unity for listeners added by AddListener.
        private readonly ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick => m_OnClick;
    }
}
