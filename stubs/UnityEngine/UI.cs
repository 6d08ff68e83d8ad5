// Stand-in for Unity's UnityEngine.UI components (Button, Text, Image, Toggle, InputField) (engine not available here).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        string m_text = "";
        public string text { get => m_text; set => m_text = value ?? ""; }
    }

    public class Image : Graphic
    {
        float m_fillAmount = 1f;
        public Sprite sprite;
        public float fillAmount { get => m_fillAmount; set => m_fillAmount = Mathf.Clamp01(value); }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        // The stand-in's input entry point: what a user's click on the button does.
        public void Press()
        {
            // Only this button's own interactable flag and active state are checked, unlike Unity,
            // where a parent CanvasGroup that disallows interaction also blocks the click.
            if (!interactable || !isActiveAndEnabled) return;
            try { onClick.Invoke(); } catch (System.Exception e) { Debug.LogException(e); }
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool m_isOn;
        public bool isOn
        {
            get => m_isOn;
            set { if (m_isOn == value) return; m_isOn = value; onValueChanged.Invoke(value); }
        }
    }

    public class InputField : Selectable
    {
        string m_text = "";
        public string text { get => m_text; set => m_text = value ?? ""; }
    }
}
