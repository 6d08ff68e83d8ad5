/*
 * Per-frame pointer handler for the battle view that tells drags from taps. UpdateLogic starts a
 * gesture when a press misses the UI layer. DownUpdate decides each frame whether the drag is
 * mainly horizontal or vertical, and it pans the camera for horizontal drags. A release counts as
 * a tap only if the pointer stayed within the EventSystem drag threshold and is not over UI;
 * StageInput then runs. Multi-touch, or a press on UI, cancels the gesture through EndEvent.
 * ResetDelta sets the pan speed from a saved level and the screen width.
 */
using UnityEngine;

public class InputActionMgr : XcSingleton<InputActionMgr>
{
    public enum eSTATE
    {
        NONE = 0,
        MOVE_X,
        MOVE_Y,
    };

    UnityEngine.Camera m_camera;
    eSTATE m_eState;
	Vector3 m_mousePos = Vector3.zero;
	Vector3 m_downMousePos = Vector3.zero;
    float m_distance_x;
    float m_distance_y;
    float m_changeTime;
    bool m_isDownEvent;
    bool m_isClickUpEnable = true;
    float m_rate_x = 1.0f;

    /// <summary>
    /// Uses Screen.width at construction, so ResetDelta has to be called again after the level or
    /// the resolution changes.
    /// </summary>
    public InputActionMgr()
    {
        ResetDelta();
    }

    /// <summary>
    /// Maps saved level 0 to 4 (default 2) to 500 to 2500 in steps of 500, then divides by the
    /// screen width. For example, level 2 on a 1080-wide screen gives 1500 / 1080 ≈ 1.39. Any other
    /// level leaves 1.0, which gives a rate of 1 / width.
    /// </summary>
    public void ResetDelta()
    {
        int level = CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("movedelta", 2);
        float screen = 1.0f;
        switch (level)
        {
            case 0:
                screen = 500.0f;
                break;
            case 1:
                screen = 1000.0f;
                break;
            case 2:
                screen = 1500.0f;
                break;
            case 3:
                screen = 2000.0f;
                break;
            case 4:
                screen = 2500.0f;
                break;
        }

        m_rate_x = screen / Screen.width;
    }

    /// <summary>
    /// Casts a ray from the UI camera through the pointer against the UI layer only, up to 6000
    /// units. The camera is fetched lazily from UIPlayBattleDlg, and the method returns false while
    /// the camera is missing.
    /// </summary>
    public bool IsCheckUIRect()
    {  
        if (null == m_camera)
        {
            m_camera = MonoSingletonBase<UIPlayBattleDlg>.Instance.uiCamera;            
        }

        if (null == m_camera)
            return false;

        Ray ray = m_camera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 6000.0f, 1 << LayerMask.NameToLayer("UI")))
        {
            return true;
        }

        return false;
    }

    void EndEvent()
    {
        m_distance_x = 0;
        m_distance_y = 0;
        m_eState = eSTATE.NONE;
        m_isDownEvent = false;
        m_changeTime = 0;
        m_isClickUpEnable = true;
    }

    public void UpdateLogic()
    {
        // Two or more touches, such as a pinch, cancel the gesture on every frame they last.
        if (Input.touchCount > 1)
        {
            EndEvent();
            return;
        }

        // A press that lands on UI cancels the gesture instead of starting one.
        if (Input.GetMouseButtonDown(0))
        {
            if (IsCheckUIRect())
            {
                EndEvent();
                return;
            }

            m_changeTime = 0;
            m_distance_x = 0;
            m_distance_y = 0;
            // m_mousePos follows the pointer each frame to measure per-frame movement, while
            // m_downMousePos stays at the press point for the tap-distance test.
            m_downMousePos = m_mousePos = Input.mousePosition;
            m_isDownEvent = true;
            m_isClickUpEnable = true;
        }

        if (m_isDownEvent == false)
            return;

        DownUpdate();

        // After a drag passes the threshold, the release is ignored and m_isDownEvent stays set
        // until the next press or EndEvent. DownUpdate then does nothing because the button is up.
        if (Input.GetMouseButtonUp(0) && m_isClickUpEnable)
        {
            m_isDownEvent = false;
            if (!IsCheckUIRect())
            {
                StageInput();
            }
        }
    }

    /// <summary>
    /// Adds this frame's absolute x and y movement to the running totals, then picks the axis. The
    /// current axis only changes when the other total is strictly larger; with no axis yet, equal
    /// totals leave it at NONE.
    /// </summary>
    public void DownUpdate()
    {
        if (Input.GetMouseButton(0))
        {
            float x = Mathf.Abs(m_mousePos.x - Input.mousePosition.x);
            float y = Mathf.Abs(m_mousePos.y - Input.mousePosition.y);
            m_distance_x += x;
            m_distance_y += y;
            

            if (m_eState == eSTATE.MOVE_X)
            {
                if (m_distance_x < m_distance_y)
                {
                    m_eState = eSTATE.MOVE_Y;
                }
            }
            else if (m_eState == eSTATE.MOVE_Y)
            {
                if (m_distance_x > m_distance_y)
                {
                    m_eState = eSTATE.MOVE_X;
                    
                }
            }
            else if (m_distance_x > m_distance_y)
            {
                m_eState = eSTATE.MOVE_X;
            }
            else if (m_distance_x < m_distance_y)
            {
                m_eState = eSTATE.MOVE_Y;
            }

            // After 0.2 s of holding, the totals are reset every frame to 10 on the leading axis
            // and 0 on the other. From then on a switch depends on one frame's movement. For
            // example, from x=10 and y=0, a frame moving 3 in x and 14 in y gives 13 < 14, so the
            // state flips to MOVE_Y.
            m_changeTime += Time.deltaTime;
            if (m_changeTime >= 0.2f)
            {
                if (m_distance_x > m_distance_y)
                {
                    m_distance_x = 10;
                    m_distance_y = 0;
                }
                else
                {
                    m_distance_y = 10;
                    m_distance_x = 0;
                }
            }

            Vector3 delta = Input.mousePosition - m_mousePos;

            if (m_eState == eSTATE.MOVE_X)
            {
                // Converts the pixel delta to a frame-rate-scaled pan and negates it so the view
                // follows the finger. For example, 20 px × 1.39 × 0.016 s ≈ 0.44, giving
                // SetCameraMove(-0.44, 0). Vertical drags never move the camera.
                delta.x *= m_rate_x;
                delta.x *= Time.deltaTime;

                MonoSingletonBase<CameraMgr>.Instance.SetCameraMove(-delta.x, 0);
            }

            m_mousePos = Input.mousePosition;

            // Measured from the press point, not from the last frame. Once the threshold is
            // crossed, the release stays disabled until the next press. This needs an active
            // EventSystem.
            if (Vector3.Distance(m_downMousePos, Input.mousePosition) >= UnityEngine.EventSystems.EventSystem.current.pixelDragThreshold)
            {                
                m_isClickUpEnable = false;
            }
            
        }
    }

    public void StageInput()
    {
        
        Vector3 vScreenPos = Input.mousePosition;

        Camera mainCamera = Camera.main;

        if (null == m_camera)
        {
            m_camera = MonoSingletonBase<UIPlayBattleDlg>.Instance.uiCamera;            
        }

        RaycastHit hit;

        Vector3 vWorldPos = m_camera.ScreenToWorldPoint(vScreenPos);

        int k = 0;
        int step = 0;
        // Casts 37 rays from the main camera against TERRAIN, with each ray shifted from the
        // pointer in screen pixels. The first ray goes through the pointer itself. The next 19 sit
        // at radius 16 and 0°, 20°, …, 360°, so 0° and 360° coincide. The last 17 sit at radius 10
        // and 10°, 30°, …, 330°. Every angle is rotated about the z axis starting from the left
        // direction.
        for (int i= 0; i < 37; i++)
        {
            Vector3 addvec = Vector3.zero;            

            if (i != 0)
            {
                if (step == 0)
                {
                    addvec = Quaternion.AngleAxis(k * 20.0f, Vector3.forward) * Vector3.left * 16.0f;
                    k++;
                    if (k >= 19)
                    {
                        k = 0;
                        step = 1;
                    }
                }
                else
                {
                    addvec = Quaternion.AngleAxis(k * 20.0f + 10.0f, Vector3.forward) * Vector3.left * 10.0f;
                    k++;

                }
            }

            Vector3 screen = vScreenPos + addvec;
            Ray ray = mainCamera.ScreenPointToRay(screen); 

            if (Physics.Raycast(ray, out hit, 10000.0f, 1 << LayerMask.NameToLayer("TERRAIN")))
            {
            }
        }
    }
}
