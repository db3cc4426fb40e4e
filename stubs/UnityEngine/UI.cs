// Stand-in for Unity's UI (UnityEngine.UI): Text, Image and the Selectables (Button, Toggle, Slider,
// Dropdown, InputField) as plain MonoBehaviours holding their values and firing onValueChanged on real changes.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic
    {
        string value = "";
        public string text { get { return value; } set { this.value = value ?? ""; } }
        public int fontSize { get; set; } = 14;
    }

    public class Image : Graphic { }

    public class Selectable : MonoBehaviour, ISelectHandler, IDeselectHandler
    {
        /// <summary>
        /// A plain property here: clearing it neither deselects the object nor changes its look, as
        /// Unity's setter does.
        /// </summary>
        public bool interactable { get; set; } = true;
        internal bool usable { get { return isActiveAndEnabled && interactable; } }

        public virtual void Select()
        {
            EventSystem system = EventSystem.current;
            if (system == null || system.alreadySelecting) return;
            system.SetSelectedGameObject(gameObject);
        }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }

        /// <summary>Automatic navigation: the nearest usable Selectable lying below this one, or null.</summary>
        public Selectable FindSelectableOnDown()
        {
            Vector3 here = transform.position;
            Selectable best = null;
            float bestDistance = float.MaxValue;
            foreach (Selectable s in Engine.FindObjectsOfType<Selectable>())
            {
                Vector3 d = s.transform.position - here;
                // Any usable Selectable lower than this one qualifies, and the nearest one wins.
                // Unity also weighs how closely a candidate lies in the downward direction and
                // follows the navigation mode.
                if (s == this || !s.usable || d.y >= 0f || d.sqrMagnitude >= bestDistance) continue;
                best = s; bestDistance = d.sqrMagnitude;
            }
            return best;
        }
    }

    public class Button : Selectable, ISubmitHandler
    {
        public UnityEvent onClick { get; set; } = new UnityEvent();
        public virtual void OnSubmit(BaseEventData eventData) { if (usable) onClick.Invoke(); }
    }

    public class Toggle : Selectable, ISubmitHandler
    {
        bool on;
        public UnityEvent<bool> onValueChanged { get; set; } = new UnityEvent<bool>();
        public bool isOn
        {
            get { return on; }
            set { if (value == on) return; on = value; onValueChanged.Invoke(value); }
        }
        public virtual void OnSubmit(BaseEventData eventData) { if (usable) isOn = !isOn; }
    }

    public class Slider : Selectable
    {
        float current, min, max = 1f;
        public UnityEvent<float> onValueChanged { get; set; } = new UnityEvent<float>();
        public float minValue { get { return min; } set { if (value == min) return; min = value; this.value = current; } }
        public float maxValue { get { return max; } set { if (value == max) return; max = value; this.value = current; } }
        /// <summary>Values are rounded to whole numbers.</summary>
        public bool wholeNumbers { get; set; }
        public float value
        {
            get { return current; }
            set
            {
                float v = Mathf.Clamp(wholeNumbers ? Mathf.Round(value) : value, min, max);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Dropdown : Selectable
    {
        [Serializable]
        public class OptionData { public string text; }

        int current;
        List<OptionData> optionList = new List<OptionData>();
        public UnityEvent<int> onValueChanged { get; set; } = new UnityEvent<int>();
        public List<OptionData> options { get { return optionList; } set { optionList = value; RefreshShownValue(); } }
        /// <summary>Clamped to the options; with no options a new value is ignored.</summary>
        public int value
        {
            get { return current; }
            set
            {
                if (optionList.Count == 0) return;
                int v = Mathf.Clamp(value, 0, optionList.Count - 1);
                if (v == current) return;
                current = v;
                RefreshShownValue();
                onValueChanged.Invoke(v);
            }
        }
        /// <summary>No caption or list is drawn here, so these have nothing to update.</summary>
        public void RefreshShownValue() { }
        public void Hide() { }
    }

    public class InputField : Selectable
    {
        string value = "";
        bool focused, activateNextUpdate;
        public string text { get { return value; } set { this.value = value ?? ""; } }
        /// <summary>Becomes true in the LateUpdate after the field is selected, as in Unity.</summary>
        public bool isFocused { get { return focused; } }
        public override void OnSelect(BaseEventData eventData) { activateNextUpdate = true; }
        public override void OnDeselect(BaseEventData eventData) { focused = activateNextUpdate = false; }
        void LateUpdate() { if (activateNextUpdate) { activateNextUpdate = false; focused = true; } }
        void OnDisable() { focused = activateNextUpdate = false; }
    }
}
