// Stand-in for the Unity engine: UnityEngine.Event, the immediate-mode GUI event. There is no GUI pass, so
// there is no current event.
namespace UnityEngine
{
    public sealed class Event
    {
        public static Event current => null;
    }
}
