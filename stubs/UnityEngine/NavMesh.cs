// Stand-in for Unity's navigation (UnityEngine.NavMeshAgent, NavMesh, NavMeshPath; engine not available here): agents walk straight to their destination.
namespace UnityEngine
{
    public enum NavMeshPathStatus { PathComplete = 0, PathPartial = 1, PathInvalid = 2 }

    public sealed class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
        public void ClearCorners() { corners = new Vector3[0]; status = NavMeshPathStatus.PathInvalid; }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;
        // The whole ground is walkable and open: the path is the straight line.
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new[] { sourcePosition, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        [System.NonSerialized] Vector3 m_destination;
        [System.NonSerialized] bool m_hasPath;
        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public bool autoBraking { get; set; } = true;
        public bool isStopped { get; set; }
        public bool isOnNavMesh => isActiveAndEnabled;
        public bool pathPending => false;
        public bool hasPath => m_hasPath;
        public Vector3 velocity { get; set; }
        public Vector3 nextPosition { get => transform.position; set => transform.position = value; }
        public Vector3 destination { get => m_hasPath ? m_destination : transform.position; set => SetDestination(value); }
        public float remainingDistance => m_hasPath ? Vector3.Distance(transform.position, m_destination) : 0f;

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled) { Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh."); return false; }
            m_destination = target; m_hasPath = true;
            return true;
        }
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path) => NavMesh.CalculatePath(transform.position, targetPosition, NavMesh.AllAreas, path);
        public void ResetPath() { m_hasPath = false; velocity = Vector3.zero; }
        public void Stop() => isStopped = true;
        public void Resume() => isStopped = false;
        public bool Warp(Vector3 newPosition) { transform.position = newPosition; ResetPath(); return true; }
        public void Move(Vector3 offset) => transform.position += offset;

        internal override void OnEngineDisable() => ResetPath();
        internal override void EngineUpdate()
        {
            if (!m_hasPath || isStopped) { velocity = Vector3.zero; return; }
            Vector3 pos = transform.position, to = m_destination - pos;
            float dist = to.magnitude, step = Mathf.Min(speed * Time.deltaTime, dist - stoppingDistance);
            if (step <= 0f) { velocity = Vector3.zero; if (dist <= 0.001f) m_hasPath = false; return; }
            Vector3 dir = to / dist;
            velocity = dir * speed;
            if (updatePosition) transform.position = pos + dir * step;
            if (updateRotation && (dir.x != 0f || dir.z != 0f)) transform.rotation = Quaternion.LookRotation(new Vector3(dir.x, 0f, dir.z));
        }
    }
}
