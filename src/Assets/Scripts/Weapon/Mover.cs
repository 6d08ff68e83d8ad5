/*
 * Mover is a plain (non-MonoBehaviour) mover that holds a position, a target, a rotation, speeds
 * and a stop flag. Subclasses advance these in Update, one frame at a time, and expose the result
 * through getPos, getRot and getDelta. Callers usually set the position, set a target, set a
 * speed, call Start, and then call Update every frame and copy getPos and getRot onto a transform.
 * TargetCurveMover follows sampled points on a raised curve, TargetMover goes straight to the
 * target, and TargetNavPathMover walks the corners of a NavMesh path. The static helpers turn a
 * current rotation toward a direction, keeping only the yaw, only the pitch, or the full rotation.
 */
using UnityEngine;

/// <summary>
/// 모버
/// </summary>
public abstract class Mover
{
    /// <summary>
    /// The effective speed is the original speed plus the added speed, and getMoveSpeed clamps the
    /// sum so it is never below zero.
    /// </summary>
    protected float m_fOrgMoveSpeed = 1.0f;
    protected float m_fAddMoveSpeed = 0.0f;
    protected float m_fRotSpeed = 10.0f;

    protected Vector3 m_curPos;
    protected Vector3 m_target;

    /// <summary>
    /// A new mover starts stopped, so Update does nothing until Start is called.
    /// </summary>
    protected bool m_isStop = true;

    protected Vector3 m_delta = Vector3.zero;
    protected Quaternion m_rot = Quaternion.identity;
    public float getRotSpeed { get { return m_fRotSpeed; } }
    
    public float getOrgMoveSpeed { get { return m_fOrgMoveSpeed; } }
    public void SetOrgMoveSpeed(float _fspeed) { m_fOrgMoveSpeed = _fspeed; }

    public float getAddMoveSpeed { get { return m_fAddMoveSpeed; } }
    public void SetAddMoveSpeed(float _fspeed) { m_fAddMoveSpeed = _fspeed; }

    /// <summary>
    /// Example: an original speed of 3 and an added speed of -5 give 0, not -2, so a slow effect
    /// can stop a unit but never reverse it.
    /// </summary>
    public float getMoveSpeed { get { return m_fOrgMoveSpeed + m_fAddMoveSpeed < 0.0f ? 0.0f : m_fOrgMoveSpeed + m_fAddMoveSpeed; } }

    public virtual void SetPos(Vector3 _curPos) { m_curPos = _curPos; }

    public Quaternion getRot { get { return m_rot; } }
    public Vector3 getPos { get { return m_curPos; } }
    public Vector3 getDelta { get { return m_delta; } }
    /// <summary>
    /// Sets the delta to straight down (0,-1,0) instead of zero.
    /// </summary>
    public void ResetDelta()
    {
        m_delta.x = 0.0f;
        m_delta.y = -1.0f;
        m_delta.z = 0.0f;
    }
    public virtual void Stop() { m_isStop = true; }
    public virtual void Start() { m_isStop = false; }
    public bool isStop { get { return m_isStop; } }

    public Vector3 getTarget { get { return m_target; } }

    public virtual void SetTarget(Vector3 pos) { m_target = pos; }

    public virtual void Update() {
    }
    public virtual void OnDrawGizmos() {
    }


    /// <summary>
    /// Quaternion.Slerp clamps rotSpeed to 0..1, so it is the fraction of the remaining turn done
    /// in one call. Only the x (pitch) Euler angle of the result is kept. A zero direction leaves
    /// the rotation unchanged.
    /// </summary>
    public static Quaternion GetRotateX(Quaternion curRot, Vector3 dir, float rotSpeed)
    {
        if (dir == Vector3.zero) return curRot;

        Quaternion tempRot = Quaternion.Slerp(curRot, Quaternion.LookRotation(dir), rotSpeed);
        Vector3 eulerAngle = tempRot.eulerAngles;
        eulerAngle.y = 0;
        eulerAngle.z = 0;

        return Quaternion.Euler(eulerAngle);
    }

    /// <summary>
    /// Same as GetRotateX, but keeps only the y (yaw) angle, so the result turns around the
    /// vertical axis only. Example: with rotSpeed 10 * 0.02 = 0.2, each call closes about a fifth
    /// of the remaining turn.
    /// </summary>
    public static Quaternion GetRotateY(Quaternion curRot, Vector3 dir, float rotSpeed)
    {
        if (dir == Vector3.zero) return curRot;

        Quaternion tempRot = Quaternion.Slerp(curRot, Quaternion.LookRotation(dir), rotSpeed);
        Vector3 eulerAngle = tempRot.eulerAngles;
        eulerAngle.x = 0;
        eulerAngle.z = 0;

        return Quaternion.Euler(eulerAngle);
    }

    public static Quaternion GetLookRotateY(Vector3 curPos, Vector3 targetPos)
    {
        Vector3 tempdir = (targetPos - curPos).normalized;
        // Returns identity, not the current facing, when the target is straight above or below the
        // position or at the same point, because LookRotation would have no usable horizontal
        // direction.
        if (tempdir.x == 0.0f && tempdir.z == 0.0f)
            return Quaternion.identity;

        Quaternion tempRot = Quaternion.LookRotation((targetPos - curPos).normalized);
        Vector3 eulerAngle = tempRot.eulerAngles;
        eulerAngle.x = 0;
        eulerAngle.z = 0;

        return Quaternion.Euler(eulerAngle);
    }

    /// <summary>
    /// Keeps all three Euler angles, so the result can also pitch and roll. A rotSpeed of 1 or more
    /// turns all the way at once.
    /// </summary>
    public static Quaternion GetLookRotate(Quaternion curRot, Vector3 dir, float rotSpeed)
    {
        if (dir == Vector3.zero) return curRot;

        Quaternion tempRot = Quaternion.Slerp(curRot, Quaternion.LookRotation(dir), rotSpeed);
        Vector3 eulerAngle = tempRot.eulerAngles;

        return Quaternion.Euler(eulerAngle);
    }

    public static Quaternion GetLookRotate(Quaternion curRot, Quaternion dir, float rotSpeed)
    {
        Quaternion tempRot = Quaternion.Slerp(curRot, dir, rotSpeed);
        Vector3 eulerAngle = tempRot.eulerAngles;

        return Quaternion.Euler(eulerAngle);
    }
}

/// <summary>
/// Moves along 10 points sampled on a curve from the current position to the target, with a control
/// point raised above their midpoint, so the path bows upward.
/// </summary>
public class TargetCurveMover : Mover
{
    private Vector3[] m_path = null;
    private int m_iPathIndex = 0;

    public override void SetTarget(Vector3 _target)
    {
        // The curve starts from getPos, so SetPos must be called before SetTarget, or the arc
        // begins at the old position.
        m_target = _target;
        m_iPathIndex = 0;
        m_path = new Vector3[10];

        //베이지어 곡선의 중간점 구하기
        Vector3 c = (getPos + m_target) * 0.5f;
        //베지어 곡선의 중간점을 높혀줌
        float fdis = MathUtil.GetDistance(getPos, m_target) * 0.5f;
        // The control point is lifted by half of what MathUtil.GetDistance returns for start and
        // target, so longer shots arc higher.
        c += Vector3.up * fdis;

        // The samples use t = 0.1, 0.2, ... 1.0, so the start point itself is not among them.
        for (int i = 0; i < 10; i++) m_path[i] = MathUtil.GetBezier3(getPos, c, m_target, (i + 1) * 0.1f);

        // The first sample becomes the immediate target, and m_iPathIndex tracks which sample is
        // being approached.
        m_target = m_path[0];

    }

    public override void Update()
    {
        if (isStop == true) return;

        float step = getMoveSpeed * Time.deltaTime;
        Vector3 dir = m_target - getPos;
        // A step shorter than the distance moves along the segment. Otherwise the mover snaps onto
        // the sample and moves on to the next one.
        if (step < dir.magnitude)
        {
            m_delta = dir.normalized * step;
            // A rotSpeed of 10 is clamped to 1 by Slerp, so the facing snaps to the direction of
            // travel each frame.
            m_rot = Mover.GetLookRotate(getRot, (getPos + m_delta - getPos).normalized, 10.0f);
            SetPos(getPos + m_delta);
        }
        else
        {
            m_delta = dir;
            m_rot = Mover.GetLookRotate(getRot, (getPos + m_delta - getPos).normalized, 10.0f);

            SetPos(getPos + m_delta);
            m_iPathIndex++;
            // After the tenth sample is reached the index equals the length, and the mover stops
            // at the last point.
            if (m_path.Length > m_iPathIndex) m_target = m_path[m_iPathIndex]; else Stop();
        }
    }

    public override void OnDrawGizmos()
    {
        if (m_path == null) return;

        for (int i = 0; i < m_path.Length; i++)
        {
            Gizmos.color = Color.cyan;
            Gizmos.DrawWireSphere(m_path[i], 0.1f);
        }
    }
}

public class TargetMover : Mover
{
    /// <summary>
    /// When false, the target and the current height are both forced to 0, so movement stays on the
    /// y = 0 plane. The stored target's y stays changed afterward.
    /// </summary>
    public bool isUseY = false;
    public override void SetTarget(Vector3 _target)
    {
        base.SetTarget(_target);
    }

    public override void Update()
    {
        if (isStop == true) return;

        // The step is the distance allowed this frame. Reaching or passing the target snaps onto
        // it and stops.
        float step = getMoveSpeed * Time.deltaTime;


        Vector3 curPos = getPos;
        if (isUseY == false)
        {
            m_target.y = 0;
            curPos.y = 0;
        }
        Vector3 dir = m_target - curPos;
        if (step < dir.magnitude)
        {
            m_delta = dir.normalized * step;
            SetPos(curPos + m_delta);
        }
        else
        {
            m_delta = dir;
            SetPos(curPos + m_delta);
            Stop();
        }
    }
}

public class TargetNavPathMover : Mover
{
    private int m_iPathIndex = 0;
    protected UnityEngine.NavMeshPath m_NaviPath = new UnityEngine.NavMeshPath();

    /// <summary>
    /// The path is computed when Start is called, from the current position to the target set
    /// earlier, so SetPos and SetTarget must come first.
    /// </summary>
    public override void Start()
    {
        base.Start();

        // The area mask 1 limits the path to the NavMesh area in bit 0. If no path is found, the
        // mover stops again right away.
        if (UnityEngine.NavMesh.CalculatePath(getPos, m_target, 1, m_NaviPath) == false)
        {
            Debug.LogError("con't find path : " + m_target);
            Stop();
            return;
        }

        // With one corner or fewer, the mover stays started with the original target as its goal
        // and the index unchanged.
        if (1 >= m_NaviPath.corners.Length)
        {
            Debug.LogError("1 >= tempPath.Length");
            return;
        }

        // Corner 0 is the start of the path, so movement heads for corner 1 first.
        m_iPathIndex = 1;
        m_target = m_NaviPath.corners[m_iPathIndex];
    }

    public override void SetTarget(Vector3 _target)
    {
        base.SetTarget(_target);
    }

    public override void Update()
    {
        if (isStop == true) return;

        float step = getMoveSpeed * Time.deltaTime;

        Vector3 dir = m_target - getPos;
        if (step < dir.magnitude)
        {
            m_delta = dir.normalized * step;
            SetPos(getPos + m_delta);
        }
        else
        {
            m_delta = dir;
            SetPos(getPos + dir);
            // Each corner reached advances the target to the next one. After the last corner the
            // mover stops.
            m_iPathIndex++;

            if (m_NaviPath.corners.Length > m_iPathIndex)
            {
                m_target = m_NaviPath.corners[m_iPathIndex];
            }
            else
            {
                Stop();
            }
        }
    }
    public override void OnDrawGizmos()
    {
        base.OnDrawGizmos();

        foreach (Vector3 v in m_NaviPath.corners)
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawSphere(v, 0.1f);
        }
    }

}
