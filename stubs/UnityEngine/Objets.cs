// Stand-in of the game engine (not the real engine): objects, components, game objects and transforms,
// with the engine's null, deferred Start and Destroy, active-only look-ups and Instantiate copying a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Object's equality treats a destroyed object as null, so a check like `if (obj)` fails once
    /// bDetruit is set. Instantiate copies the source game object's whole hierarchy through Moteur,
    /// places the copy, wakes it, and returns either the copy or its component of the original's
    /// type. A GameObject keeps its components in a list with its Transform first, and every
    /// look-up skips destroyed components. Transform works out world position, rotation and scale
    /// by walking up the parent chain.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }

    public class Object
    {
        internal bool bDetruit;
        public virtual string name { get; set; }

        static bool estNul(Object o) => o is null || o.bDetruit;
        public static implicit operator bool(Object o) => !estNul(o);
        public static bool operator ==(Object a, Object b) => estNul(a) ? estNul(b) : !estNul(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object b ? this == b : o is null && estNul(this);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Gives only the name, whereas Unity's ToString adds the type in brackets, as in "Cube
        /// (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString() => name;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            if (estNul(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copie = Moteur.Copier(source);
            copie.transform.position = position;
            copie.transform.rotation = rotation;
            Moteur.Eveiller(copie);
            return original is GameObject ? copie as T : copie.GetComponent(original.GetType()) as T;
        }

        public static void Destroy(Object obj) { if (!estNul(obj)) Moteur.Detruire(obj); }

        public static Object[] FindObjectsOfType(Type type)
        {
            var liste = Moteur.Composants(type).ToList();
            Array tab = Array.CreateInstance(type, liste.Count);
            for (int i = 0; i < liste.Count; i++) tab.SetValue(liste[i], i);
            return (Object[])tab;
        }

        public static Object FindObjectOfType(Type type) => Moteur.Composants(type).FirstOrDefault();
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type t) => go.GetComponent(t);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);
    }

    public class Behaviour : Component
    {
        bool bActif = true;
        public bool enabled { get => bActif; set => bActif = value; }
        public bool isActiveAndEnabled => bActif && go.activeInHierarchy;
    }

    public class YieldInstruction { }
    /// <summary>
    /// Always reports done in this stub; in Unity, isDone stays false until the operation finishes.
    /// </summary>
    public class AsyncOperation : YieldInstruction { public bool isDone => true; }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> pile = new Stack<IEnumerator>();
        internal MonoBehaviour proprietaire;
        internal object attente;
        internal DateTime reveil;
        internal bool bFinie;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool bEveille, bDemarre;

        public Coroutine StartCoroutine(IEnumerator routine) => Moteur.LancerCoroutine(this, routine);
        public void StopAllCoroutines() => Moteur.ArreterCoroutines(this);
        public static void print(object message) => Debug.Log(message);
    }

    public sealed class GameObject : Object
    {
        string nom;
        internal bool bActif = true, bScene;
        internal readonly List<Component> composants = new List<Component>();
        int couche;
        /// <summary>
        /// A plain field that takes any string here, whereas Unity throws when a tag that is not
        /// defined in the project is set.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            nom = name;
            transform = new Transform();
            transform.go = this;
            composants.Add(transform);
            if (Moteur.bDansScene) { bScene = true; Moteur.objets.Add(this); }
        }

        public override string name { get => nom; set => nom = value; }
        public GameObject gameObject => this;
        public bool activeSelf => bActif;
        public bool activeInHierarchy => bActif && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public int layer
        {
            get => couche;
            set { if (value < 0 || value > 31) Debug.LogError("A game object can only be in one layer. The layer needs to be in the range [0...31]"); else couche = value; }
        }

        public void SetActive(bool value)
        {
            if (bActif == value) return;
            bool avant = activeInHierarchy;
            if (!value && avant) Moteur.Desactiver(this);
            bActif = value;
            if (value && activeInHierarchy) Moteur.Eveiller(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            composants.Add(c);
            if (bScene && !Moteur.bChargement && activeInHierarchy) Moteur.Eveiller(c);
            return c;
        }

        internal IEnumerable<Component> Vivants => composants.Where(c => !c.bDetruit);
        public Component GetComponent(Type t) => Vivants.FirstOrDefault(t.IsInstanceOfType);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() => Vivants.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var liste = new List<T>();
            void parcourir(GameObject g)
            {
                if (!includeInactive && !g.activeInHierarchy) return;
                liste.AddRange(g.Vivants.OfType<T>());
                foreach (Transform t in g.transform) parcourir(t.gameObject);
            }
            parcourir(this);
            return liste.ToArray();
        }

        /// <summary>
        /// Matches only the bare name here, while Unity's GameObject.Find also accepts a
        /// slash-separated path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) =>
            Moteur.objets.FirstOrDefault(g => !g.bDetruit && g.nom == name && g.activeInHierarchy);

        // Calls the named method on every script of this object that has it (as the engine's SendMessage).
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var c in Vivants.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = Moteur.Methode(c.GetType(), methodName);
                // A method name that no script has is silently ignored here, whereas Unity's
                // default SendMessage logs an error when nothing receives the message.
                if (m != null) m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> enfants = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public int childCount => enfants.Count;
        public Transform GetChild(int index)
        {
            if (index < 0 || index >= enfants.Count) throw new UnityException("Transform child out of bounds");
            return enfants[index];
        }
        /// <summary>
        /// Searches only direct children by name, whereas Unity's Transform.Find also follows a
        /// slash-separated path.
        /// </summary>
        public Transform Find(string n) => enfants.FirstOrDefault(t => t.go.name == n);
        public IEnumerator GetEnumerator() => enfants.ToList().GetEnumerator();

        public Transform parent
        {
            get => parentT;
            set => SetParent(value, true);
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position, echelle = lossyScale;
            Quaternion rot = rotation;
            parentT?.enfants.Remove(this);
            parentT = p;
            p?.enfants.Add(this);
            if (p != null && p.go.bScene && !go.bScene) Moteur.Rattacher(go);
            if (!worldPositionStays) return;
            position = pos;
            rotation = rot;
            Vector3 ep = p == null ? Vector3.one : p.lossyScale;
            localScale = new Vector3(echelle.x / ep.x, echelle.y / ep.y, echelle.z / ep.z);
        }

        public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
            set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value.x, value.y, value.z); }

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (p - position), e = lossyScale;
            return new Vector3(v.x / e.x, v.y / e.y, v.z / e.z);
        }

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));
        public void Translate(float x, float y, float z) => position = position + rotation * new Vector3(x, y, z);
    }

    public class UnityException : Exception { public UnityException(string message) : base(message) { } }
}
