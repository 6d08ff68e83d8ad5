// Stand-in for Unity's UnityEngine.EventSystems.EventSystem (engine not available here).
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        // The enabled event system of the scene, as in Unity (null when the scene has none).
        public static EventSystem current { get; private set; }
        public int pixelDragThreshold = 5;
        protected virtual void OnEnable() { current = this; }
        protected virtual void OnDisable() { if (current == this) current = null; }
    }
}
