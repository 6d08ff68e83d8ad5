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
            path.corners = new[] { sourcePosition, targetPosition };
            return true;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        [System.NonSerialized] Vector3 m_destination;
        [System.NonSerialized] bool m_hasPath;
        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public Vector3 velocity { get; private set; }
        public Vector3 destination { get => m_hasPath ? m_destination : transform.position; set => SetDestination(value); }
        public float remainingDistance => m_hasPath ? Vector3.Distance(transform.position, m_destination) : 0f;

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled) { Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh."); return false; }
            m_destination = target; m_hasPath = true;
            return true;
        }
        public void Stop() => isStopped = true;
        public void Resume() => isStopped = false;
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; m_hasPath = false; return true; }

        internal override void OnEngineDisable() { m_hasPath = false; velocity = Vector3.zero; }
        // Walks straight at its speed until within stoppingDistance, facing its way.
        internal override void EngineUpdate()
        {
            velocity = Vector3.zero;
            if (!m_hasPath || isStopped) return;
            Vector3 to = m_destination - transform.position;
            float dist = to.magnitude, step = Mathf.Min(speed * Time.deltaTime, dist - stoppingDistance);
            if (step <= 0f) { if (dist <= 0.001f) m_hasPath = false; return; }
            Vector3 dir = to / dist;
            velocity = dir * speed;
            transform.position += dir * step;
            if (dir.x != 0f || dir.z != 0f) transform.rotation = Quaternion.LookRotation(new Vector3(dir.x, 0f, dir.z));
        }
    }
}
