/*
 * Checks the colour panel and display options from a new project, then the screenshot upload and
 * the e-mail form. Parts are numbered 1 to 7: Selectionner turns on a part's toggle, and the
 * ToggleCouleurN toggles then pick a colour index, which lands in shared materials, the reminder
 * swatch and its name. Palette maps each part to its colour table, its swatch table, its names and
 * the name of its material. The screenshot tests read the uploaded image back from the local
 * server and check its PNG header and first row by hand.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Colours, display options, screenshot and e-mail, from a new project, as the user picks them.
public class CouleursTests : Banc
{
    /// <summary>
    /// The server is needed for the screenshot upload, the e-mail and the saved colour indices.
    /// </summary>
    public CouleursTests() : base(true) { NouveauProjet(); }

    /// <summary>
    /// Index 0 is null so that the part numbers 1 to 7 index this array directly.
    /// </summary>
    static readonly string[] parties = { null, "Terrain", "Raquette", "Poteaux", "Grilles", "Plastique", "Bois", "Piste" };

    // couleurs du matériau, pastilles de la grille, noms, matériau partagé de la partie
    static (Color[] couleurs, Color[] pastilles, string[] noms, string materiau) Palette(int partie) => partie switch
    {
        1 => (Global.couleursTerrain, Global.couleursTerrain, Global.sCouleursTerrain, "terrain"),
        2 => (Global.couleursRaquette, Global.couleursRaquette, Global.sCouleursRaquette, "raquette"),
        3 => (Global.tabCouleur, Global.tabCouleur, Global.tabNomCouleur, "poteaux"),
        4 => (Global.tabCouleur, Global.tabCouleur, Global.tabNomCouleur, "grilles"),
        5 => (Global.couleursPlastique, Global.couleursPlastiqueIcones, Global.sCouleursPlastique, "plastique"),
        6 => (Global.couleursBois, Global.couleursBoisIcones, Global.sCouleursBois, "bois"),
        _ => (Global.couleursPiste, Global.couleursPiste, Global.sCouleursPiste, "piste"),
    };

    void Selectionner(int partie)
    {
        // The project opens with the terrain selected, so the racket toggle goes on first, letting
        // the terrain toggle switch from off to on.
        if (partie == 1) Action("ToggleCouleurRaquette isOn true");
        Action("ToggleCouleur" + parties[partie] + " isOn true");
    }

    /// <summary>
    /// The reminder swatch's colour and the name shown next to it, which change with every pick.
    /// </summary>
    static Color Rappel => Composant<Image>("ImageRappelCouleur/#2").color;
    static string NomRappel => Composant<Text>("TextCouleurChoisie").text;
    /// <summary>
    /// Materials are shared, so colouring a part changes this one asset.
    /// </summary>
    static Material Materiau(string nom) => Resources.Art<Material>(nom);
    // le premier poteau de la palissade du haut : poteaux, entretoises, cache-vis
    static Material[] MateriauxPoteau => Composant<Renderer>("PalissadeHaut/#1/#0").sharedMaterials;

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    [InlineData(6)]
    [InlineData(7)]
    public void SelectionnerUnePartieMontreSaPalette(int partie)
    {
        var p = Palette(partie);
        var indices = Composant<majUIcouleurs>("ScriptUICouleur");
        // Position 0 is a placeholder, so each part number picks its current index from
        // majUIcouleurs.
        int indice = new[] { 0, indices.indiceCouleurTerrain, indices.indiceCouleurRaquette, indices.indiceCouleurPoteaux,
            indices.indiceCouleurGrilles, indices.indiceCouleurPlastique, indices.indiceCouleurBois, indices.indiceCouleurPiste }[partie];
        Selectionner(partie);

        // Posts and panels show 12 swatches from the shared table; every other part shows its
        // whole table.
        int n = partie == 3 || partie == 4 ? 12 : p.couleurs.Length;
        var toggles = Hote.Trouver("PanneauToggleCouleurs").GetComponentsInChildren<Toggle>();
        // Counts only the swatch toggles that are visible and can be used.
        Assert.Equal(n, toggles.Count(t => t.GetComponent<CanvasGroup>().alpha == 1 && t.interactable));
        for (int i = 0; i < n; i++)
            Assert.Equal(p.pastilles[i], toggles[i].transform.GetChild(1).GetComponent<Image>().color);
        Assert.Equal(p.pastilles[indice], Rappel);
        Assert.Equal(p.noms[indice], NomRappel);
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    [InlineData(6)]
    [InlineData(7)]
    public void ChoisirUneCouleurTeintLaPartieEtLeRappel(int partie)
    {
        var p = Palette(partie);
        Selectionner(partie);
        Action("ToggleCouleur1 isOn true");

        // Picking index 1 tints the part's shared material with the colour table, while the
        // reminder uses the swatch table, which differs for plastic and wood.
        Assert.Equal(p.couleurs[1], Materiau(p.materiau).color);
        Assert.Equal(p.pastilles[1], Rappel);
        Assert.Equal(p.noms[1], NomRappel);
        // For the track, the pick also sets the matching texture.
        if (partie == 7) Assert.Equal(Global.texturePiste[1], Materiau("piste").mainTexture);
    }

    [Fact]
    public void LesPoteauxEtLesGrillesDuTerrainPortentLeurCouleur()
    {
        Selectionner(3);
        Action("ToggleCouleur3 isOn true");
        // The first post's first material takes the post colour.
        Assert.Equal(Global.tabCouleur[3], MateriauxPoteau[0].color);
        Selectionner(4);
        Action("ToggleCouleur5 isOn true");
        Assert.Equal(Global.tabCouleur[5], Composant<Renderer>("PalissadeHaut/#0/#0").sharedMaterials[0].color);
        // Colouring the panels does not change the post colour.
        Assert.Equal(Global.tabCouleur[3], MateriauxPoteau[0].color);
    }

    [Fact]
    public void LesIndicesChoisisSontEnregistres()
    {
        // Creates the project on the server, so the later save has an id to store under.
        Action("ScriptPHP saveProject");  // le projet sur le serveur, que NouveauProjet() ne crée pas
        // Index 0 is unused; entry p is the colour picked for part p.
        int[] choix = { 0, 2, 3, 5, 7, 2, 1, 6 };
        for (int partie = 1; partie < 8; partie++)
        {
            Selectionner(partie);
            Action("ToggleCouleur" + choix[partie] + " isOn true");
        }
        Action("ScriptPHP sauvegardeProjet");

        // ordre du serveur : raquette, terrain, poteaux, acier, bois, plastique, piste
        Assert.Equal("3/-/2/-/5/-/7/-/1/-/2/-/6", Poster("openCouleurs.php", ("id_projet", accueil.id_projet.ToString())));
    }

    [Fact]
    public void UnToggleEteintNAppliqueRien()
    {
        Selectionner(3);
        Action("ToggleCouleur3 isOn true");
        Selectionner(4);
        string nom = NomRappel;
        // Turning a toggle off must not apply its colour: the panels keep index 8 and the reminder
        // keeps its name.
        Action("ToggleCouleur3 isOn false");

        Assert.Equal(Global.tabCouleur[8], Materiau("grilles").color);
        Assert.Equal(8, Composant<majUIcouleurs>("ScriptUICouleur").indiceCouleurGrilles);
        Assert.Equal(nom, NomRappel);
    }

    [Fact]
    public void PoteauxGalvanisesCachentLeurToggleEtPassentEnInox()
    {
        Selectionner(3);
        Action("ToggleCouleur3 isOn true");
        // Galvanised posts hide the posts toggle, move the selection back to the terrain
        // (objetSelec 1), and paint the posts in the stainless colour.
        Action("TogglePoteauxGalva isOn true");

        Assert.True(Global.bPoteauxGalva);
        Assert.False(Hote.Trouver("ToggleCouleurPoteaux").activeSelf);
        Assert.True(Composant<Toggle>("ToggleCouleurTerrain").isOn);
        Assert.Equal(1, Composant<majUIcouleurs>("ScriptUICouleur").objetSelec);
        Assert.Equal(Global.couleurInox, MateriauxPoteau[0].color);
        Assert.Equal(Global.sCouleurInox, NomRappel);
    }

    [Fact]
    public void LesEntretoisesCacheesSuiventLaCouleurDesPoteauxSansParaitre()
    {
        Selectionner(3);
        Action("ToggleCouleur3 isOn true");
        Color c = Global.tabCouleur[3];
        // While hidden, the spacers carry the post colour with alpha 0.
        Assert.Equal(new Color(c.r, c.g, c.b, 0), MateriauxPoteau[1].color);
        Action("ToggleEntretoises isOn true");
        Action("ToggleCouleur3 isOn false");
        Action("ToggleCouleur6 isOn true");
        // Once shown, the spacers take the newly picked post colour.
        Assert.Equal(Global.tabCouleur[6], MateriauxPoteau[1].color);
    }

    [Fact]
    public void LaCouleurDuTerrainChoisitSesLignes()
    {
        Transform cercle = Hote.Trouver("CercleCentreTerrain").transform;
        // Child 8 of the goal model holds the markings; its first and second children are two
        // versions of the lines, and exactly one is shown.
        Transform marquage = Composant<fronton>("FrontonGauche").GetComponentInChildren<but>().transform.GetChild(0).GetChild(8);
        // le premier choix du projet : le terrain est la partie choisie d'entrée
        Action("ToggleCouleur0 isOn true");
        Assert.Equal(Global.sCouleursTerrain[0], NomRappel);
        Assert.Equal((true, false), (cercle.GetChild(0).gameObject.activeSelf, cercle.GetChild(1).gameObject.activeSelf));
        Assert.Equal((true, false), (marquage.GetChild(0).gameObject.activeSelf, marquage.GetChild(1).gameObject.activeSelf));
        // a rebuilt end wall: its new goal shows the markings, not the goal the rebuild destroys
        Action("ToggleArrondi isOn true");
        marquage = Composant<fronton>("FrontonGauche").GetComponentInChildren<but>().transform.GetChild(0).GetChild(8);
        Assert.Equal((true, false), (marquage.GetChild(0).gameObject.activeSelf, marquage.GetChild(1).gameObject.activeSelf));
        // Colour 5 switches both the centre circle and the goal to the second version.
        Action("ToggleCouleur5 isOn true");
        Assert.Equal((false, true), (cercle.GetChild(0).gameObject.activeSelf, cercle.GetChild(1).gameObject.activeSelf));
        Assert.Equal((false, true), (marquage.GetChild(0).gameObject.activeSelf, marquage.GetChild(1).gameObject.activeSelf));
    }

    [Fact]
    public void DimensionsAfficheesPuisMasquees()
    {
        Action("ToggleDimensions isOn true");
        // Showing the dimensions hides and disables the masking options; hiding them brings the
        // options back.
        Assert.Contains("AfficherDimensions alpha=1", Action("dump AfficherDimensions 0"));
        Assert.Contains("AfficherMasquages alpha=0 noninteractable", Action("dump AfficherMasquages 0"));
        Action("ToggleDimensions isOn false");
        Assert.Contains("AfficherDimensions alpha=0", Action("dump AfficherDimensions 0"));
        Assert.Equal("AfficherMasquages alpha=1", Action("dump AfficherMasquages 0").Trim());
    }

    [Fact]
    public void EntretoisesAfficheesPuisMasquees()
    {
        // Spacers and screw caps, the poles' second and third materials, start transparent and
        // follow the toggle through their alpha.
        Assert.Equal((0f, 0f), (MateriauxPoteau[1].color.a, MateriauxPoteau[2].color.a));
        Action("ToggleEntretoises isOn true");
        Assert.Equal((1f, 1f), (MateriauxPoteau[1].color.a, MateriauxPoteau[2].color.a));
        Action("ToggleEntretoises isOn false");
        Assert.Equal((0f, 0f), (MateriauxPoteau[1].color.a, MateriauxPoteau[2].color.a));
        Assert.False(Global.bEntretoiseVisible);
    }

    /// <summary>
    /// The canvases that are hidden while the capture is taken.
    /// </summary>
    static readonly string[] canvas = { "CanvaHeader", "CanvaFooter", "CanvaPanneaux" };

    [Fact]
    public void CaptureEnvoyeeAuServeurPuisInterfaceEtAlerteEmail()
    {
        // During the capture the UI canvases are hidden, the background is white and the cartouche
        // is shown.
        Composant<screenshot>("Screenshot").takeScreenshot();
        Assert.All(canvas, c => Assert.False(Hote.Trouver(c).activeSelf));
        Assert.Equal(Color.white, Camera.main.backgroundColor);
        Assert.Equal(1, Composant<CanvasGroup>("CanvaCartouche").alpha);
        // The name is taken before the upload runs and again after it, and the stored URL must
        // match one of the two.
        string nom = takeScreenshot.ScreenShotName(0, 0);
        Moteur.Executer();

        Assert.Contains(savePHP.lastScreenshotURL, new[] { nom, takeScreenshot.ScreenShotName(0, 0) }.Select(n => serveur.adresse + "images/" + n));
        // Downloads the uploaded image back from the local server.
        byte[] png = new HttpClient().GetByteArrayAsync(savePHP.lastScreenshotURL).Result;
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
        // The width and height in the IHDR header, 1920 by 1200.
        Assert.Equal((1920, 1200), (Entier(png, 16), Entier(png, 20)));
        // The first 3 × 1920 decompressed bytes after the first filter byte are all 255, which is
        // a white first row if each pixel has three bytes.
        Assert.All(Pixels(png).Take(3 * 1920), o => Assert.Equal(255, o));

        // After the upload the interface and background come back, the wait panel is hidden, and
        // the e-mail alert opens with the focus on the e-mail field.
        Assert.All(canvas, c => Assert.True(Hote.Trouver(c).activeSelf));
        Assert.Equal(new Color(0.451f, 0.686f, 0.835f), Camera.main.backgroundColor);
        Assert.Equal(0, Composant<CanvasGroup>("CanvaCartouche").alpha);
        Assert.False(Hote.Trouver("PanneauWait").activeSelf);
        Assert.True(Hote.Trouver("AlerteScreenWebPlayer").activeInHierarchy);
        Assert.Equal(1, Composant<CanvasGroup>("PanelAlertes").alpha);
        Assert.Equal("InputEmail", EventSystem.current.currentSelectedGameObject.name);
    }

    [Fact]
    public void UnEnvoiEchoueRendLInterfaceSansProposerLEmail()
    {
        string avant = savePHP.lastScreenshotURL;
        // Points the upload at an address where nothing can answer, so the upload fails.
        Action("CameraMain screenShotURL " + SansServeur + "upload_file.php");
        Action("Screenshot takeScreenshot");

        // A failed upload keeps the previous URL, brings the interface back and does not offer the
        // e-mail alert.
        Assert.Equal(avant, savePHP.lastScreenshotURL);
        Assert.False(Hote.Trouver("PanneauWait").activeSelf);
        Assert.All(canvas, c => Assert.True(Hote.Trouver(c).activeSelf));
        Assert.False(Hote.Trouver("AlerteScreenWebPlayer").activeSelf);
        Assert.Equal(0, Composant<CanvasGroup>("PanelAlertes").alpha);
        Assert.False(Composant<CanvasGroup>("PanelAlertes").blocksRaycasts);
    }

    [Fact]
    public void VoirLImageOuvreSonAdresse()
    {
        Action("Screenshot takeScreenshot");
        // popUpImage prints the open command with the last screenshot URL.
        Assert.Equal("OpenURL " + savePHP.lastScreenshotURL, Action("CameraMain popUpImage").Trim());
        // The image name starts with the client's postcode and phone number in international form.
        Assert.StartsWith(serveur.adresse + "images/75001-+33612345678--", savePHP.lastScreenshotURL);
    }

    [Fact]
    public void EmailSansArobaseMontreLErreurEtNEnvoieRien()
    {
        Action("Screenshot takeScreenshot");
        Action("InputEmail text dupont.example.fr");
        // An address with no at sign shows the error panel and sends nothing to the server.
        Action("ScriptPHP sendEmail");

        Assert.True(Hote.Trouver("PanelMailERROR").activeSelf);
        Assert.False(Hote.Trouver("PaneauMercidePatienter").activeSelf);
        Assert.False(Hote.Trouver("PanelMailOK").activeSelf);
        Assert.DoesNotContain("Mail à", sortieServeur.ToString());
    }

    [Fact]
    public void EmailValideEnvoyeAvecLAdresseDeLImage()
    {
        Action("Screenshot takeScreenshot");
        Action("InputEmail text dupont@example.fr");
        Action("ScriptPHP sendEmail");

        // The server's log line holds the address, the image URL and the client's town and name.
        Assert.Contains("Mail à dupont@example.fr : image " + savePHP.lastScreenshotURL + ", ville Paris, nom Dupont", sortieServeur.ToString());
        Assert.True(Hote.Trouver("PanelMailOK").activeSelf);
        Assert.False(Hote.Trouver("PaneauMercidePatienter").activeSelf);
        Assert.False(Hote.Trouver("PanelMailERROR").activeSelf);
    }

    [Fact]
    public void EmailSansReponseDuServeurMontreLErreur()
    {
        Action("Screenshot takeScreenshot");
        Action("InputEmail text dupont@example.fr");
        // The e-mail is posted to an address where nothing answers, so the error panel must show.
        Action("ScriptPHP url " + SansServeur);
        Action("ScriptPHP sendEmail");

        Assert.True(Hote.Trouver("PanelMailERROR").activeSelf);
        Assert.False(Hote.Trouver("PanelMailOK").activeSelf);
        Assert.False(Hote.Trouver("PaneauMercidePatienter").activeSelf);
    }

    // No server can listen on port 0; a stopped server's port is free for any other process to take.
    const string SansServeur = "http://127.0.0.1:0/";

    /// <summary>
    /// Posts the fields as a URL-encoded form and blocks until the reply body is read.
    /// </summary>
    string Poster(string page, params (string, string)[] champs) =>
        new HttpClient().PostAsync(serveur.adresse + page, new FormUrlEncodedContent(champs.Select(c => new KeyValuePair<string, string>(c.Item1, c.Item2))))
            .Result.Content.ReadAsStringAsync().Result;

    /// <summary>
    /// Reads a big-endian 32-bit integer, as PNG stores lengths and sizes.
    /// </summary>
    static int Entier(byte[] o, int i) => (o[i] << 24) | (o[i + 1] << 16) | (o[i + 2] << 8) | o[i + 3];

    // les octets décompressés des blocs IDAT (un octet de filtre en tête de chaque ligne)
    static IEnumerable<byte> Pixels(byte[] png)
    {
        // Collects the data of every IDAT chunk into one stream.
        var idat = new MemoryStream();
        // Starts after the 8-byte signature; each chunk takes 12 bytes (length, type, CRC) plus
        // its data length.
        for (int i = 8; i < png.Length; i += 12 + Entier(png, i))
            if (System.Text.Encoding.ASCII.GetString(png, i + 4, 4) == "IDAT") idat.Write(png, i + 8, Entier(png, i));
        idat.Position = 0;
        var brut = new MemoryStream();
        // The joined IDAT data is one zlib stream, which ZLibStream decompresses.
        new ZLibStream(idat, CompressionMode.Decompress).CopyTo(brut);
        // Drops the filter byte at the head of the first row.
        return brut.ToArray().Skip(1);
    }
}
