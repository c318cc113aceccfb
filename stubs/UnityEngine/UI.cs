// Stand-in of the game engine's UI (not the real engine): events, selectables, texts, images, toggles, input
// fields, drop-downs, scrollbars, buttons and the event system. Toggle, Dropdown and InputField fire their events
// only when the value changes; the events' setters replace the listeners.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public class UnityEvent<T0>
    {
        readonly List<Action<T0>> auditeurs = new List<Action<T0>>();
        public void AddListener(Action<T0> call) => auditeurs.Add(call);
        public void RemoveAllListeners() => auditeurs.Clear();
        public void Invoke(T0 arg0) { foreach (var a in auditeurs.ToList()) a(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current => Object.FindObjectOfType(typeof(EventSystem)) as EventSystem;
        public GameObject currentSelectedGameObject { get; internal set; }
        // The host's clicks on 3D objects never pass over the UI.
        public bool IsPointerOverGameObject() => false;
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public virtual void Select()
        {
            if (gameObject.activeInHierarchy && EventSystem.current != null) EventSystem.current.currentSelectedGameObject = gameObject;
        }
    }

    public class Graphic : UIBehaviour { public virtual Color color { get; set; } = Color.white; }
    public class MaskableGraphic : Graphic { }
    public class Text : MaskableGraphic { public virtual string text { get; set; } = ""; }
    public class Image : MaskableGraphic { public Sprite sprite; public Sprite overrideSprite { get; set; } }
    public class Button : Selectable { }
    public class Scrollbar : Selectable { public float size { get; set; } }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        ToggleGroup groupe;
        public ToggleGroup group { get => groupe; set { groupe?.toggles.Remove(this); groupe = value; groupe?.toggles.Add(this); } }
        bool bOn;
        // In a group, turning one on turns the others off first (their events fire before its own).
        public bool isOn
        {
            get => bOn;
            set
            {
                if (bOn == value) return;
                bOn = value;
                if (bOn && groupe != null)
                    foreach (var t in groupe.toggles.ToList()) if (t != this) t.isOn = false;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ToggleGroup : UIBehaviour { internal readonly List<Toggle> toggles = new List<Toggle>(); }

    public class InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        string texte = "";
        public string text
        {
            get => texte;
            set { value ??= ""; if (texte == value) return; texte = value; onValueChanged.Invoke(value); }
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData { public string text; public OptionData(string text) { this.text = text; } }
        public class DropdownEvent : UnityEvent<int> { }
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public List<OptionData> options { get; } = new List<OptionData>();
        int valeur;
        public int value
        {
            get => valeur;
            set
            {
                value = Math.Clamp(value, 0, Math.Max(0, options.Count - 1));
                if (valeur == value || options.Count == 0) return;
                valeur = value;
                onValueChanged.Invoke(value);
            }
        }
        public void AddOptions(List<string> nouvelles) => options.AddRange(nouvelles.Select(o => new OptionData(o)));
        public void ClearOptions() { options.Clear(); valeur = 0; }
        public void RefreshShownValue() { }
    }
}
