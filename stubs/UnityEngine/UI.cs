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
        Color col = Color.white;
        Material mat;
        bool raycast = true;
        public virtual Color color { get { return col; } set { col = value; } }
        public virtual Material material { get { return mat; } set { mat = value; } }
        public bool raycastTarget { get { return raycast; } set { raycast = value; } }
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        Sprite spr;
        float fill = 1f;
        Type kind;
        public Sprite sprite { get { return spr; } set { spr = value; } }
        public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
        public Type type { get { return kind; } set { kind = value; } }
        public void SetNativeSize() { }
    }

    public class Text : MaskableGraphic
    {
        string txt = "";
        int size = 14;
        public virtual string text { get { return txt; } set { txt = value ?? ""; } }
        public int fontSize { get { return size; } set { size = value; } }
    }

    public class Selectable : UIBehaviour
    {
        bool inter = true;
        public bool interactable { get { return inter; } set { inter = value; } }
        // Also false under a CanvasGroup that is not interactable, as in Unity.
        public bool IsInteractable()
        {
            if (!inter) return false;
            for (Transform t = transform; !(t is null); t = t.parent)
                if (t.gameObject.Own(typeof(CanvasGroup)) is CanvasGroup g && g.enabled && !g.interactable) return false;
            return true;
        }
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        ButtonClickedEvent click = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return click; } set { click = value; } }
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
            set { grp = value; if (on && grp != null && isActiveAndEnabled) grp.TurnOffOthers(this, true); }
        }
        public bool isOn { get { return on; } set { Set(value, true); } }
        public void SetIsOnWithoutNotify(bool value) { Set(value, false); }

        // Turning one on turns the others of its group off (their events first); a group that does not allow
        // switching off keeps its last toggle on. Only active toggles take part in a group, as in Unity.
        void Set(bool value, bool notify)
        {
            if (on == value) return;
            bool inGroup = grp != null && isActiveAndEnabled;
            if (!value && inGroup && !grp.allowSwitchOff && !grp.AnyOtherOn(this)) return;
            on = value;
            if (value && inGroup) grp.TurnOffOthers(this, notify);
            if (notify) onValueChanged.Invoke(on);
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        bool switchOff;
        public bool allowSwitchOff { get { return switchOff; } set { switchOff = value; } }

        IEnumerable<Toggle> Members()
        {
            foreach (MonoBehaviour mb in Engine.Behaviours())
                if (mb is Toggle t && !t.destroyed && ReferenceEquals(t.group, this) && t.isActiveAndEnabled) yield return t;
        }
        internal bool AnyOtherOn(Toggle me)
        {
            foreach (Toggle t in Members()) if (t != me && t.isOn) return true;
            return false;
        }
        internal void TurnOffOthers(Toggle me, bool notify)
        {
            foreach (Toggle t in new List<Toggle>(Members()))
                if (t != me && t.isOn) { if (notify) t.isOn = false; else t.SetIsOnWithoutNotify(false); }
        }
        public bool AnyTogglesOn() { foreach (Toggle t in Members()) if (t.isOn) return true; return false; }
    }

    public class InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        OnChangeEvent change = new OnChangeEvent();
        string txt = "";
        public OnChangeEvent onValueChanged { get { return change; } set { change = value; } }
        public string text
        {
            get { return txt; }
            set { value = value ?? ""; if (txt == value) return; txt = value; change.Invoke(txt); }
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        SliderEvent change = new SliderEvent();
        float min, max = 1f, val;
        public SliderEvent onValueChanged { get { return change; } set { change = value; } }
        public float minValue { get { return min; } set { min = value; } }
        public float maxValue { get { return max; } set { max = value; } }
        public float value
        {
            get { return val; }
            set { value = Mathf.Clamp(value, min, max); if (val == value) return; val = value; change.Invoke(val); }
        }
    }

    public class GraphicRaycaster : BaseRaycaster
    {
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) { }
    }

    public abstract class LayoutGroup : UIBehaviour { }
    public class GridLayoutGroup : LayoutGroup { }
    public class VerticalLayoutGroup : LayoutGroup { }
    public class HorizontalLayoutGroup : LayoutGroup { }

    public class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
