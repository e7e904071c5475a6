// Stand-in for the Unity engine (not the engine itself): UnityEvent, UI components, EventSystem and Input.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            if (call != null) listeners.Add(call);
        }

        // Listeners in order; one that throws is recorded and the others still run.
        public void Invoke()
        {
            foreach (var listener in listeners.ToArray())
            {
                try { listener(); }
                catch (Exception ex) { PlayerLoop.Record(ex); }
            }
        }

        // For Instantiate: same listeners, but those aimed at an object of the copied tree aim at its copy.
        internal UnityEvent CopyFor(Dictionary<Object, Object> map)
        {
            var copy = (UnityEvent)MemberwiseClone();
            copy.listeners = new List<UnityAction>();
            foreach (var listener in listeners)
            {
                UnityAction result = null;
                foreach (UnityAction part in listener.GetInvocationList())
                {
                    UnityAction moved = part;
                    if (part.Target is Object o && map.TryGetValue(o, out var target))
                        moved = (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), target, part.Method);
                    result += moved;
                }
                copy.listeners.Add(result);
            }
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Button : Behaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // Enabled, active in hierarchy, and no CanvasGroup on it or above it blocks raycasts.
        public bool TakesClicks
        {
            get
            {
                if (!enabled || !gameObject.activeInHierarchy) return false;
                for (var t = transform; t != null; t = t.parent)
                    foreach (var c in t.gameObject.components)
                        if (c is CanvasGroup g && !g.blocksRaycasts) return false;
                return true;
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem
    {
        internal EventSystem() { }

        public static EventSystem current { get; } = new EventSystem();

        // Whether this frame's press was on a button.
        public bool IsPointerOverGameObject() => Input.PressOverButton;
    }
}

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
    }

    // Presses are mouse presses queued by Press; each frame takes one.
    public static class Input
    {
        static readonly Queue<Button> pending = new Queue<Button>();
        static bool pressed;
        static Button pressedButton;

        public static int touchCount => 0;

        public static bool GetMouseButtonDown(int button) => button == 0 && pressed;

        public static Touch GetTouch(int index) =>
            throw new ArgumentOutOfRangeException(nameof(index), "There are no touches: the stand-in's presses are mouse presses.");

        // Queues a press for the next frame, on the given button or on nothing.
        public static void Press(Button button = null) => pending.Enqueue(button);

        internal static bool PressOverButton => pressed && pressedButton != null;

        internal static void BeginFrame()
        {
            if (pending.Count == 0) return;
            pressed = true;
            pressedButton = pending.Dequeue();
            if (pressedButton != null && pressedButton.TakesClicks) pressedButton.onClick.Invoke();
        }

        internal static void EndFrame()
        {
            pressed = false;
            pressedButton = null;
        }

        internal static void Clear()
        {
            pending.Clear();
            EndFrame();
        }
    }
}
