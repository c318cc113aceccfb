// Stand-in of the game engine (not the real engine): Resources.Load reads the prefabs and sprite sheets under
// Resources/ as plain JSON files (format: the project's README); meshes, materials and textures are blank, shared by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Load parses a prefab's JSON once per path and caches the root. While it builds,
    /// Moteur.bDansScene is off, so the new objects stay out of the scene. Members whose value
    /// holds a "ref" are set only after the whole tree exists, and each such path is resolved from
    /// the prefab root by child name or by "#index". Art hands out one blank asset per type and
    /// name, created on first request.
    /// </summary>
    public static class Resources
    {
        public static string dossier = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> chargés = new Dictionary<string, Object>();
        static readonly Dictionary<string, Object> art = new Dictionary<string, Object>();

        internal static void Vider() { chargés.Clear(); art.Clear(); }

        /// <summary>The blank placeholder asset of that kind and name, shared by every prefab and the scene.</summary>
        public static T Art<T>(string nom) where T : Object
        {
            string cle = typeof(T).Name + "/" + nom;
            if (!art.TryGetValue(cle, out var o))
            {
                art[cle] = o = typeof(T) == typeof(Material) ? new Material(nom) : (Object)Activator.CreateInstance(typeof(T));
                o.name = nom;
            }
            return (T)o;
        }

        public static Object Load(string path)
        {
            if (chargés.TryGetValue(path, out var o)) return o;
            string fichier = Path.Combine(dossier, path + ".json");
            if (!File.Exists(fichier)) return null;
            JsonElement racine = JsonDocument.Parse(File.ReadAllText(fichier)).RootElement;
            bool avant = Moteur.bDansScene;
            Moteur.bDansScene = false;
            try
            {
                var refs = new List<Action<GameObject>>();
                GameObject g = Noeud(racine, null, refs);
                chargés[path] = g;
                foreach (var r in refs) r(g);
                return g;
            }
            finally { Moteur.bDansScene = avant; }
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string fichier = Path.Combine(dossier, path + ".json");
            if (!File.Exists(fichier)) return new T[0];
            JsonElement racine = JsonDocument.Parse(File.ReadAllText(fichier)).RootElement;
            return racine.GetProperty("sprites").EnumerateArray().Select(s => Art<T>(s.GetString())).ToArray();
        }

        static Vector3 Vecteur(JsonElement e) => new Vector3(e[0].GetSingle(), e[1].GetSingle(), e[2].GetSingle());

        static GameObject Noeud(JsonElement e, Transform parent, List<Action<GameObject>> refs)
        {
            var g = new GameObject(e.GetProperty("name").GetString());
            if (parent != null) { g.transform.parentT = parent; parent.enfants.Add(g.transform); }
            if (e.TryGetProperty("active", out var a)) g.bActif = a.GetBoolean();
            if (e.TryGetProperty("position", out var p)) g.transform.localPosition = Vecteur(p);
            if (e.TryGetProperty("rotation", out var r)) { var v = Vecteur(r); g.transform.localRotation = Quaternion.Euler(v.x, v.y, v.z); }
            if (e.TryGetProperty("scale", out var s)) g.transform.localScale = Vecteur(s);
            if (e.TryGetProperty("components", out var cs))
                foreach (var c in cs.EnumerateArray())
                {
                    Type t = Type(c.GetProperty("type").GetString());
                    Component comp = t == typeof(Transform) ? g.transform : g.AddComponent(t);
                    foreach (var m in c.EnumerateObject().Where(m => m.Name != "type" && !m.Name.StartsWith("_")))
                    {
                        var champ = t.GetField(m.Name);
                        var prop = champ == null ? t.GetProperty(m.Name) : null;
                        if (champ == null && prop == null) throw new Exception("no member " + t.Name + "." + m.Name);
                        Type tm = champ?.FieldType ?? prop.PropertyType;
                        var valeur = m.Value;
                        void poser(GameObject racine)
                        {
                            object v = Valeur(valeur, tm, racine);
                            if (champ != null) champ.SetValue(comp, v); else prop.SetValue(comp, v);
                        }
                        if (valeur.GetRawText().Contains("\"ref\"")) refs.Add(poser); else poser(null);
                    }
                }
            if (e.TryGetProperty("children", out var enfants))
                foreach (var c in enfants.EnumerateArray()) Noeud(c, g.transform, refs);
            return g;
        }

        static Type Type(string nom) =>
            AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(nom) ?? a.GetType("UnityEngine." + nom)).FirstOrDefault(t => t != null)
            ?? throw new Exception("unknown component " + nom);

        static object Valeur(JsonElement v, Type t, GameObject racine)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (v.ValueKind == JsonValueKind.Object)
            {
                if (v.TryGetProperty("ref", out var chemin))
                {
                    Transform cible = racine.transform;
                    foreach (var seg in chemin.GetString().Split('/', StringSplitOptions.RemoveEmptyEntries))
                        cible = seg.StartsWith("#") ? cible.GetChild(int.Parse(seg.Substring(1))) : cible.Find(seg) ?? throw new Exception("no child " + seg);
                    return t == typeof(GameObject) ? cible.gameObject : t == typeof(Transform) ? (object)cible : cible.gameObject.GetComponent(t);
                }
                if (v.TryGetProperty("mesh", out var n)) return Art<Mesh>(n.GetString());
                if (v.TryGetProperty("material", out n)) return Art<Material>(n.GetString());
                if (v.TryGetProperty("texture", out n)) return Art<Texture>(n.GetString());
                if (v.TryGetProperty("prefab", out n)) return Load(n.GetString());
            }
            if (t.IsArray)
            {
                var elts = v.EnumerateArray().Select(x => Valeur(x, t.GetElementType(), racine)).ToArray();
                Array a = Array.CreateInstance(t.GetElementType(), elts.Length);
                Array.Copy(elts, a, elts.Length);
                return a;
            }
            if (t == typeof(Vector3)) return Vecteur(v);
            if (t == typeof(Color)) return new Color(v[0].GetSingle(), v[1].GetSingle(), v[2].GetSingle(), v[3].GetSingle());
            return v.Deserialize(t);
        }
    }
}
