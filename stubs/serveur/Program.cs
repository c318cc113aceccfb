// Replacement of the project's PHP server (stand-in, not the real server): command line.
// serveur <port> <version> [dossierImages]
// Prints one line when it listens, then serves until the process is killed. It does not read its
// standard input, so it keeps running when there is none (CI).
using System;
using System.IO;
using System.Threading;

public static class Program
{
    public static int Main(string[] args)
    {
        int port;
        if (args.Length < 2 || !int.TryParse(args[0], out port) || port < 0 || port > 65535)
        {
            Console.Error.WriteLine("usage : serveur <port> <version> [dossierImages]");
            return 2;
        }
        string dossierImages = args.Length > 2 ? args[2] : Directory.CreateTempSubdirectory("serveur-images-").FullName;

        ServeurProjet serveur = ServeurProjet.Demarrer(port, args[1], dossierImages, Console.Out);
        Console.Out.WriteLine("serveur prêt sur " + serveur.adresse);
        Console.Out.Flush();

        ManualResetEvent fin = new ManualResetEvent(false);
        AppDomain.CurrentDomain.ProcessExit += (s, e) => { serveur.Arreter(); fin.Set(); };
        fin.WaitOne();
        return 0;
    }
}
