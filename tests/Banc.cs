// Test helpers: a fresh scene built by the host for each test, the scripts' statics back to their initial values,
// the console captured, and the server replacement on a free loopback port when a test needs it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class Banc : IDisposable
{
    protected readonly StringWriter sortie = new StringWriter();
    readonly TextWriter console = Console.Out;
    protected ServeurProjet serveur;
    protected readonly StringWriter sortieServeur = new StringWriter();

    protected Banc(bool bServeur = false)
    {
        Moteur.Reinitialiser();
        RemettreStatiques();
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

    /// <summary>A new project as a user opens it: the client details, then validerInfos(false) opens the designer.</summary>
    protected void NouveauProjet()
    {
        foreach (string ligne in new[] { "Accueil nouveauProjet", "InputNom text Dupont", "Accueil entrerNom Dupont",
            "InputTelephone text 612345678", "Accueil testerPhone 612345678", "InputCP text 75001", "Accueil testerCP 75001",
            "InputVille text Paris", "Accueil entrerVille Paris", "Accueil validerInfos false" })
            Action(ligne);
    }

    // A type initializer runs once per process (invoking it again does nothing on this runtime): the scripts'
    // statics are read once, before any test changes them, and put back before each test (arrays and tables copied).
    static List<(FieldInfo champ, object valeur)> statiques;

    static void RemettreStatiques()
    {
        if (statiques == null)
        {
            statiques = new List<(FieldInfo, object)>();
            foreach (Type t in typeof(Global).Assembly.GetTypes())
                if (!t.IsGenericTypeDefinition)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsLiteral && !f.IsInitOnly) statiques.Add((f, Copie(f.GetValue(null))));
        }
        foreach (var (champ, valeur) in statiques) champ.SetValue(null, Copie(valeur));
    }

    static object Copie(object valeur) => valeur is ICloneable c && !(valeur is string) ? c.Clone() : valeur;

    protected static T Composant<T>(string chemin) => Hote.Trouver(chemin).GetComponent<T>();

    public void Dispose()
    {
        Console.SetOut(console);
        serveur?.Arreter();
        Moteur.Reinitialiser();
    }
}
