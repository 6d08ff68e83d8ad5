/*
 * Static helpers for loading assets from Unity's Resources folders, creating prefab instances and
 * working on transform hierarchies. The object-creating path runs from CreateGameObject with a
 * parent, to the plain CreateGameObject that loads and instantiates, and then to SetAttach, which
 * parents the new object and resets its local transform. Each loader checks for a null or empty
 * path, casts the result of Resources.Load to the wanted type, and logs an error and returns null
 * when either step fails. The other helpers search, destroy or relayer the children of a
 * transform, or build a Resources-relative path from an asset path.
 */
using UnityEngine;

public class ResUtil
{
    public static GameObject CreateGameObject(string _path, Transform parent)
    {
        // The parent is checked before anything is loaded, so a missing parent creates no object.
        if (null==parent)
        {
            Debug.LogError("ResUtil::CreateGameObject()[ transfrom == null ] path : " + _path);
            return null;
        }

        GameObject goIns = CreateGameObject(_path);
        if (null == goIns)
            return null;

        // The new instance is placed at the parent's origin, with no rotation and unit scale.
        SetAttach(goIns.transform, parent);

        return goIns;
    }

    public static GameObject CreateGameObject(string _path)
    {
        GameObject goRes = LoadGameObject(_path);
        if (null==goRes)
        {
            Debug.LogError("ResUtil::CreateGameObject() LoadGameObject [ goRes == null ] path : " + _path);
            return null;
        }

        // The instance is a copy of the loaded prefab and is active in the scene. Callers own it
        // and must destroy it.
        GameObject goIns = GameObject.Instantiate(goRes);
        if (null==goIns)
        {
            Debug.LogError("ResUtil::CreateGameObject() Instantiate [ null == goIns ] path : " +_path);
            return null;
        }

        return goIns;
    }

    public static GameObject LoadGameObject(string _path)
    {
        if (null == _path || 0==_path.Length)
        {
            Debug.LogError("ResUtil::LoadGameObject() [ null == _path ]");
            return null;
        }

        // The `as` cast gives null both when nothing is found at the path and when the asset found
        // is not a GameObject, and both cases are logged the same way.
        GameObject goRes = Resources.Load(_path) as GameObject;
        if (null == goRes)
        {
            Debug.LogError("ResUtil::LoadGameObject() [ null == GameObject ] : " + _path);
            return null;
        }

        return goRes;
    }

    public static Texture Loadtexture(string _path)
    {
        if (null == _path || 0 == _path.Length)
        {
            Debug.LogError("ResUtil::Loadtexture() [ null == _path ]");
            return null;
        }

        Texture temp = Resources.Load(_path) as Texture;
        if (null == temp)
        {
            Debug.LogError("ResUtil::Loadtexture() [ null == Texture ] : " + _path);
            return null;
        }

        return temp;
    }

    public static AudioClip LoadAudioClip(string _path)
    {
        if (null == _path || 0 == _path.Length)
        {
            Debug.LogError("ResUtil::LoadAudioClip() [ null == _path ]");
            return null;
        }

        AudioClip temp = Resources.Load(_path) as AudioClip;
        if (null == temp)
        {
            Debug.LogError("ResUtil::LoadAudioClip() [ null == AudioClip ] : " + _path);
            return null;
        }

        return temp;
    }

    public static Material LoadMaterial(string _path)
    {
        if (null == _path || 0 == _path.Length)
        {
            Debug.LogError("ResUtil::LoadMaterial() [ null == _path ]");
            return null;
        }

        Material temp = Resources.Load(_path) as Material;
        if (null == temp)
        {
            Debug.LogError("ResUtil::LoadMaterial() [ null == Material ] : " + _path);
            return null;
        }

        return temp;
    }

    public static TextAsset LoadTextAsset(string _path)
    {
        if (null == _path || 0 == _path.Length)
        {
            Debug.LogError("ResUtil::LoadTextAsset() [ null == _path ]");
            return null;
        }

        // The type is passed to Resources.Load, so an asset of another type with the same path is
        // not picked up in place of the TextAsset.
        TextAsset temp = Resources.Load(_path, typeof(TextAsset)) as TextAsset;
        if (null == temp)
        {
            Debug.LogError("ResUtil::LoadTextAsset() [ null == TextAsset ] : " + _path);
            return null;
        }

        return temp;
    }

    public static Sprite LoadSprite(string strPath)
    {
        // An empty or null path returns null here without logging, unlike the other loaders.
        if (null == strPath || 0 == strPath.Length)
        {
            return null;
        }

        Sprite temp = Resources.Load<Sprite>(strPath);
        if (null == temp)
        {
            Debug.LogError("ResUtil::LoadSprite() [ null == Sprite ] : " + strPath);
            return null;
        }

        return temp;
    }

    public static void SetAttach(Transform tChild, Transform tParent)
    {
        if (null==tChild)
        {
            Debug.LogError("ResUtil::SetAttach() [ null == tChild ]");
            return;
        }

        // SetParent keeps the world position by default, so the local values are overwritten right
        // after to snap the child onto the parent.
        tChild.SetParent(tParent);
        tChild.localPosition = Vector3.zero;
        tChild.localRotation = Quaternion.identity;
        tChild.localScale = Vector3.one;
    }

    public static void SetAttach(Transform tChild, Transform tParent, Vector3 tLocalPosition, Vector3 tLocalScale)
    {
        if (null == tChild)
        {
            Debug.LogError("ResUtil::SetAttach() [ null == tChild ]");
            return;
        }

        tChild.SetParent(tParent);
        tChild.localPosition = tLocalPosition;
        tChild.localRotation = Quaternion.identity;
        tChild.localScale = tLocalScale;
    }

    /// <summary>
    /// Keeps only the path segments after the first segment named "resources", matched after
    /// lowercasing, and appends strName, which keeps its case. Example:
    /// "Assets/Resources/Prefab/Unit" with "Orc" gives "prefab/unit/Orc". If no segment matches,
    /// only strName is returned.
    /// </summary>
    public static string GetEditSelectResPath(string sourcePath, string strName)
    {
        string strReturn = string.Empty;
        // Lowercasing lets "Resources" match in any case, but the segments that are returned are
        // lowercased too.
        sourcePath = sourcePath.ToLower();
        string[] strTokens = sourcePath.Split('/');
        bool bCheck = false;
        foreach (string strToken in strTokens)
        {
            if (true == bCheck)
            {
                strReturn += strToken + "/";
            }

            if (0 == strToken.CompareTo("resources"))
            {
                bCheck = true;
            }
        }
        strReturn += strName;

        return strReturn;
    }

    /// <summary>
    /// Depth-first search that checks a node before its children and returns the first transform,
    /// _trn included, whose name matches exactly, or null.
    /// </summary>
    public static Transform FindName(Transform _trn,string _name)
    {
        if (_trn.name == _name)
            return _trn;

        for (int i=0;i< _trn.childCount;i++)
        {
            Transform childTrn = FindName(_trn.GetChild(i), _name);
            if (childTrn != null)
                return childTrn;
        }
        return null;
    }

    public static void DestroyChild(Transform _trn)
    {
        if (null == _trn)
            return;

        for(int i=0;i< _trn.childCount;i++)
        {
            Transform child = _trn.GetChild(i);
            if (null == child)
                continue;

            // Destroy is deferred until the end of the frame, so childCount and the indices stay
            // stable while this loop runs.
            GameObject.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Sets the layer on every descendant through recursion, but not on _trn itself. A layer name
    /// that does not exist gives NameToLayer's -1.
    /// </summary>
    public static void SetChildLayer(Transform _trn, string _str)
    {
        if (null == _trn)
            return;

        for (int i = 0; i < _trn.childCount; i++)
        {
            Transform child = _trn.GetChild(i);
            if (null == child)
                continue;

            child.gameObject.layer = LayerMask.NameToLayer(_str);

            SetChildLayer(child, _str);
        }
    }
}
