using UnityEngine;
using UnityEngine.EventSystems;

public class UIDragControl : MonoBehaviour
{
  /// <summary>
  /// inch to cm multiplier
  /// A centimetre is approximately 0.3937 inches
  /// </summary>
  private const float inchToCm = 2.54f;

  /// <summary>
  /// UI ドラッグの閾値（㎝）
  /// </summary>
  private float dragThresholdCM = 0.5f;

  // ドラッグ閾値を設定する
  private void SetDragThreshold()
  {
    if (null == EventSystem.current)
    {
      return;
    }

    // Converts centimetres to pixels, truncated: 0.5 cm at 320 dpi gives 0.5 * 320 / 2.54 = 62.99,
    // so 62. When Screen.dpi is unknown it is 0 and so is the threshold.
    EventSystem.current.pixelDragThreshold = (int)( dragThresholdCM * Screen.dpi / inchToCm );
  }

  private void Awake()
  {
    SetDragThreshold();
  }
}
