// Test helpers: a fresh scene built by the host for each test, the scripts' statics back to their initial values,
// the console captured, and the server replacement on a free loopback port when a test needs it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class Banc : IDisposable
{
    protected readonly StringWriter sortie = new StringWriter();
    readonly TextWriter console = Console.Out;
    protected ServeurProjet serveur;
    protected readonly StringWriter sortieServeur = new StringWriter();

    // The scripts' statics as the program starts, put back before each test.
    static readonly List<(FieldInfo, object)> statiques = typeof(Global).Assembly.GetTypes()
        .Where(t => !t.IsGenericTypeDefinition)
        .SelectMany(t => { RuntimeHelpers.RunClassConstructor(t.TypeHandle); return t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic); })
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => (f, Copie(f.GetValue(null)))).ToList();

    static object Copie(object v) => v is ICloneable c && !(v is string) ? c.Clone() : v;

    protected Banc(bool bServeur = false)
    {
        Moteur.Reinitialiser();
        foreach (var (champ, valeur) in statiques) champ.SetValue(null, Copie(valeur));
        Console.SetOut(sortie);
        if (bServeur)
        {
            serveur = ServeurProjet.Demarrer(0, "1.0", Directory.CreateTempSubdirectory("images-").FullName, TextWriter.Synchronized(sortieServeur));
            Scene.adresseServeur = serveur.adresse;
        }
        Hote.Demarrer();
    }

    /// <summary>Runs a line as the user types it into the host, and returns what it printed.</summary>
    protected string Action(string ligne)
    {
        int debut = sortie.GetStringBuilder().Length;
        Hote.Executer(ligne);
        return sortie.ToString().Substring(debut);
    }

    static readonly string[] client = { "Accueil nouveauProjet", "InputNom text Dupont", "Accueil entrerNom Dupont",
        "InputTelephone text 612345678", "Accueil testerPhone 612345678", "InputCP text 75001", "Accueil testerCP 75001",
        "InputVille text Paris", "Accueil entrerVille Paris" };

    /// <summary>A new project as a user opens it: the client details, then validerInfos(false) opens the designer.</summary>
    protected void NouveauProjet()
    {
        foreach (string ligne in client) Action(ligne);
        Action("Accueil validerInfos false");
    }

    /// <summary>A new project created on the server and opened with the code its SMS gives; returns the code.</summary>
    protected string ProjetEnregistre()
    {
        foreach (string ligne in client) Action(ligne);
        Action("ScriptPHP saveProject");
        string code = System.Text.RegularExpressions.Regex.Match(sortieServeur.ToString(), @"code projet est (\d+)").Groups[1].Value;
        Action("TextCode text " + code);
        Action("ScriptPHP testCode true");
        return code;
    }

    /// <summary>Opens a saved project from the welcome screen by its code.</summary>
    protected void OuvrirParCode(string code)
    {
        Action("Accueil ouvrirProjet");
        Action("TextCode text " + code);
        Action("ScriptPHP testCode false");
    }

    protected static T Composant<T>(string chemin) => Hote.Trouver(chemin).GetComponent<T>();

    public void Dispose()
    {
        Console.SetOut(console);
        serveur?.Arreter();
        Moteur.Reinitialiser();
    }
}
