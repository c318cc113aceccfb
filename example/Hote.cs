// The host's part (stand-in for the engine's player and event system): builds the scene, runs the frames after
// each action, and reads the user's actions, one a line, from a file named on the command line or from its input:
//   <objet> <membre> [valeur]   call a public method of a component of that object, or set a public field/property
//   click <objet>               send OnClick (a click on a 3D object)
//   drag <element> [cible]      drag an accessory item onto a drop target, and drop it
//   dump <objet> [profondeur]   print that object's tree with its shown values
//   hold <axe> <valeur> <s>     hold an input axis for that many seconds
// <objet> is a name, then "/child" or "/#k" (child index) segments, as dump prints them.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Hote
{
    public static int Main(string[] args)
    {
        string fichier = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--serveur") Scene.adresseServeur = args[++i];
            else fichier = args[i];
        }
        Demarrer();
        TextReader entree = fichier != null ? new StreamReader(fichier) : Console.In;
        string ligne;
        while (!Moteur.bQuitte && (ligne = entree.ReadLine()) != null)
        {
            if (ligne.Trim() == "" || ligne.TrimStart().StartsWith("#")) continue;
            Console.WriteLine("> " + ligne);
            Executer(ligne);
        }
        return 0;
    }

    public static void Demarrer()
    {
        Moteur.DefinirScene(Scene.Construire);
        Moteur.ChargerScene();
        Moteur.Executer();
    }

    /// <summary>Runs one action, then the frames until nothing waits.</summary>
    public static void Executer(string ligne)
    {
        string[] mots = ligne.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (mots[0])
            {
                case "click": Trouver(mots[1]).SendMessage("OnClick"); break;
                case "dump": Afficher(Trouver(mots[1]).transform, mots[1], 0, mots.Length > 2 ? int.Parse(mots[2]) : 99); break;
                case "drag": Glisser(Trouver(mots[1]), mots.Length > 2 ? Trouver(mots[2]) : null); break;
                case "hold":
                    string[] m = ligne.Trim().Split(' ');
                    double secondes = double.Parse(m[3], CultureInfo.InvariantCulture);
                    Moteur.DefinirAxe(m[1], float.Parse(m[2], CultureInfo.InvariantCulture));
                    Moteur.ExecuterPendant(secondes);
                    Moteur.DefinirAxe(m[1], 0);
                    break;
                default: Appeler(Trouver(mots[0]), mots[1], mots.Length > 2 ? mots[2] : null); break;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidCastException || e is OverflowException)
        {
            Console.WriteLine(e.Message);
        }
        catch (IndexOutOfRangeException) { Console.WriteLine("incomplete action: " + ligne); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        Moteur.Executer();
    }

    /// <summary>The object a path names: a scene object's name (active ones first), then child names or #index.</summary>
    public static GameObject Trouver(string chemin)
    {
        string[] segments = chemin.Split('/');
        GameObject g = GameObject.Find(segments[0]) ?? Moteur.Objets.FirstOrDefault(o => o.name == segments[0]);
        foreach (string s in segments.Skip(1))
        {
            if (g == null) break;
            Transform t = s.StartsWith("#") && int.TryParse(s.Substring(1), out int k) && k < g.transform.childCount
                ? g.transform.GetChild(k) : g.transform.Find(s);
            g = t?.gameObject;
        }
        return g ?? throw new ArgumentException("unknown object " + chemin);
    }

    static void Appeler(GameObject g, string membre, string valeur)
    {
        foreach (var c in g.GetComponents<Component>())
        {
            MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == membre && x.GetParameters().Length == (valeur == null ? 0 : 1));
            if (m != null)
            {
                object r = m.Invoke(c, valeur == null ? null : new[] { Convertir(valeur, m.GetParameters()[0].ParameterType) });
                if (r != null) Console.WriteLine(Texte(r));
                return;
            }
            Type t = c.GetType();
            if (t.GetField(membre) is FieldInfo f)
            {
                if (valeur == null) Console.WriteLine(Texte(f.GetValue(c))); else f.SetValue(c, Convertir(valeur, f.FieldType));
                return;
            }
            if (t.GetProperty(membre) is PropertyInfo p && p.CanWrite)
            {
                if (valeur == null) Console.WriteLine(Texte(p.GetValue(c))); else p.SetValue(c, Convertir(valeur, p.PropertyType));
                return;
            }
        }
        throw new ArgumentException("no member " + membre + " on " + g.name);
    }

    static string Texte(object v) =>
        v is System.Collections.IEnumerable e && !(v is string) ? string.Join(" ", e.Cast<object>().Select(x => x ?? "-")) : v?.ToString();

    static object Convertir(string valeur, Type t)
    {
        if (t == typeof(bool)) return valeur == "1" || valeur.ToLowerInvariant() == "true";
        if (t == typeof(GameObject)) return Trouver(valeur);
        return Convert.ChangeType(valeur, t, CultureInfo.InvariantCulture);
    }

    // As the engine's event system: begin the drag on the item, pass over the target, drop, leave the target.
    static void Glisser(GameObject element, GameObject cible)
    {
        element.SendMessage("OnBeginDrag");
        Moteur.Executer();
        if (cible != null) cible.SendMessage("OnDragOver", element);
        Moteur.Executer();
        element.SendMessage("OnEndDrag");
        if (cible) cible.SendMessage("OnDragOut", element);
    }

    static void Afficher(Transform t, string chemin, int niveau, int profondeur)
    {
        GameObject g = t.gameObject;
        string ligne = new string(' ', 2 * niveau) + chemin + (g.activeSelf ? "" : " (off)") + Valeurs(g);
        Console.WriteLine(ligne);
        if (niveau >= profondeur) return;
        for (int k = 0; k < t.childCount; k++) Afficher(t.GetChild(k), "#" + k + " " + t.GetChild(k).name, niveau + 1, profondeur);
    }

    static string Valeurs(GameObject g)
    {
        string s = "";
        foreach (var c in g.GetComponents<Component>())
            switch (c)
            {
                case Text x: s += " text=\"" + x.text + "\""; break;
                case InputField x: s += " input=\"" + x.text + "\"" + (x.interactable ? "" : " locked"); break;
                case Toggle x: s += " isOn=" + x.isOn + (x.interactable ? "" : " locked"); break;
                case Dropdown x: s += " options=[" + string.Join("|", x.options.Select(o => o.text)) + "] value=" + x.value; break;
                case Scrollbar x: s += " size=" + x.size.ToString(CultureInfo.InvariantCulture); break;
                case Button x: s += x.interactable ? " button" : " button locked"; break;
                case CanvasGroup x: s += " alpha=" + x.alpha.ToString(CultureInfo.InvariantCulture) + (x.interactable ? "" : " noninteractable") + (x.blocksRaycasts ? "" : " noraycast"); break;
                case Image x: s += " image=" + (x.overrideSprite ?? x.sprite)?.name + " color=" + x.color; break;
                case Renderer x: s += " materials=[" + string.Join("|", x.sharedMaterials.Select(m => m == null ? "-" : m.name + " " + m.color)) + "]"; break;
                case MeshFilter x: s += " mesh=" + x.mesh?.name; break;
                case Animation x: s += " playing=" + string.Join("|", x.Etats.Where(e => e.enabled).Select(e => e.name + "@" + e.time.ToString("0.##", CultureInfo.InvariantCulture))); break;
                case EMSimpleMotion x: s += " motion " + x.motionName + "=" + x.etat; break;
                case Camera x: s += " cullingMask=" + x.cullingMask + " background=" + x.backgroundColor; break;
            }
        return s;
    }
}
