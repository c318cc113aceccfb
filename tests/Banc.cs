// Test helpers: a fresh scene built by the host for each test, the scripts' statics back to their initial values,
// the console captured, and the server replacement on a free loopback port when a test needs it.
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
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
        foreach (Type t in typeof(Global).Assembly.GetTypes())
            if (!t.IsGenericTypeDefinition && t.TypeInitializer != null) Relancer(t.TypeInitializer);
        Console.SetOut(sortie);
        if (bServeur)
        {
            serveur = ServeurProjet.Demarrer(0, "1.0", Directory.CreateTempSubdirectory("images-").FullName, TextWriter.Synchronized(sortieServeur));
            Scene.adresseServeur = serveur.adresse;
        }
        Hote.Demarrer();
    }

    // TypeInitializer.Invoke runs a type's initializer once only on this runtime: call it again through IL
    static void Relancer(ConstructorInfo initialiseur)
    {
        var m = new DynamicMethod("relancer", null, Type.EmptyTypes, initialiseur.DeclaringType.Module, true);
        ILGenerator il = m.GetILGenerator();
        il.Emit(OpCodes.Call, initialiseur);
        il.Emit(OpCodes.Ret);
        ((Action)m.CreateDelegate(typeof(Action)))();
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

    protected static T Composant<T>(string chemin) => Hote.Trouver(chemin).GetComponent<T>();

    public void Dispose()
    {
        Console.SetOut(console);
        serveur?.Arreter();
        Moteur.Reinitialiser();
    }
}
