/*
 * Keeps a SpawnData record in step with a scene object: Init takes the record and moves the
 * transform to its stored position. ResetData writes the current position and Y rotation back into
 * the record.
 */
using UnityEngine;

public class SpawnObject : MonoBehaviour 
{
    public SpawnData m_spawnData;
    public GameObject obj;

    public void ResetData()
    {
        m_spawnData.pos = transform.position;
        m_spawnData.rot = transform.rotation.eulerAngles.y;
    }

    public void Init(SpawnData _spawnData)
    {
        m_spawnData = _spawnData;
        transform.position = _spawnData.pos;

        if (m_spawnData.spawnType == eSPAWN_OBJ_TYPE.NONE)
        {
            return;
        }
        else if (m_spawnData.spawnType == eSPAWN_OBJ_TYPE.OBJECT)
        {
        }
        else
        {
            // Any spawn type other than NONE and OBJECT gets a child built from the "pos"
            // resource, parented to this transform.
            obj = ResUtil.CreateGameObject("pos", transform);
        }
    }

    private void OnDrawGizmos()
    {
        if (m_spawnData == null)
        {
            return;
        }
    }
}
