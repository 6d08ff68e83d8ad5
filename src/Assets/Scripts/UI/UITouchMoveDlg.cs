/*
 * Lets the player pick the camera drag level, one toggle per level. The choice is saved as
 * "movedelta" in ObscuredPrefs, with 2 as the default, and InputActionMgr is told to reload it at
 * once. After every change, all toggles are redrawn from the saved value, so they act as one radio
 * group.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

// Drag speed of the battle camera: the "movedelta" level InputActionMgr.ResetDelta reads (0 slow .. 4 fast).
public class UITouchMoveDlg : UIBaseDlg
{
    public Button btnClose;
    public Toggle[] toggleDelta;    // one per level

    /// <summary>
    /// Set while ResetToggle changes isOn. This makes the onValueChanged events it fires return
    /// early instead of saving again and recursing.
    /// </summary>
    private bool m_isReset = false;

    public override void Open()
    {
        base.Open();

        ResetToggle();
    }

    void ResetToggle()
    {
        // A stored level with no toggle, such as 7 with five toggles, leaves every toggle off.
        int level = ObscuredPrefs.GetInt("movedelta", 2);

        m_isReset = true;
        for (int i = 0; i < toggleDelta.Length; ++i)
        {
            toggleDelta[i].isOn = (i == level);
        }
        m_isReset = false;
    }

    void OnChange_Delta(int _level, bool _isOn)
    {
        if (m_isReset)
            return;

        if (_isOn)
        {
            ObscuredPrefs.SetInt("movedelta", _level);
            ObscuredPrefs.Save();

            InputActionMgr.Instance.ResetDelta();
        }

        // This also runs for "off" events. Switching off the selected level's toggle puts it back
        // on, so one level always stays selected.
        ResetToggle();
    }

    void Awake()
    {
        if (null != btnClose)
        {
            btnClose.onClick.AddListener(SoundMgr.Instance.PlayBtnSound);
            btnClose.onClick.AddListener(Close);
        }

        for (int i = 0; i < toggleDelta.Length; ++i)
        {
            // The copy matters because a for loop variable is shared across iterations. Without
            // it, every lambda would see the final i.
            int level = i;
            toggleDelta[i].onValueChanged.AddListener((bool _isOn) => OnChange_Delta(level, _isOn));
        }
    }
}
