// Stand-in for Unity's event system (UnityEngine.EventSystems): selection, the handler interfaces and a
// StandaloneInputModule that turns a Submit press into OnSubmit on the selected object.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

    /// <summary>
    /// The event system argument is dropped, while Unity's BaseEventData keeps it and exposes the
    /// current input module and selected object through it.
    /// </summary>
    public class BaseEventData { public BaseEventData(EventSystem eventSystem) { } }

    public class EventSystem : MonoBehaviour
    {
        static readonly List<EventSystem> systems = new List<EventSystem>();
        GameObject selected;
        bool selecting;
        public bool sendNavigationEvents = true;

        /// <summary>The first enabled EventSystem (null when none is enabled).</summary>
        public static EventSystem current
        {
            get { systems.RemoveAll(s => !s || !s.isActiveAndEnabled); return systems.Count > 0 ? systems[0] : null; }
        }
        public GameObject currentSelectedGameObject { get { return selected; } }
        internal bool alreadySelecting { get { return selecting; } }

        void OnEnable() { if (!systems.Contains(this)) systems.Add(this); }
        void OnDisable() { systems.Remove(this); }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (selecting) { Debug.LogError("Attempting to select " + selected + " while already selecting an object."); return; }
            if (selected == this.selected) return;
            selecting = true;
            BaseEventData data = new BaseEventData(this);
            foreach (IDeselectHandler h in Handlers<IDeselectHandler>(this.selected)) Run(() => h.OnDeselect(data));
            this.selected = selected;
            foreach (ISelectHandler h in Handlers<ISelectHandler>(selected)) Run(() => h.OnSelect(data));
            selecting = false;
        }

        /// <summary>The handlers on go, skipping disabled or inactive behaviours (as Unity's ExecuteEvents does).</summary>
        internal static List<T> Handlers<T>(GameObject go)
        {
            if (go == null) return new List<T>();
            return go.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToList();
        }
        internal static void Run(Action handler)
        {
            try { handler(); } catch (Exception e) { Debug.LogException(e); }
        }
    }

    [RequireComponent(typeof(EventSystem))]
    public class StandaloneInputModule : MonoBehaviour
    {
        public string horizontalAxis { get; set; } = "Horizontal";
        public string verticalAxis { get; set; } = "Vertical";
        public string submitButton { get; set; } = "Submit";

        /// <summary>
        /// Only a Submit press reaches handlers here; Unity's module also sends move events from
        /// the two axes, cancel events and pointer events.
        /// </summary>
        void Update()
        {
            EventSystem system = GetComponent<EventSystem>();
            if (system == null || system != EventSystem.current || !system.sendNavigationEvents) return;
            GameObject selected = system.currentSelectedGameObject;
            if (selected == null || !Input.GetButtonDown(submitButton)) return;
            BaseEventData data = new BaseEventData(system);
            foreach (ISubmitHandler h in EventSystem.Handlers<ISubmitHandler>(selected)) EventSystem.Run(() => h.OnSubmit(data));
        }
    }
}
