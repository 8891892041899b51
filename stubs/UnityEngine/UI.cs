// Stand-in for the Unity engine: the UI components that the scripts call.
using System;

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            Action calls;

            public void AddListener(Action call)
            {
                calls += call;
            }

            public void Invoke()
            {
                calls?.Invoke();
            }
        }
    }

    public class Text : Behaviour
    {
        public string text;
    }

    public class Mask : Behaviour
    {
    }

    public class Scrollbar : Behaviour
    {
        /// <summary>
        /// Not clamped in this stub; Unity keeps a Scrollbar value between 0 and 1.
        /// </summary>
        public float value;
    }
}
