// Stand-in for Unity's UnityEngine.UI (no Unity here): Graphic/Image/Text, Selectable/Button/Toggle/ToggleGroup/InputField/Slider,
// GraphicRaycaster (hits nothing) and the layout types as plain components. Nothing is drawn; state is kept for the host to show.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        Color col = new Color(1, 1, 1);
        Material mat;
        public virtual Color color { get { return col; } set { col = value; } }
        public virtual Material material { get { return mat; } set { mat = value; } }
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        Sprite spr;
        float fill = 1f;
        public Sprite sprite { get { return spr; } set { spr = value; } }
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
        public void SetNativeSize() { }
    }

    public class Text : MaskableGraphic
    {
        string txt = "";
        public virtual string text { get { return txt; } set { txt = value ?? ""; } }
    }

    public class Selectable : UIBehaviour
    {
        bool inter = true;
        public bool interactable { get { return inter; } set { inter = value; } }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        ButtonClickedEvent click = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return click; } }
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;
        ToggleGroup grp;

        public ToggleGroup group
        {
            get { return grp; }
            set { grp = value; if (on && grp != null && isActiveAndEnabled) grp.TurnOffOthers(this); }
        }

        // Turning one on turns the others of its group off (their events first); the group keeps its last toggle on
        // unless the scene set allowSwitchOff (Unity's default is false). Only active toggles take part in a group, as in Unity.
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                bool inGroup = grp != null && isActiveAndEnabled;
                if (!value && inGroup && !grp.allowSwitchOff && !grp.AnyOtherOn(this)) return;
                on = value;
                if (value && inGroup) grp.TurnOffOthers(this);
                onValueChanged.Invoke(on);
            }
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
        List<Toggle> Members()
        {
            List<Toggle> list = new List<Toggle>();
            foreach (MonoBehaviour mb in Engine.Behaviours())
                if (mb is Toggle t && !t.destroyed && ReferenceEquals(t.group, this) && t.isActiveAndEnabled) list.Add(t);
            return list;
        }
        internal bool AnyOtherOn(Toggle me) { return Members().Exists(t => t != me && t.isOn); }
        internal void TurnOffOthers(Toggle me) { foreach (Toggle t in Members()) if (t != me && t.isOn) t.isOn = false; }
    }

    public class InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        OnChangeEvent change = new OnChangeEvent();
        string txt = "";
        public OnChangeEvent onValueChanged { get { return change; } }
        public string text
        {
            get { return txt; }
            set { value = value ?? ""; if (txt == value) return; txt = value; change.Invoke(txt); }
        }
    }

    public class Slider : Selectable
    {
        float val;
        public float value { get { return val; } set { val = Mathf.Clamp01(value); } }
    }

    public class GraphicRaycaster : UIBehaviour
    {
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) { }
    }

    public class GridLayoutGroup : UIBehaviour { }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
