/*
 * Checks the goals on the two end walls: filling the goal panel, the main goal's basket and high
 * panels, the 3D figures, the layer views and the goal cameras. Each test starts from a new
 * project with the server running. Clicking a goal selects its side, and the Global setters then
 * act on that goal. Changes that affect the build are checked after a rebuild triggered by
 * switchBVolley, which replaces the goal objects. Montre reads which children of a part of the
 * goal model are active.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The goals of the end walls: the goal panel, the main goal's basket and high panels, the 3D figures, the layer views,
// and the goal camera.
public class ButTests : Banc
{
    /// <summary>
    /// Every test starts from the same new project, created here.
    /// </summary>
    public ButTests() : base(true) { NouveauProjet(); }

    /// <summary>
    /// Paths of the goal clones on the left and right end walls.
    /// </summary>
    const string gauche = "FrontonGauche/but(Clone)", droite = "FrontonDroite/but(Clone)";

    // the children shown under a part of the goal model, as dump prints them
    static string Montre(string but, string partie) =>
        string.Join(",", Hote.Trouver(but + "/modeleBut/" + partie).transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name));

    /// <summary>
    /// Only the object's own active flag, not whether its parents are active.
    /// </summary>
    static bool Actif(string chemin) => Hote.Trouver(chemin).activeSelf;

    /// <summary>
    /// Reads a label such as "12.5 m" as 12.5.
    /// </summary>
    static float Metres(string objet) => float.Parse(Composant<Text>(objet).text.Replace(" m", ""));

    /// <summary>
    /// One bit per layer; -1 means every layer is drawn.
    /// </summary>
    static int Masque(string camera) => Composant<Camera>(camera).cullingMask;

    [Fact]
    public void PanneauButRemplitLeButChoisi()
    {
        Action("click " + droite);
        // Clicking the right goal sets the chosen side to 3.
        Assert.Equal(3, Global.coteTerrainChoisi);
        Action("Global setRemplissageCotesButCoteBut 3");
        Action("Global setRemplissageCotesBut 1");
        Action("Global setRemplissageHautBut 3");
        Action("Global setRemplissageBasBut 2");
        Action("Global setBasketBut 1");
        string dump = Action("dump " + droite);
        // In the dump each part of the goal shows one active fill and its mesh, and the basket
        // part shows its top basket.
        Assert.Contains("    #1 remplissage1 mesh=remplissageCoteDroite1", dump);
        Assert.Contains("    #3 remplissage3 mesh=remplissageHaut3", dump);
        Assert.Contains("    #2 remplissage2 mesh=remplissageBas2", dump);
        Assert.Contains("    #4 panierBasket\n      #0 panierHaut mesh", dump.Replace("\r", ""));
        Assert.Equal("remplissage2", Montre(droite, "remplissageCoteGauche"));
        Assert.Equal("panierHaut", Montre(droite, "panierBasket"));
        // the other goal keeps its fills
        Assert.Equal("remplissage2", Montre(gauche, "remplissageCoteDroite"));
        Assert.Equal("remplissage0", Montre(gauche, "remplissageHaut"));
        Assert.False(Actif(gauche + "/modeleBut/panierBasket"));
    }

    [Fact]
    public void RemplissageCote4AllongeLeTerrainALaConstructionSuivante()
    {
        float avant = Metres("ValueLongueur");
        Action("click " + gauche);
        Action("Global setRemplissageCotesButCoteBut 2");
        Action("Global setRemplissageCotesBut 4");
        // Fill 4 shows on the goal model at once, but the length label changes only at the next
        // build.
        Assert.Equal("remplissage4", Montre(gauche, "remplissageCoteGauche"));
        Assert.Equal(avant, Metres("ValueLongueur"));
        Action("PalissadeHaut switchBVolley true");
        // The rebuild triggered by the volley switch adds 0.4 to the length; the length cartouche
        // repeats the label with "- " in front.
        Assert.Equal(avant + 0.4f, Metres("ValueLongueur"), 3);
        Assert.Equal("- " + Composant<Text>("ValueLongueur").text, Composant<Text>("CartoucheLongueurTerrain").text);
    }

    [Theory]
    [InlineData(gauche, droite)]
    [InlineData(droite, gauche)]
    public void PanierEtGrillesHautesDuButPrincipal(string but, string autre)
    {
        Action("click " + but);
        Action("Global switchPanierBasketPrincipal false");
        Action("Global switchGrillesHautesPrincipal false");
        Assert.False(Actif(but + "/modeleBut/panierBasketPrincipal"));
        Assert.False(Actif(but + "/modeleBut/grillesHautes"));
        Assert.True(Actif(autre + "/modeleBut/panierBasketPrincipal"));
        Assert.True(Actif(autre + "/modeleBut/grillesHautes"));
        Action("Global switchPanierBasketPrincipal true");
        Assert.True(Actif(but + "/modeleBut/panierBasketPrincipal"));
        // Turning the basket back on leaves the high panels off: the two switches are independent.
        Assert.False(Actif(but + "/modeleBut/grillesHautes"));
        Action("Global switchGrillesHautesPrincipal true");
        Assert.True(Actif(but + "/modeleBut/grillesHautes"));
    }

    // After a restart, a new project starts with the goals of a first launch: the previous project's combined goal, main
    // basket and high panels, corner placement and goal side fills are not carried over.
    [Fact]
    public void RedemarrerRendLesButsDUnPremierLancement()
    {
        // Changes a combined goal, the side fills, the main basket and high panels, and the corner
        // placement before restarting.
        Action("ToggleBasketGaucheComb0 isOn true");
        Action("click " + gauche);
        Action("Global setRemplissageCotesButCoteBut 2");
        Action("Global setRemplissageCotesBut 3");
        Action("Global switchPanierBasketPrincipal false");
        Action("Global switchGrillesHautesPrincipal false");
        Action("Global switchGrilleAnglePalissade false");
        Action("Global restartGame");
        NouveauProjet();
        // The new project after the restart must start with the first-launch values, not the ones
        // set above.
        Assert.False(Global.bCombineBresilienGauche);
        Assert.True(Global.bAnglesDansPalissade);
        Assert.True(Actif(gauche + "/modeleBut/panierBasketPrincipal"));
        Assert.True(Actif(gauche + "/modeleBut/grillesHautes"));
        Assert.Equal("remplissage2", Montre(gauche, "remplissageCoteGauche"));
        Assert.Equal("remplissage2", Montre(droite, "remplissageCoteGauche"));
    }

    [Fact]
    public void Persos3DSurLeButDroit()
    {
        Assert.False(Actif(droite + "/modeleBut/persosSeconds"));
        // The 3D figures show up on the right goal only after majPersos3D runs.
        Action("Global majPersos3D");
        Assert.True(Actif(droite + "/modeleBut/persosSeconds"));
    }

    [Fact]
    public void FrontonsSeulsPuisButsSeulsEtRetour()
    {
        // Bit masks of the two layers, from their names.
        int palissades = 1 << LayerMask.NameToLayer("Palissades"), frontons = 1 << LayerMask.NameToLayer("Frontons");
        string[] cameras = { "CameraUI", gauche + "/cameraBut", droite + "/cameraBut" };
        Action("Global afficherFrontonsSeuls true");
        // Showing only the end walls hides the fence layer and keeps the end-wall layer for the UI
        // camera and both goal cameras.
        Assert.All(cameras, c => Assert.Equal(0, Masque(c) & palissades));
        Assert.All(cameras, c => Assert.NotEqual(0, Masque(c) & frontons));
        Action("Global afficherFrontonsSeuls false");
        // Turning it off restores every layer and unticks its toggle.
        Assert.All(cameras, c => Assert.Equal(-1, Masque(c)));
        Assert.False(Composant<Toggle>("ToggleAfficherFrontonsSeuls").isOn);
        Action("Global afficherButsSeuls true");
        // Showing only the goals draws everything except the end-wall layer, and ticks the
        // fences-only toggle.
        Assert.All(cameras, c => Assert.Equal(~frontons, Masque(c)));
        Assert.True(Composant<Toggle>("ToggleAfficherPalissadesSeules").isOn);
        Action("Global afficherButsSeuls false");
        Assert.All(cameras, c => Assert.Equal(-1, Masque(c)));
    }

    [Fact]
    public void ButReconstruitMontreCeQueGlobalTient()
    {
        Action("click " + droite);
        // These choices are made on the right goal, then the volley switch rebuilds the end walls.
        Action("Global setRemplissageCotesButCoteBut 2");
        Action("Global setRemplissageCotesBut 3");
        Action("Global setRemplissageBasBut 1");
        Action("Global setBasketBut 2");
        Action("Global switchPanierBasketPrincipal false");
        GameObject ancien = Hote.Trouver(droite);
        Action("PalissadeHaut switchBVolley true");
        // Unity's overloaded equality makes a destroyed object compare equal to null, so this
        // shows the old goal was replaced.
        Assert.True(ancien == null);
        // The new goal must show the fills and basket held in Global, and the main basket stays
        // off only on the right goal.
        Assert.Equal("remplissage3", Montre(droite, "remplissageCoteGauche"));
        Assert.Equal("remplissage4", Montre(droite, "remplissageCoteDroite"));
        Assert.Equal("remplissage1", Montre(droite, "remplissageBas"));
        Assert.Equal("grilleHaute", Montre(droite, "panierBasket"));
        Assert.True(Actif(droite + "/modeleBut/panierBasket"));
        Assert.False(Actif(droite + "/modeleBut/panierBasketPrincipal"));
        Assert.True(Actif(gauche + "/modeleBut/panierBasketPrincipal"));
        Assert.False(Actif(gauche + "/modeleBut/panierBasket"));
    }

    [Fact]
    public void PanierDuButGardeDansGlobalEtAllongeLaPlateforme()
    {
        float avant = float.Parse(Composant<InputField>("inputlLongueurPF").text);
        // With no goal clicked, the basket setter acts on the left goal, setting its height and
        // flag.
        Action("Global setBasketBut 2");
        Assert.Equal(2, Global.hauteurPanierBasketGauche);
        Assert.True(Global.bPanierBasketGauche);
        Assert.False(Global.bPanierBasketDroite);
        Action("PalissadeHaut switchBVolley true");
        // After the rebuild the platform length grows by espaceBasket divided by 100.
        Assert.Equal(avant + Global.espaceBasket / 100f, float.Parse(Composant<InputField>("inputlLongueurPF").text), 3);
        Action("Global setBasketBut 0");
        Assert.Equal(0, Global.hauteurPanierBasketGauche);
        Assert.False(Global.bPanierBasketGauche);
        Assert.False(Actif(gauche + "/modeleBut/panierBasket"));
        // Basket height 0 clears the flag, hides the basket part and leaves none of its children
        // active.
        Assert.Equal("", Montre(gauche, "panierBasket"));
    }

    [Theory]
    [InlineData(gauche, 250f)]
    [InlineData(droite, 70f)]
    public void CameraDuButTourneAutourDeLaVerticaleFaceAuBut(string but, float angle)
    {
        Transform camera = Hote.Trouver(but + "/cameraBut").transform;
        // The orbit camera's starting angle is the yaw checked below: 250 for the left goal and 70
        // for the right.
        Assert.Equal(angle, camera.GetComponent<cameraOrbitale>().initialAngleX);
        Vector3 haut = camera.rotation * new Vector3(0, 1, 0), avant = camera.rotation * new Vector3(0, 0, 1);
        // The camera's up vector stays vertical, so it turns only around the vertical axis.
        Assert.Equal(1f, haut.y, 3);
        Assert.Equal(angle, camera.eulerAngles.y, 2);
        // on the court side of its goal, looking at it
        Vector3 versBut = Hote.Trouver(but).transform.position - camera.position;
        // The camera lies closer to the court's centre line in x than its goal does.
        Assert.True(System.Math.Abs(camera.position.x) < System.Math.Abs(Hote.Trouver(but).transform.position.x));
        // The camera's forward direction, projected on the ground, points toward the goal
        // (positive dot product).
        Assert.True(avant.x * versBut.x + avant.z * versBut.z > 0);
    }
}
