using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The court: fences, end walls with their goals, corners and track, built when the designer opens, and each option
// that rebuilds a line.
public class CourTests : Banc
{
    public CourTests() : base(true) { NouveauProjet(); }

    static string[] Enfants(string ligne) => Hote.Trouver(ligne).transform.Cast<Transform>().Select(t => t.name).ToArray();

    static bool Actif(string chemin) => Hote.Trouver(chemin).activeSelf;

    static int Indice(string ligne, string nom) => System.Array.IndexOf(Enfants(ligne), nom);

    [Fact]
    public void CourEtPisteConstruitesALOuverture()
    {
        foreach (string ligne in new[] { "PalissadeHaut", "palissadeBas" })
        {
            string[] enfants = Enfants(ligne);
            Assert.Equal("grilleAngleDroit(Clone)", enfants.First());
            Assert.Equal("grilleAngleDroit(Clone)", enfants.Last());
            Assert.Single(enfants, "poteauVolley(Clone)");
        }
        foreach (string ligne in new[] { "FrontonGauche", "FrontonDroite" })
        {
            string[] enfants = Enfants(ligne);
            Assert.Single(enfants, "but(Clone)");
            Assert.Equal(2, enfants.Count(n => n == "poteauBut(Clone)"));
        }
        Transform piste = Hote.Trouver("ConteneurPiste").transform;
        Assert.Equal(2 * 8, piste.childCount);
        Assert.All(piste.Cast<Transform>(), t => Assert.Contains(t.Cast<Transform>(), m => m.gameObject.activeSelf && m.name.EndsWith("_70cm")));

        Action("Piste largeurCouloirs 90");
        Action("Piste ChoixLargeurCouloir");
        Assert.True(Actif("ConteneurPiste/pisteHAUT0/objet_piste_90cm"));
        Assert.False(Actif("ConteneurPiste/pisteHAUT0/objet_piste_70cm"));
        Assert.True(Actif("ConteneurPiste/pisteNO1/objet_rond_90cm"));
    }

    [Fact]
    public void VolleyEtPaniersLateraux()
    {
        Action("PalissadeHaut switchBVolley false");
        Assert.DoesNotContain("poteauVolley(Clone)", Enfants("PalissadeHaut"));
        Assert.DoesNotContain("poteauVolley(Clone)", Enfants("palissadeBas"));

        Action("PalissadeHaut switchBPanierBasketLateralGauche true");
        int panier = Indice("PalissadeHaut", "poteauBasket(Clone)");
        Assert.True(Actif("PalissadeHaut/#" + panier + "/grilleHaute"));
        Action("PalissadeHaut changeHauteurBPanierBasketLateralGauche 0");
        panier = Indice("PalissadeHaut", "poteauBasket(Clone)");
        Assert.True(Actif("PalissadeHaut/#" + panier + "/panierHaut"));
        Assert.False(Actif("PalissadeHaut/#" + panier + "/grilleHaute"));
    }

    [Fact]
    public void ButsBresiliensEtButCombine()
    {
        Action("PalissadeHaut switchBButBresilienGauche true");
        Assert.Contains("butBresilien1m(Clone)", Enfants("PalissadeHaut"));
        Action("PalissadeHaut changeLargeurButBresilienGauche 101");
        Assert.Contains("butBresilien1m1(Clone)", Enfants("palissadeBas"));
        Action("PalissadeHaut changeLargeurButBresilienGauche 200");
        Assert.Contains("butBresilien2m(Clone)", Enfants("PalissadeHaut"));

        Action("Global changeCombineBresilienGauche true");
        Action("PalissadeHaut switchBVolley true");
        Assert.Contains("butBresilien1m21(Clone)", Enfants("PalissadeHaut"));
        Assert.All(Hote.Trouver("PalissadeHaut/#" + Indice("PalissadeHaut", "butBresilien1m21(Clone)")).GetComponentsInChildren<grille>(true),
            g => Assert.True(g.bCombineBresilien));
    }

    // Through the scene's toggles: a Brazilian goal then a side basket on the same side keeps the goal, with the basket
    // on it; 3 m frames switch "no side basket" on, which takes the baskets off and leaves the goal.
    [Fact]
    public void ButBresilienEtPaniersLaterauxParLeursToggles()
    {
        Action("TogglebbGauche1 isOn true");
        Action("ToggleBasketGauche1 isOn true");
        Action("ToggleBasketDroite2 isOn true");
        int but = Indice("PalissadeHaut", "butBresilien1m(Clone)");
        Assert.True(Actif("PalissadeHaut/#" + but + "/faceBut/panierHaut"));
        Assert.Contains("poteauBasket(Clone)", Enfants("PalissadeHaut"));

        Action("palissadeBas changeHauteurGrilles 3");
        Assert.True(Composant<Toggle>("ToggleBasketGauche0").isOn);
        Assert.False(Global.bPanierBasketLateralGauche || Global.bPanierBasketLateralDroite);
        Assert.DoesNotContain("poteauBasket(Clone)", Enfants("PalissadeHaut"));
        but = Indice("PalissadeHaut", "butBresilien1m(Clone)");
        Assert.False(Actif("PalissadeHaut/#" + but + "/faceBut/panierHaut"));
    }

    [Fact]
    public void AnglesHauteursTypeEtPareBallonDesPalissades()
    {
        Action("PalissadeHaut changeTypeAngle 1");
        Assert.Equal("grilleAngleRond(Clone)", Enfants("PalissadeHaut").First());
        Assert.Equal("grilleAngleRondBas(Clone)", Enfants("palissadeBas").First());

        Action("PalissadeHaut changeHauteurGrilles 2");
        int grille = Indice("PalissadeHaut", "grille2m(Clone)");
        Assert.True(Actif("PalissadeHaut/#" + grille + "/grilleBase/grille2m"));
        Assert.False(Actif("palissadeBas/#" + Indice("palissadeBas", "grille2m(Clone)") + "/grilleBase/grille2m"));

        Action("PalissadeHaut changeTypeGrilleGlobal 1");
        Assert.Equal("grilleBois2m", Composant<MeshFilter>("PalissadeHaut/#" + grille + "/grilleBase").mesh.name);

        Action("Global switchModePareBallon true");
        Action("PalissadeHaut switchPareBallon 4");
        Assert.True(Actif("PalissadeHaut/#" + grille + "/grilleBase/pareFilet45/filet4m"));
        Assert.False(Actif("PalissadeHaut/#" + grille + "/grilleBase/pareFilet45/filet2m"));
    }

    // Through the corner toggles: a corner type that the fence can't hold (a 6 m court with two 2 m Brazilian goals; the
    // line takes 2 m and the corners' extra size off the length) is refused, the previous toggle comes back alone, and
    // the fence stays whole.
    [Fact]
    public void AngleRefuseQuandLaPalissadeNeLeTientPas()
    {
        Action("ToggleDroit isOn true");
        Action("Piste longueurTerrain 600");
        Action("TogglebbGauche2 isOn true");
        Action("TogglebbDroite2 isOn true");
        Action("ToggleArrondi isOn true");
        Assert.Equal(0, Global.angleType);
        Assert.Equal(new[] { true, false, false }, new[] { "ToggleDroit", "ToggleArrondi", "Toggle45" }.Select(t => Composant<Toggle>(t).isOn));
        Assert.Equal(new[] { "poteau1(Clone)", "butBresilien2m(Clone)", "poteau1(Clone)", "butBresilien2m(Clone)", "poteau1(Clone)" }, Enfants("PalissadeHaut"));
    }

    // A line that leaves a 0.5 m gap between two posts (a 6.5 m wide court for the end wall; an 8 m fence with a 2 m
    // Brazilian goal) is cleared, and nothing of it is built.
    [Fact]
    public void UnIntervalleDeDemiMetreVideLaLigne()
    {
        Action("Piste largeurTerrain 650");
        Assert.DoesNotContain("Exception", Action("FrontonGauche majLigne"));
        Assert.Empty(Enfants("FrontonGauche"));
        Action("Piste longueurTerrain 800");
        Assert.DoesNotContain("Exception", Action("TogglebbGauche2 isOn true"));
        Assert.Empty(Enfants("PalissadeHaut"));
    }

    [Fact]
    public void AnglesDansLaPalissadeOuLeFronton()
    {
        // the corner panel takes the fence's frame height (1 m) or, out of the fence, the end wall's (2 m)
        Assert.False(Actif("PalissadeHaut/#0/grilleBase/grille2m"));
        Action("Global switchGrilleAnglePalissade false");
        Assert.True(Actif("PalissadeHaut/#0/grilleBase/grille2m"));
    }

    [Fact]
    public void HauteursEtPareBallonDesFrontons()
    {
        Action("FrontonGauche changeHauteurGrilles 3");
        int grille = Indice("FrontonGauche", "grille2m(Clone)");
        Assert.True(Actif("FrontonGauche/#" + grille + "/grilleBase/grille3m"));
        Assert.False(Actif("FrontonDroite/#" + Indice("FrontonDroite", "grille2m(Clone)") + "/grilleBase/grille3m"));

        Action("Global switchModePareBallon true");
        Action("FrontonGauche switchPareBallon 5");
        int poteauBut = Indice("FrontonGauche", "poteauBut(Clone)");
        Assert.True(Actif("FrontonGauche/#" + poteauBut + "/modele5m"));
        Assert.True(Actif("FrontonGauche/#" + grille + "/grilleBase/pareFilet140/filet5m"));
        Assert.True(Actif("FrontonGauche/but(Clone)/modeleBut/filet/filet5m"));
    }

    // Fence: the line (court length less 2 m and the corners) rounded down to the metre, or to the half metre from 50 cm
    // on, always to the metre with volleyball; a cell a quarter metre; the volleyball post in the middle cell, the side
    // baskets on the quarter posts (odd cells).
    [Theory]
    [InlineData(2020, false, 73, 19, 55)]
    [InlineData(2090, false, 75, 19, 57)]
    [InlineData(2400, false, 87, 23, 65)]
    [InlineData(2400, true, 85, 21, 65)]
    public void CasesDeLaPalissade(int longueurTerrain, bool bVolley, int nbCases, int case25, int case75)
    {
        Action("Global bPanierBasketLateralGauche true");
        Action("Global bPanierBasketLateralDroite true");
        Action("Global bVolley " + bVolley);
        Action("Piste longueurTerrain " + longueurTerrain);
        Action("PalissadeHaut majLigne");
        string[] cases = Composant<palissade>("PalissadeHaut").tabConstruction;
        Assert.Equal(nbCases + 1, cases.Length);
        Assert.Equal("poteauBasket", cases[case25]);
        Assert.Equal("poteauBasket", cases[case75]);
        Assert.Equal(bVolley ? 1 : 0, cases.Count(c => c == "poteauVolley"));
        if (bVolley) Assert.Equal("poteauVolley", cases[(nbCases + 1) / 2]);
    }

    // End wall: the width less the corners and 10 cm, rounded as the fence; half the cells kept even by taking off half a
    // metre; the goal between the posts on either side of the middle post.
    [Theory]
    [InlineData(1430, 57)]
    [InlineData(1500, 57)]
    public void CasesDuFronton(int largeurTerrain, int nbCases)
    {
        Action("Piste largeurTerrain " + largeurTerrain);
        Action("FrontonGauche majLigne");
        fronton mur = Composant<fronton>("FrontonGauche");
        Assert.Equal(nbCases + 1, mur.tabConstruction.Length);
        Assert.Equal((nbCases + 1) / 2, mur.case50);
        Assert.Equal("but", mur.tabConstruction[mur.case50]);
    }
}
