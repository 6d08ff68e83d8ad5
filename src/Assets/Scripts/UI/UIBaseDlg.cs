using UnityEngine;

/// <summary>
/// A dialog shown by activating its object and hidden by deactivating it.
/// </summary>
public class UIBaseDlg : MonoBehaviour
{
    public bool isOpen
    {
        get { return gameObject.activeSelf; }
    }

    public virtual void Open()
    {
        gameObject.SetActive(true);
    }

    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}
