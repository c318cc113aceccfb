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
            if (!t.IsGenericTypeDefinition)
            {
                // fields without an initializer back to their default, then the static constructor runs again
                // (ConstructorInfo.Invoke leaves an already initialized type as it is; a call from IL runs it)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                if (t.TypeInitializer == null) continue;
                var cctor = new DynamicMethod("cctor", null, Type.EmptyTypes, t.Module, true);
                ILGenerator il = cctor.GetILGenerator();
                il.Emit(OpCodes.Call, t.TypeInitializer);
                il.Emit(OpCodes.Ret);
                cctor.Invoke(null, null);
            }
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

    protected static T Composant<T>(string chemin) => Hote.Trouver(chemin).GetComponent<T>();

    public void Dispose()
    {
        Console.SetOut(console);
        serveur?.Arreter();
        Moteur.Reinitialiser();
    }
}
