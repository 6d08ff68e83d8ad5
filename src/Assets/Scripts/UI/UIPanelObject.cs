using UnityEngine;

public class UIPanelObject : MonoBehaviour
{
    /// <summary>
    /// This off-screen sentinel is the target used until a real position is set.
    /// </summary>
    private const float kVISIBLE_INVALID_X = -1000000f;

    public GameObject attach;
    protected Vector3 m_targetPos = new Vector3(kVISIBLE_INVALID_X, 0);
    /// <summary>
    /// -1 means not yet known, so the first UpdateLogic always calls SetAttachActive.
    /// </summary>
    private int mIsVisible = -1;
    public bool isVisible
    {
        get { return 1 == mIsVisible; }
    }



	public void Close ()
    {
        gameObject.SetActive(false);
    }

    public void Open()
    {
        // Resetting the target keeps a reopened panel from appearing at its previous entity's
        // position.
        transform.position = m_targetPos = new Vector3(kVISIBLE_INVALID_X, 0);
        gameObject.SetActive(true);
    }
    public bool isOpen
    {
        get { return (gameObject.activeSelf); }
    }

    public void SetAttachActive(bool _isShow)
    {
        attach.SetActive(_isShow);
    }

    public virtual void UpdateLogic()
    {
        // 뷰포트 === 카메라 위치 기준 스크린 좌표

        Camera mainCamera = Camera.main;
        if (null == mainCamera)
        {
            return;
        }

        // 2. 월드좌표를 뷰포트(0.0~1.0)로 변환
        Vector3 viewPos = mainCamera.WorldToViewportPoint(m_targetPos);
        // For a perspective camera, z <= 0 means the point is behind it, while an orthographic
        // camera ignores z. The viewport bounds are exclusive.
        int isVisible = ((mainCamera.orthographic || viewPos.z > 0) && viewPos.x > 0 && viewPos.x < 1 && viewPos.y > 0 && viewPos.y < 1) ? 1 : 0;
        bool bVisible = (isVisible == 1 );

        // While the point is hidden, the panel keeps its last position.
        if (bVisible)
        {
            // 6. UI는 UIRoot 아래에 배치하기 때문에 UI 카메라에게 뷰포트 위치 알려주고 월드 위치 구하는 과정
            viewPos = MonoSingletonBase<UIPanelMgr>.Instance.uiCamera.ViewportToWorldPoint(viewPos);

            // 7. viewPos 스크린 기준의 월드좌표 let 부모(스크린) basePanel의 localPosition > m_uiPanel.transform.localPosition = localPos;
            viewPos = transform.parent.InverseTransformPoint(viewPos);
            viewPos.z = 0f;
            // 8. z값 0 셋팅? 
            transform.localPosition = viewPos;
        }

        // The attach object is toggled only when visibility changes.
        if (this.mIsVisible != isVisible)
        {
            this.mIsVisible = isVisible;
            SetAttachActive(bVisible);
        }
    }
}
