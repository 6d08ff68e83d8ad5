// Stand-in for Unity's navigation (UnityEngine.NavMeshAgent, NavMesh, NavMeshPath; engine not available here): the ground is open, paths and agents go straight.
namespace UnityEngine
{
    public sealed class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
    }

    public static class NavMesh
    {
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            // This always gives a straight two-corner path and returns true; Unity's
            // NavMesh.CalculatePath follows the mesh and returns false when no path is found.
            path.corners = new[] { sourcePosition, targetPosition };
            return true;
        }
    }

    // Walks straight to its destination at its speed, facing its way.
    public class NavMeshAgent : Behaviour
    {
        [System.NonSerialized] Vector3 m_destination;
        [System.NonSerialized] bool m_hasPath;
        public float speed { get; set; } = 3.5f;

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled) { Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh."); return false; }
            m_destination = target; m_hasPath = true;
            return true;
        }

        internal override void OnEngineDisable() => m_hasPath = false;
        internal override void EngineUpdate()
        {
            if (!m_hasPath) return;
            Vector3 to = m_destination - transform.position;
            float dist = to.magnitude, step = speed * Time.deltaTime;
            if (step >= dist) { transform.position = m_destination; m_hasPath = false; return; }
            Vector3 dir = to / dist;
            transform.position += dir * step;
            if (dir.x != 0f || dir.z != 0f) transform.rotation = Quaternion.LookRotation(new Vector3(dir.x, 0f, dir.z));
        }
    }
}
