// Stand-in for UnityEngine's Event and EventType (IMGUI): the current GUI event, set by whoever
// feeds GUI input; Use() marks it used.
namespace UnityEngine
{
    public enum EventType
    {
        MouseDown = 0,
        MouseUp = 1,
        MouseMove = 2,
        MouseDrag = 3,
        KeyDown = 4,
        KeyUp = 5,
        ScrollWheel = 6,
        Repaint = 7,
        Layout = 8,
        DragUpdated = 9,
        DragPerform = 10,
        Ignore = 11,
        Used = 12
    }

    public class Event
    {
        public static Event current = new Event();

        public EventType type = EventType.Ignore;
        public Vector2 mousePosition;
        public int button;

        public void Use()
        {
            type = EventType.Used;
        }
    }
}
