/*
 * Holds the Play scene's dialogs. Awake registers the singleton, hides the info, result and
 * touch-move dialogs, and leaves only the ready dialog open.
 */
using UnityEngine;

// the Play scene's UI: its dialogs and camera
public class UIPlayBattleDlg : MonoSingletonBase<UIPlayBattleDlg>
{
    public UIQuickSlotDlg quickDlg;
    public UIPlayInfoDlg playInfoDlg;
    public UIReadyDlg readyDlg;
    public UIResultDlg resultDlg;
    public UITouchMoveDlg touchMoveDlg;

    public Camera uiCamera;

    public override void Awake()
    {
        base.Awake();

        playInfoDlg.Close();
        resultDlg.Close();
        touchMoveDlg.Close();
        readyDlg.Open();
    }
}
