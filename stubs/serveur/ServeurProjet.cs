// Replacement of the project's PHP server (stand-in, not the real server): answers every page the scripts
// call (savePHP, takeScreenshot) on 127.0.0.1, with the reply formats their handlers parse (no BOM, no
// trailing newline), and stores projects, variants and their saved parts in memory while it runs.
// SMS and e-mails are not sent: the message is printed on the output given to Demarrer.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;

public class ServeurProjet
{
    /// <summary>
    /// One row per project or variant. The saved parts are kept as the reply text of their open page,
    /// null while nothing was saved.
    /// </summary>
    class Projet
    {
        public int id;
        public int id_parent;
        public string code, telephone, CP, ville, nom, societe, dateCreation;
        public string piste, globales, couleurs, grilles, poteaux, accessoires;
    }

    // Form fields of savePHP.savePiste, in order, with the initial values of the fields of piste.
    static readonly string[] champsPiste = { "longueurPF", "largeurPF", "longueurTerrain", "largeurTerrain",
        "longueurPFMax", "largeurPFMax", "nbCouloirs", "largeurCouloirs", "securiteAutourPiste",
        "securiteInterieurPiste", "PFLibre", "QuartOuDemi", "bRemplirPiste" };
    static readonly string[] defautsPiste = { "5000", "2500", "2400", "1500", "5000", "2500", "2", "70", "100",
        "100", "1", "1", "0" };

    // Form fields of savePHP.saveGlobales after id_projet, in order (= order of the openGlobales reply),
    // with the initial values of the statics of Global.cs.
    static readonly string[] champsGlobales = { "bVolley", "bButBresilienGauche", "bButBresilienDroite",
        "largeurButBresilienGauche", "largeurButBresilienDroite", "angleType", "bPareFilet",
        "hauteurCadresDefaut0", "hauteurCadresDefaut1", "hauteurCadresDefaut2", "hauteurCadresDefaut3",
        "bPanierBasketLateralGauche", "bPanierBasketLateralDroite", "hauteurPanierBasketLateralGauche",
        "hauteurPanierBasketLateralDroite", "typeGrille", "butGaucheRemplissageCoteGauche",
        "butGaucheRemplissageCoteDroite", "butDroiteRemplissageCoteGauche", "butDroiteRemplissageCoteDroite",
        "butGaucheRemplissageHaut", "butGaucheRemplissageBas", "butDroiteRemplissageHaut", "butDroiteRemplissageBas",
        "hauteurPareBallonDefaut0", "hauteurPareBallonDefaut1", "hauteurPareBallonDefaut2", "hauteurPareBallonDefaut3",
        "bAnglesDansPalissade", "hauteurPanierBasketGauche", "hauteurPanierBasketDroite", "bPlatine", "bEntretoise",
        "nbSave", "bPanierBasketPrincipalGauche", "bPanierBasketPrincipalDroite", "bGrillesButPrincipalGauche",
        "bGrillesButPrincipalDroite", "bPoteauxGalva" };
    static readonly string[] defautsGlobales = { "1", "0", "0", "100", "100", "2", "0", "1", "1", "2", "2", "0", "0",
        "1", "0", "0", "2", "2", "2", "4", "0", "0", "0", "0", "0", "0", "0", "0", "1", "0", "0", "1", "0", "0", "1",
        "1", "1", "1", "0" };

    static readonly string[] champsCouleurs = { "raquette", "terrain", "poteaux", "acier", "bois", "plastique", "piste" };

    // Reply order of the records (the JSON keys, reordered as the open handlers read them).
    static readonly string[] clesGrilles = { "perso", "palissadeFronton", "taille", "niveau", "indice", "bPareFiletSet" };
    static readonly string[] clesPoteaux = { "bDouble", "indice", "palissadeFronton", "bPareBallon" };
    static readonly string[] clesAccessoires = { "nom", "position", "palissade" };

    static readonly UTF8Encoding utf8SansBom = new UTF8Encoding(false);

    public readonly int port;
    /// <summary>http://127.0.0.1:PORT/</summary>
    public readonly string adresse;

    readonly string version;
    readonly string dossierImages;
    readonly TextWriter sortie;
    readonly HttpListener ecouteur = new HttpListener();
    readonly object verrou = new object();
    readonly List<Projet> projets = new List<Projet>();
    readonly Random hasard = new Random();

    ServeurProjet(int port, string version, string dossierImages, TextWriter sortie)
    {
        this.port = port;
        this.version = version;
        this.dossierImages = dossierImages;
        this.sortie = TextWriter.Synchronized(sortie);
        adresse = "http://127.0.0.1:" + port + "/";
    }

    /// <summary>
    /// Listens on http://127.0.0.1:PORT/ and returns at once; requests are served on background threads.
    /// Port 0 takes a free port (read it back from port or adresse).
    /// </summary>
    public static ServeurProjet Demarrer(int port, string version, string dossierImages, TextWriter sortie)
    {
        if (port == 0)
        {
            TcpListener essai = new TcpListener(IPAddress.Loopback, 0);
            essai.Start();
            port = ((IPEndPoint)essai.LocalEndpoint).Port;
            essai.Stop();
        }
        Directory.CreateDirectory(dossierImages);
        ServeurProjet serveur = new ServeurProjet(port, version, dossierImages, sortie);
        serveur.ecouteur.Prefixes.Add(serveur.adresse);
        serveur.ecouteur.Start();
        Thread fil = new Thread(serveur.ecouter) { IsBackground = true, Name = "serveur" };
        fil.Start();
        return serveur;
    }

    public void Arreter()
    {
        try { ecouteur.Close(); } catch (ObjectDisposedException) { }
    }

    void ecouter()
    {
        while (true)
        {
            HttpListenerContext contexte;
            try { contexte = ecouteur.GetContext(); }
            catch (Exception) { return; }
            ThreadPool.QueueUserWorkItem(_ => traiter(contexte));
        }
    }

    void traiter(HttpListenerContext contexte)
    {
        try
        {
            HttpListenerRequest requete = contexte.Request;
            string[] segments = requete.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries);
            string page = segments.Length > 0 ? Uri.UnescapeDataString(segments[^1]) : "";

            if (segments.Length >= 2 && segments[^2] == "images")
            {
                string chemin = Path.Combine(dossierImages, nomDeFichier(page));
                if (File.Exists(chemin))
                    envoyer(contexte.Response, 200, "image/png", File.ReadAllBytes(chemin));
                else
                    envoyer(contexte.Response, 404, "text/plain; charset=utf-8", utf8SansBom.GetBytes("FAIL"));
                return;
            }

            byte[] corps;
            using (MemoryStream memoire = new MemoryStream())
            {
                requete.InputStream.CopyTo(memoire);
                corps = memoire.ToArray();
            }
            Dictionary<string, string> champs = new Dictionary<string, string>();
            Dictionary<string, (string nomFichier, byte[] octets)> fichiers = new Dictionary<string, (string, byte[])>();
            lireFormulaire(requete.Url.Query.TrimStart('?'), champs);
            string typeContenu = requete.ContentType ?? "";
            if (typeContenu.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
                lireMultipart(corps, typeContenu, champs, fichiers);
            else
                lireFormulaire(Encoding.UTF8.GetString(corps), champs);

            string reponse;
            lock (verrou)
            {
                reponse = repondre(page, champs, fichiers);
            }
            if (reponse == null)
                envoyer(contexte.Response, 404, "text/plain; charset=utf-8", utf8SansBom.GetBytes("FAIL"));
            else
                envoyer(contexte.Response, 200, "text/plain; charset=utf-8", utf8SansBom.GetBytes(reponse));
        }
        catch (Exception e)
        {
            sortie.WriteLine("erreur serveur : " + e.Message);
            try { envoyer(contexte.Response, 500, "text/plain; charset=utf-8", utf8SansBom.GetBytes("FAIL")); }
            catch (Exception) { }
        }
    }

    static void envoyer(HttpListenerResponse reponse, int statut, string type, byte[] octets)
    {
        reponse.StatusCode = statut;
        reponse.ContentType = type;
        reponse.ContentLength64 = octets.Length;
        reponse.OutputStream.Write(octets, 0, octets.Length);
        reponse.Close();
    }

    /// <summary>The reply body for that page, or null for a page the scripts never call.</summary>
    string repondre(string page, Dictionary<string, string> champs, Dictionary<string, (string nomFichier, byte[] octets)> fichiers)
    {
        Projet projet = trouver(champs, "id_projet");
        switch (page)
        {
            case "version.php":
                return version;
            case "saveProject2.php":
            case "saveProjectDesktop2.php":
                return nouveauProjet(champs);
            case "testCode2018.php":
                Projet parCode = projets.Find(p => p.code == champ(champs, "code").Trim());
                return parCode == null ? "FAIL" : parCode.id_parent + "---" + parCode.id;
            case "renvoiCodeProject2.php":
            case "recoverCode2.php":
                return renvoyerCode(champ(champs, "telephone"), champ(champs, "CP"));
            case "openProjet.php":
                if (projet == null) return "FAIL";
                int nbVariantes = projets.Count(p => p.id_parent == projet.id_parent && p.id != p.id_parent);
                return string.Join("/-/", projet.ville, projet.CP, projet.telephone, projet.nom, projet.societe, nbVariantes);
            case "chercherVariantes.php":
                Projet parent = trouver(champs, "id_parent");
                List<Projet> variantes = parent == null ? new List<Projet>()
                    : projets.FindAll(p => p.id_parent == parent.id && p.id != parent.id);
                if (variantes.Count == 0) return "ERREUR";
                return "OK///" + string.Join("///", variantes.Select(v => v.id + "---" + v.dateCreation));
            case "creerVariante.php":
                return creerVariante(trouver(champs, "id_parent"));
            case "savePiste.php":
                if (projet == null) return "FAIL";
                projet.piste = valeursDuFormulaire(champs, champsPiste, defautsPiste);
                return "OK";
            case "openPiste.php":
                return projet == null ? "FAIL" : projet.piste ?? string.Join("/-/", defautsPiste);
            case "saveGlobales.php":
                if (projet == null) return "FAIL";
                projet.globales = valeursDuFormulaire(champs, champsGlobales, defautsGlobales);
                return "OK";
            case "openGlobales.php":
                return projet == null ? "FAIL" : projet.globales ?? string.Join("/-/", defautsGlobales);
            case "saveCouleurs.php":
                if (projet == null) return "FAIL";
                projet.couleurs = valeursDuFormulaire(champs, champsCouleurs, champsCouleurs.Select(c => "0").ToArray());
                return "OK";
            case "openCouleurs.php":
                return projet == null ? "FAIL" : projet.couleurs ?? "";
            case "saveGrilles.php":
                return enregistrer(projet, champ(champs, "Grilles"), clesGrilles, (p, texte) => p.grilles = texte);
            case "openGrilles.php":
                return projet == null ? "FAIL" : projet.grilles ?? "";
            case "savePoteaux.php":
                return enregistrer(projet, champ(champs, "Poteaux"), clesPoteaux, (p, texte) => p.poteaux = texte);
            case "openPoteaux.php":
                return projet == null ? "FAIL" : projet.poteaux ?? "";
            case "saveAccessoires.php":
                return enregistrer(projet, champ(champs, "Acc"), clesAccessoires, (p, texte) => p.accessoires = texte);
            case "openAccessoires.php":
                return projet == null ? "FAIL" : projet.accessoires ?? "";
            case "sendEmail.php":
                string email = champ(champs, "email");
                if (!email.Contains("@")) return "ERROR";
                sortie.WriteLine("Mail à " + email + " : image " + champ(champs, "imgURL") + ", ville "
                    + champ(champs, "Ville") + ", nom " + champ(champs, "nom"));
                return "OK";
            case "upload_file.php":
                if (!fichiers.TryGetValue("fileUpload", out var fichier)) return "FAIL";
                string nom = nomDeFichier(fichier.nomFichier);
                File.WriteAllBytes(Path.Combine(dossierImages, nom), fichier.octets);
                return adresse + "images/" + Uri.EscapeDataString(nom).Replace("%2B", "+");
            default:
                return null;
        }
    }

    string nouveauProjet(Dictionary<string, string> champs)
    {
        string code;
        do { code = hasard.Next(100000, 1000000).ToString(CultureInfo.InvariantCulture); }
        while (projets.Exists(p => p.code == code));
        Projet projet = new Projet
        {
            id = projets.Count + 1,
            code = code,
            telephone = champ(champs, "telephone"),
            CP = champ(champs, "CP"),
            ville = champ(champs, "ville"),
            nom = champ(champs, "nom"),
            societe = champ(champs, "societe") == "" ? "0" : champ(champs, "societe"),
            dateCreation = DateTime.Now.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture),
        };
        projet.id_parent = projet.id;
        projets.Add(projet);
        sortie.WriteLine("SMS à " + projet.telephone + " : votre code projet est " + code);
        return projet.id + "///false///" + code;
    }

    /// <summary>A variant hangs under the base project and shares its client fields and its code.</summary>
    string creerVariante(Projet parent)
    {
        if (parent == null) return "ERREUR";
        Projet racine = projets.Find(p => p.id == parent.id_parent) ?? parent;
        Projet variante = new Projet
        {
            id = projets.Count + 1,
            id_parent = racine.id,
            code = racine.code,
            telephone = racine.telephone,
            CP = racine.CP,
            ville = racine.ville,
            nom = racine.nom,
            societe = racine.societe,
            dateCreation = DateTime.Now.ToString("dd/MM/yyyy", CultureInfo.InvariantCulture),
        };
        projets.Add(variante);
        return "OK///" + variante.id;
    }

    /// <summary>Prints the SMS with the code of the latest base project of that telephone and CP.</summary>
    string renvoyerCode(string telephone, string CP)
    {
        Projet projet = projets.LastOrDefault(p => p.id == p.id_parent && p.telephone == telephone.Trim() && p.CP == CP.Trim());
        if (projet == null) return "FAIL";
        sortie.WriteLine("SMS à " + projet.telephone + " : votre code projet est " + projet.code);
        return "OK";
    }

    /// <summary>Replaces the set stored for that project by the records of the JSON array.</summary>
    static string enregistrer(Projet projet, string json, string[] cles, Action<Projet, string> ranger)
    {
        if (projet == null) return "FAIL";
        StringBuilder texte = new StringBuilder();
        try
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                foreach (JsonElement objet in document.RootElement.EnumerateArray())
                {
                    texte.Append(string.Join("/-/", cles.Select(c => objet.TryGetProperty(c, out JsonElement v) ? enTexte(v) : "0")));
                    texte.Append("//--//");
                }
            }
        }
        catch (Exception)
        {
            return "FAIL";
        }
        ranger(projet, texte.ToString());
        return "OK";
    }

    static string enTexte(JsonElement valeur)
    {
        switch (valeur.ValueKind)
        {
            case JsonValueKind.True: return "1";
            case JsonValueKind.False: return "0";
            case JsonValueKind.String: return valeur.GetString();
            default: return valeur.GetRawText();
        }
    }

    static string valeursDuFormulaire(Dictionary<string, string> champs, string[] noms, string[] defauts)
    {
        return string.Join("/-/", noms.Select((nom, i) => champs.TryGetValue(nom, out string v) && v != "" ? v.Trim() : defauts[i]));
    }

    Projet trouver(Dictionary<string, string> champs, string nomChamp)
    {
        int id;
        if (!int.TryParse(champ(champs, nomChamp).Trim(), out id)) return null;
        return projets.Find(p => p.id == id);
    }

    static string champ(Dictionary<string, string> champs, string nom)
    {
        return champs.TryGetValue(nom, out string valeur) ? valeur : "";
    }

    /// <summary>The file name alone, without any folder.</summary>
    static string nomDeFichier(string nom)
    {
        nom = Path.GetFileName((nom ?? "").Replace('\\', '/'));
        foreach (char c in Path.GetInvalidFileNameChars()) nom = nom.Replace(c.ToString(), "");
        return nom == "" || nom == "." || nom == ".." ? "image.png" : nom;
    }

    /// <summary>application/x-www-form-urlencoded: a=1&b=x+y%2F</summary>
    static void lireFormulaire(string texte, Dictionary<string, string> champs)
    {
        foreach (string paire in texte.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int egal = paire.IndexOf('=');
            string nom = egal < 0 ? paire : paire.Substring(0, egal);
            string valeur = egal < 0 ? "" : paire.Substring(egal + 1);
            champs[Uri.UnescapeDataString(nom.Replace('+', ' '))] = Uri.UnescapeDataString(valeur.Replace('+', ' '));
        }
    }

    /// <summary>
    /// multipart/form-data: parts between "--boundary" lines, each with its headers, an empty line and
    /// its bytes. Parts with a filename go to fichiers, the others to champs.
    /// </summary>
    static void lireMultipart(byte[] corps, string typeContenu, Dictionary<string, string> champs,
        Dictionary<string, (string nomFichier, byte[] octets)> fichiers)
    {
        Match frontiere = Regex.Match(typeContenu, "boundary=(?:\"([^\"]+)\"|([^;\\s]+))", RegexOptions.IgnoreCase);
        if (!frontiere.Success) return;
        string texteFrontiere = frontiere.Groups[1].Success ? frontiere.Groups[1].Value : frontiere.Groups[2].Value;
        byte[] premiere = Encoding.ASCII.GetBytes("--" + texteFrontiere);
        byte[] separateur = Encoding.ASCII.GetBytes("\r\n--" + texteFrontiere);
        byte[] finDeLigne = { 13, 10 };
        byte[] finEntetes = { 13, 10, 13, 10 };

        int position = chercher(corps, premiere, 0);
        if (position < 0) return;
        position += premiere.Length;
        while (position + 1 < corps.Length && !(corps[position] == '-' && corps[position + 1] == '-'))
        {
            int debutPartie = chercher(corps, finDeLigne, position);
            if (debutPartie < 0) return;
            debutPartie += 2;
            int finPartie = chercher(corps, separateur, debutPartie);
            if (finPartie < 0) return;
            int debutDonnees = chercher(corps, finEntetes, debutPartie);
            if (debutDonnees >= 0 && debutDonnees <= finPartie)
            {
                string entetes = Encoding.UTF8.GetString(corps, debutPartie, debutDonnees - debutPartie);
                byte[] donnees = corps[(debutDonnees + 4)..finPartie];
                Match nom = Regex.Match(entetes, "(?<![A-Za-z])name=(?:\"([^\"]*)\"|([^;\\s]*))", RegexOptions.IgnoreCase);
                Match nomFichier = Regex.Match(entetes, "filename=(?:\"([^\"]*)\"|([^;\\s]*))", RegexOptions.IgnoreCase);
                string nomChamp = nom.Success ? nom.Groups[1].Value + nom.Groups[2].Value : "";
                if (nomFichier.Success)
                    fichiers[nomChamp] = (nomFichier.Groups[1].Value + nomFichier.Groups[2].Value, donnees);
                else
                    champs[nomChamp] = Encoding.UTF8.GetString(donnees);
            }
            position = finPartie + separateur.Length;
        }
    }

    static int chercher(byte[] octets, byte[] motif, int depuis)
    {
        for (int i = depuis; i <= octets.Length - motif.Length; i++)
        {
            int k = 0;
            while (k < motif.Length && octets[i + k] == motif[k]) k++;
            if (k == motif.Length) return i;
        }
        return -1;
    }
}
