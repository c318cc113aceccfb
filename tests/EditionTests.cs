/*
 * Each test drives the designer through text commands sent with Action and reads the scene back
 * through slash paths in which "#n" is the n-th child, so every path such as "PalissadeHaut/#4/#0"
 * depends on the order in which a line builds its children. A selection lives in
 * Global.grilleSelec or Global.poteauSelec and lights a highlight child of the panel or post; the
 * editing modes and the ball-stop mode decide what a click does. Post heights are checked through
 * the one "modele…" child each post keeps active, and the last test saves a project, restarts and
 * reopens it by code.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Editing one panel or one post in the designer of a new project, the ball-stop mode, base plates, and a
// customised panel and post saved and reopened by code.
public class EditionTests : Banc
{
    /// <summary>
    /// Unlike the court tests, the constructor opens no project, so each test starts with
    /// NouveauProjet or, for the save test, ProjetEnregistre.
    /// </summary>
    public EditionTests() : base(true) { }

    // The model a post shows ("modele3m"), as dump prints it.
    static string Modele(string poteau) =>
        Hote.Trouver(poteau).transform.Cast<Transform>().Single(t => t.gameObject.activeSelf && t.name.StartsWith("modele")).name;

    // A panel's visible height: its 2 m and 3 m overlays shown or not.
    static int Hauteur(string grille) =>
        1 + (Hote.Trouver(grille + "/#0/#0").activeSelf ? 1 : 0) + (Hote.Trouver(grille + "/#0/#1").activeSelf ? 1 : 0);

    /// <summary>
    /// Reads activeSelf, the object's own flag, so a child can read true while a parent above it is
    /// hidden.
    /// </summary>
    static bool Allume(string objet) => Hote.Trouver(objet).activeSelf;

    /// <summary>
    /// The tests expect "played" once a selection opens the panel and "rewound" once its editing
    /// mode is switched off.
    /// </summary>
    static string Motion(string panneau) => Composant<EMSimpleMotion>(panneau).etat;

    /// <summary>
    /// GetComponentsInChildren without includeInactive skips toggles on hidden objects, and the
    /// names come back in hierarchy order.
    /// </summary>
    static string[] TogglesAllumes(string panneau) =>
        Hote.Trouver(panneau).GetComponentsInChildren<Toggle>().Where(t => t.isOn).Select(t => t.name).ToArray();

    [Fact]
    public void SelectionnerEtDeselectionnerUneGrille()
    {
        NouveauProjet();
        // With editing off, a click neither lights the highlight child "#1" nor sets
        // Global.grilleSelec.
        Action("click FrontonGauche/#1/#0");
        Assert.False(Allume("FrontonGauche/#1/#1"));
        Assert.Null(Global.grilleSelec);

        Action("Global changeGrilleEditable true");
        Assert.True(Allume("AlerteGrilleEditable"));
        Action("click FrontonGauche/#1/#0");
        Assert.True(Allume("FrontonGauche/#1/#1"));
        Assert.Equal("played", Motion("PanelE31"));
        // The panel's toggles show the selected panel's own height and type, 2 m and steel for a
        // new end wall.
        Assert.Equal(new[] { "ToggleGrillePerso2m" }, TogglesAllumes("PanelE31-1"));
        Assert.Equal(new[] { "ToggleGrillePersoAcier" }, TogglesAllumes("PanelE31-2"));

        // Type 1 goes to the selected panel only; reselecting it later shows the wood toggle, so
        // the toggles are read from the panel on each selection.
        Action("Global changeTypeGrille 1");
        // Clicking another panel moves the selection and turns the first panel's highlight off.
        Action("click PalissadeHaut/#2/#0");
        Assert.False(Allume("FrontonGauche/#1/#1"));
        Action("click FrontonGauche/#1/#0");
        Assert.Equal(new[] { "ToggleGrillePersoBois" }, TogglesAllumes("PanelE31-2"));

        Action("Global desactiverGrilleSelec");
        Assert.False(Allume("FrontonGauche/#1/#1"));
        Assert.Null(Global.grilleSelec);
        Action("Global changeGrilleEditable false");
        Assert.Equal("rewound", Motion("PanelE31"));
    }

    [Fact]
    public void ChangerTypeHauteurEtAffichageDUneGrille()
    {
        NouveauProjet();
        Action("Global changeGrilleEditable true");
        Action("click PalissadeHaut/#4/#0");

        Action("Global changeTypeGrille 5");
        Assert.Contains("mesh=grillePlastique2m", Action("dump PalissadeHaut/#4/#0 0"));
        Assert.Equal(new[] { "inox", "fixations", "plastique" }, Composant<Renderer>("PalissadeHaut/#4/#0").sharedMaterials.Select(m => m.name));

        // Going 3, 2, then 1 checks both raising and lowering: Hauteur counts the 2 m and 3 m
        // overlays, and the posts on either side, #3 and #5, take the same height.
        foreach (int h in new[] { 3, 2, 1 })
        {
            Action("Global changeHauteurGrille " + h);
            Assert.Equal(h, Hauteur("PalissadeHaut/#4"));
            Assert.Equal("modele" + h + "m", Modele("PalissadeHaut/#3"));
            Assert.Equal("modele" + h + "m", Modele("PalissadeHaut/#5"));
        }

        // The display switch acts on the same "#1" child that the selection lights.
        Action("Global changeAffichageGrille false");
        Assert.False(Allume("PalissadeHaut/#4/#1"));
        Action("Global changeAffichageGrille true");
        Assert.True(Allume("PalissadeHaut/#4/#1"));
    }

    [Fact]
    public void EditerUnPoteauEtLeDoubler()
    {
        NouveauProjet();
        // With post editing off, a click selects no post.
        Action("click FrontonGauche/#2");
        Assert.Null(Global.poteauSelec);

        Action("Global changePoteauEditable true");
        Assert.True(Allume("AlertePoteauEditable"));
        Action("click FrontonGauche/#2");
        Assert.True(Allume("FrontonGauche/#2/#1/#1"));
        Assert.Equal("played", Motion("PanelE41"));
        // The double-post toggle is enabled for this end-wall post; the fence post clicked at the
        // end leaves it disabled.
        Assert.True(Composant<Toggle>("TogglePoteauDouble").enabled);

        // Doubling lights the "#0" child under both "#1" and "#5" of the post; undoubling turns
        // the first off again.
        Action("Global doublerPoteau true");
        Assert.True(Allume("FrontonGauche/#2/#1/#0"));
        Assert.True(Allume("FrontonGauche/#2/#5/#0"));
        Action("Global doublerPoteau false");
        Assert.False(Allume("FrontonGauche/#2/#1/#0"));

        Action("Global desactiverPoteauSelec");
        Assert.False(Allume("FrontonGauche/#2/#1/#1"));
        Action("click PalissadeHaut/#3");
        Assert.False(Composant<Toggle>("TogglePoteauDouble").enabled);
    }

    // The panels beside an end-wall post, read before and after it, are those next to it, not those at the line's ends.
    [Fact]
    public void PoteauDeFrontonLitLesGrillesQuiLeBordent()
    {
        NouveauProjet();
        Action("Global changeGrilleEditable true");
        foreach (string grille in new[] { "FrontonGauche/#3", "FrontonGauche/#11" })
        {
            // Panels #3 and #11 go to 3 m while the other panels keep their built height, so
            // reading 3 proves the neighbours were used.
            Action("click " + grille + "/#0");
            Action("Global changeHauteurGrille 3");
        }
        fronton mur = Composant<fronton>("FrontonGauche");
        // Direction 1 reads the panel after post #2, that is #3; direction -1 reads the panel
        // before post #12, that is #11.
        Assert.Equal(3, mur.getHauteurPrecNextGrille(Composant<poteau>("FrontonGauche/#2").indice, 1));
        Assert.Equal(3, mur.getHauteurPrecNextGrille(Composant<poteau>("FrontonGauche/#12").indice, -1));
    }

    [Fact]
    public void ModePareBallonUnClicBasculeLeFiletDuPoteau()
    {
        NouveauProjet();
        Action("Global switchModePareBallon true");
        // In ball-stop mode a click switches the post's net (child "#1/#2") on or off without
        // selecting the post.
        Action("click FrontonGauche/#2");
        Assert.True(Allume("FrontonGauche/#2/#1/#2"));
        Assert.Null(Global.poteauSelec);
        Action("click FrontonGauche/#2");
        Assert.False(Allume("FrontonGauche/#2/#1/#2"));

        // hauteur de pare-ballon par défaut du côté : 4 m
        Action("PalissadeHaut switchPareBallon 4");
        // With the side's ball-stop set to 4 m, a first click gives the post its 4 m model and a
        // second click takes it back to the 1 m frame height.
        Action("click PalissadeHaut/#5");
        Assert.Equal("modele4m", Modele("PalissadeHaut/#5"));
        Action("click PalissadeHaut/#5");
        Assert.Equal("modele1m", Modele("PalissadeHaut/#5"));

        // After razHauteurPB the click still turns the net on, but the model stays at 1 m.
        Action("Global razHauteurPB");
        Action("click PalissadeHaut/#5");
        Assert.True(Composant<poteau>("PalissadeHaut/#5").bPareBallon);
        Assert.Equal("modele1m", Modele("PalissadeHaut/#5"));
    }

    [Fact]
    public void PlatinesMasqueesPuisAfficheesSurTousLesPoteaux()
    {
        NouveauProjet();
        // Each base plate shows through its first child; the count below finds one plate per post.
        static bool[] platines() =>
            ((platine[])Object.FindObjectsOfType(typeof(platine))).Select(p => p.transform.GetChild(0).gameObject.activeSelf).ToArray();
        int nbPoteaux = ((poteau[])Object.FindObjectsOfType(typeof(poteau))).Length;
        Assert.Equal(nbPoteaux, platines().Length);

        Action("Global switchPlatinesVisibles false");
        Assert.DoesNotContain(true, platines());
        // les poteaux reconstruits après le choix le suivent
        Action("PalissadeHaut switchBVolley false");
        // Removing the volleyball post rebuilds the fence, and the new plates stay hidden.
        Assert.DoesNotContain(true, platines());

        Action("Global switchPlatinesVisibles true");
        Assert.DoesNotContain(false, platines());
    }

    [Fact]
    public void GrilleEtPoteauPersonnalisesRevenusApresEnregistrementEtReouverture()
    {
        // The returned code is what OuvrirParCode uses below to reopen the saved project.
        string code = ProjetEnregistre();

        Action("Global changeGrilleEditable true");
        Action("click PalissadeHaut/#4/#0");
        Action("Global changeTypeGrille 2");
        Action("Global changeHauteurGrille 2");
        Action("Global changePoteauEditable true");
        Action("click PalissadeHaut/#5");
        Action("Global doublerPoteau true");
        // un poteau avec son pare-ballon, doublé puis dédoublé, reste personnalisé
        Action("Global switchModePareBallon true");
        // In ball-stop mode the click puts a net on end-wall post #2; with the mode off, the next
        // click selects it so it can be doubled and undoubled.
        Action("click FrontonGauche/#2");
        Action("Global switchModePareBallon false");
        Action("click FrontonGauche/#2");
        Action("Global doublerPoteau true");
        Action("Global doublerPoteau false");
        Action("ScriptPHP sauvegardeProjet");

        Action("Global restartGame");
        // An empty fence proves that what is checked after reopening was rebuilt from the save and
        // not left over.
        Assert.Equal(0, Hote.Trouver("PalissadeHaut").transform.childCount);
        OuvrirParCode(code);

        Assert.Contains("mesh=grillePlastique2m", Action("dump PalissadeHaut/#4/#0 0"));
        Assert.Equal(2, Hauteur("PalissadeHaut/#4"));
        Assert.Equal("modele2m", Modele("PalissadeHaut/#5"));
        // Post #5 keeps its doubling and, from panel #4, its 2 m model.
        Assert.True(Allume("PalissadeHaut/#5/#1/#0"));
        Assert.True(Allume("FrontonGauche/#2/#1/#2"));
        Assert.False(Allume("FrontonGauche/#2/#1/#0"));
        // The wait panel is hidden once the project has been reopened.
        Assert.False(Allume("PanneauWait"));
    }

    // Règles : quels poteaux suivent la nouvelle hauteur d'une grille

    [Fact]
    public void GrilleDAngleLesPoteauxDesDeuxCotesDeLAngleSuivent()
    {
        NouveauProjet();
        Action("Global changeGrilleEditable true");
        // Panel #0 is the corner, so raising it moves fence post #1 and the end wall's first post
        // #0, but not end-wall post #14 at the other corner.
        Action("click PalissadeHaut/#0/#0");
        Action("Global changeHauteurGrille 3");
        Assert.Equal("modele3m", Modele("PalissadeHaut/#1"));
        Assert.Equal("modele3m", Modele("FrontonGauche/#0"));
        Assert.Equal("modele2m", Modele("FrontonGauche/#14"));

        // en redescendant, chaque poteau garde la plus haute de ses deux grilles
        Action("Global changeHauteurGrille 1");
        Assert.Equal("modele1m", Modele("PalissadeHaut/#1"));
        Assert.Equal("modele2m", Modele("FrontonGauche/#0"));

        // Panel #22 is the bottom fence's last one, at the corner with the right end wall, so the
        // posts following it are #21 and the end wall's #14.
        Action("click palissadeBas/#22/#0");
        Action("Global changeHauteurGrille 3");
        Assert.Equal("modele3m", Modele("palissadeBas/#21"));
        Assert.Equal("modele3m", Modele("FrontonDroite/#14"));
        Assert.Equal("modele2m", Modele("FrontonDroite/#0"));
    }

    [Fact]
    public void PoteauDeButGardeSaHauteurQuandLaGrilleVoisineChange()
    {
        NouveauProjet();
        Action("Global changeGrilleEditable true");
        // Lowering panel #5 brings post #4 down to 2 m, the height of its other panel, while post
        // #6 keeps its 3 m model; panel #9 does the same with #8 keeping 3 m.
        Action("click FrontonGauche/#5/#0");
        Action("Global changeHauteurGrille 1");
        Assert.Equal("modele2m", Modele("FrontonGauche/#4"));
        Assert.Equal("modele3m", Modele("FrontonGauche/#6"));

        Action("click FrontonGauche/#9/#0");
        Action("Global changeHauteurGrille 1");
        Assert.Equal("modele3m", Modele("FrontonGauche/#8"));
        Assert.Equal("modele2m", Modele("FrontonGauche/#10"));
    }

    [Fact]
    public void SurGrilleSuperposeeAbaisserRendLaSelectionALaBase()
    {
        NouveauProjet();
        Action("Global changeGrilleEditable true");
        // Clicking the overlay "#0/#0" selects it and lights its own highlight; lowering the panel
        // to 1 m hides the overlay, so the selection falls back to the base panel and its 1 m
        // toggle.
        Action("click FrontonGauche/#1/#0/#0");
        Assert.True(Allume("FrontonGauche/#1/#0/#0/#0"));
        Action("Global changeHauteurGrille 1");
        Assert.Equal(1, Hauteur("FrontonGauche/#1"));
        Assert.True(Allume("FrontonGauche/#1/#1"));
        Assert.Same(Composant<grille>("FrontonGauche/#1/#0"), Global.grilleSelec);
        Assert.Equal(new[] { "ToggleGrillePerso1m" }, TogglesAllumes("PanelE31-1"));
    }

    [Fact]
    public void AfficherMasquerUneGrilleSuperposeeAgitSurSaSurbrillance()
    {
        NouveauProjet();
        Action("Global changeGrilleEditable true");
        Action("click FrontonGauche/#1/#0/#0");
        // The display switch on an overlay hides and shows its highlight, and showing it again
        // leaves the panel at 2 m.
        Action("Global changeAffichageGrille false");
        Assert.False(Allume("FrontonGauche/#1/#0/#0/#0"));
        Action("Global changeAffichageGrille true");
        Assert.True(Allume("FrontonGauche/#1/#0/#0/#0"));
        Assert.Equal(2, Hauteur("FrontonGauche/#1"));
    }

    [Fact]
    public void UneSeuleSelectionEntreGrillesPoteauxEtModePareBallon()
    {
        NouveauProjet();
        Action("Global changeGrilleEditable true");
        Action("click FrontonGauche/#1/#0");
        // Switching post editing on clears the panel selection and its highlight; panel editing
        // clears a post selection, and the ball-stop mode clears a panel selection.
        Action("Global changePoteauEditable true");
        Assert.Null(Global.grilleSelec);
        Assert.False(Allume("FrontonGauche/#1/#1"));

        Action("click FrontonGauche/#2");
        Action("Global changeGrilleEditable true");
        Assert.Null(Global.poteauSelec);
        Assert.False(Allume("FrontonGauche/#2/#1/#1"));

        Action("click FrontonGauche/#1/#0");
        Action("Global switchModePareBallon true");
        Assert.Null(Global.grilleSelec);
        Assert.False(Allume("FrontonGauche/#1/#1"));
    }

    [Fact]
    public void Option3mGriseeSousUnPareBallonDe1Ou2m()
    {
        NouveauProjet();
        Action("Global switchModePareBallon true");
        Action("PalissadeHaut switchPareBallon 2");
        Action("Global switchModePareBallon false");
        Action("Global changeGrilleEditable true");
        Action("click PalissadeHaut/#2/#0");
        // Under a 2 m ball-stop the 3 m choice can't be picked; once the side's ball-stop is 4 m
        // it can again.
        Assert.False(Composant<Toggle>("ToggleGrillePerso3m").interactable);

        Action("Global switchModePareBallon true");
        Action("PalissadeHaut switchPareBallon 4");
        Action("Global switchModePareBallon false");
        Action("click PalissadeHaut/#2/#0");
        Assert.True(Composant<Toggle>("ToggleGrillePerso3m").interactable);
    }
}
