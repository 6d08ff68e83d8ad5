using UnityEngine;
using UnityEngine.UI;

public class UIEquipSlot : MonoBehaviour
{
    public Image imgIcon;

    /// <summary>
    /// _inven must be non-null with an item record. Close only hides the icon and leaves the last
    /// sprite in place.
    /// </summary>
    public void Open( InvenData _inven )
    {
        imgIcon.gameObject.SetActive(true);
        imgIcon.sprite = ResUtil.LoadSprite(_inven.getItemRecord.icon);
    }

    public void Close()
    {
        imgIcon.gameObject.SetActive(false);
    }

	// Use this for initialization
	void Start()
    {
	    
	}
	
	// Update is called once per frame
	void Update()
    {
	
	}
}
