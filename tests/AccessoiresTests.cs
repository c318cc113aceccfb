/*
 * Checks placing accessories on the court: which drag items each size offers, dropping an item on
 * a sensor of a fence line or end wall, deleting through the alert, and saving and reopening. Each
 * test types lines into the host through Action and then checks the scene, the statics in Global
 * and the JSON records that savePHP builds. Records are read by reflection from savePHP's private
 * field, so Enregistrements triggers a save before reading, while DerniersEnregistrements only
 * reads what the last save left. Most tests start from NouveauProjet; the reopen test uses
 * ProjetEnregistre so the project exists on the server.
 */
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Accessories: the size picked for the drag items, dragging an item onto a fence or end wall, deleting through the
// alert, and the accessories saved and reopened through the server.
public class AccessoiresTests : Banc
{
    /// <summary>
    /// Passing true makes Banc start the local server and point Scene.adresseServeur at it, which
    /// the save and reopen steps post to.
    /// </summary>
    public AccessoiresTests() : base(true) { }

    /// <summary>
    /// Shared sensor paths, where "#n" picks a child by index. The drag tests below expect the
    /// first two to put their accessory under PalissadeHaut and the third under palissadeBas.
    /// </summary>
    const string capteurPortail2m = "ConteneurCapteurs2m/ConteneurCapteurs2mHaut/#2/capteur";
    const string capteurBancHaut = "ConteneurCapteursAssisDebout/ConteneurCapteursAssisDeboutHaut/#2/capteur";
    const string capteurPMRBas = "ConteneurCapteurs2m/ConteneurCapteurs2mBas/#2/capteur";

    /// <summary>The records savePHP.saveAccessoires builds (and posts), as JSONObject prints them.</summary>
    string Enregistrements()
    {
        // Runs saveAccessoires first so the field holds records for the current scene; without it
        // the read would return an earlier save's records.
        Action("ScriptPHP saveAccessoires");
        return DerniersEnregistrements();
    }

    /// <summary>
    /// Gets the non-public instance field j of the savePHP on ScriptPHP by reflection and prints
    /// it. With no accessory placed it prints "null", which the drop-without-target and delete
    /// tests compare against.
    /// </summary>
    static string DerniersEnregistrements() =>
        ((JSONObject)typeof(savePHP).GetField("j", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Composant<savePHP>("ScriptPHP"))).Print(false);

    /// <summary>
    /// Searches child objects too, so it returns every placed accessory under a line, whatever its
    /// depth.
    /// </summary>
    static accessoires[] Accessoires(string ligne) => Hote.Trouver(ligne).GetComponentsInChildren<accessoires>();

    [Fact]
    public void TailleAfficheLesPMRSeulementEn2EtVaAuxElements()
    {
        NouveauProjet();
        Action("Global changeTailleAccessoireInter 1");
        // At size 1 both PMR items stay hidden (alpha 0) and cannot be used.
        Assert.Contains("DragInsertAccessoirePMR alpha=0 noninteractable", Action("dump PanelE51 1"));
        Assert.Contains("DragInsertAccessoirePMR2 alpha=0 noninteractable", Action("dump PanelE51 1"));
        Assert.Equal(1, Composant<scriptDragAccessoire>("DragInsertAccessoirePortail").tailleAccessoire);
        // The chosen size reaches both the drag item and Global.tailleAccessoireInsert.
        Assert.Equal(1, Global.tailleAccessoireInsert);

        Action("Global changeTailleAccessoireInter 2");
        string panneau = Action("dump PanelE51 1");
        // Removing "\r" lets "\n" match on either line ending, and the newline right after alpha=1
        // proves that no "noninteractable" flag follows.
        Assert.Contains("DragInsertAccessoirePMR alpha=1\n", panneau.Replace("\r", ""));
        Assert.Contains("DragInsertAccessoirePMR2 alpha=1\n", panneau.Replace("\r", ""));
        foreach (string item in new[] { "Portail", "PMR", "PMR2" })
            Assert.Equal(2, Composant<scriptDragAccessoire>("DragInsertAccessoire" + item).tailleAccessoire);

        Action("Global changeTailleAccessoireInter 3");
        // At size 3 the gate item follows the size, but the PMR items are disabled again.
        Assert.Equal(3, Composant<scriptDragAccessoire>("DragInsertAccessoirePortail").tailleAccessoire);
        Assert.False(Composant<CanvasGroup>("DragInsertAccessoirePMR").interactable);
    }

    /// <summary>
    /// Columns: drag item suffix, size, target sensor, line expected to hold the clone, prefab
    /// name, the sensor's block index, and the side written to the record (0 top line, 1 bottom
    /// line, 2 left end wall).
    /// </summary>
    [Theory]
    [InlineData("Portail", 1, "ConteneurCapteurs1m/ConteneurCapteurs1mHaut/#5/capteur", "PalissadeHaut", "accessoirePortail1m", 27, 0)]
    [InlineData("Portail", 2, capteurPortail2m, "PalissadeHaut", "accessoirePortail2m", 25, 0)]
    [InlineData("Portail", 3, "ConteneurCapteurs3m/ConteneurCapteurs3mHaut/#2/capteur", "PalissadeHaut", "accessoirePortail3m", 19, 0)]
    [InlineData("PMR", 2, capteurPMRBas, "palissadeBas", "accessoirePMR2m", 25, 1)]
    [InlineData("PMR2", 2, "ConteneurCapteurs2m/ConteneurCapteurs2mHaut/#5/capteur", "PalissadeHaut", "accessoirePMR22m", 55, 0)]
    [InlineData("Banc", 2, capteurBancHaut, "PalissadeHaut", "accessoireBanc", 25, 0)]
    [InlineData("Poubelle", 2, "ConteneurCapteursPoubelle/ConteneurCapteursPoubelleBas/#2/capteur", "palissadeBas", "accessoirePoubelle", 21, 1)]
    [InlineData("AppuiVelo", 2, "ConteneurCapteursVeloGauche/#2/capteur", "FrontonGauche", "accessoireAppuiVelo", 15, 2)]
    public void GlisserUnAccessoireSurSaCible(string item, int taille, string cible, string ligne, string nom, int position, int cote)
    {
        NouveauProjet();
        Action("Global changeTailleAccessoireInter " + taille);
        // The target's world position is read before the drop and serves as the reference for the
        // placement checks.
        Vector3 capteur = Hote.Trouver(cible).transform.position;
        // The record's position must match this block index, so the index is checked on the sensor
        // first.
        Assert.Equal(position, Composant<capteurAccessoire>(cible).getIndiceBloc());

        // A drag line with a target drops the item onto that sensor; without one the item is
        // released over nothing.
        Action("drag DragInsertAccessoire" + item + " " + cible);

        Assert.Contains(nom + "(Clone)", Action("dump " + ligne + " 1"));
        Transform accessoire = Hote.Trouver(ligne + "/" + nom + "(Clone)").transform;
        Assert.Equal(nom, accessoire.GetComponent<accessoires>().nomAccessoire);
        // Matches the exact JSON fragment, with the key order and values that saveAccessoires
        // prints.
        Assert.Contains("{\"nom\":\"" + nom + "\",\"position\":" + position + ",\"palissade\":" + cote + "}", Enregistrements());
        // After the drop, both drag flags and the receiving sensor are cleared, and no red
        // highlight box remains in the engine.
        Assert.False(Global.bDragAccessoire || Global.bDragAccessoireLache);
        Assert.Null(Global.CapteurReceptionAccessoire);
        Assert.DoesNotContain(Moteur.Objets, o => o.name.StartsWith("conteneurBoiteRouge"));

        // The size table's value divided by 100 gives the width in scene units; a value of 200
        // gives 2.
        float largeur = int.Parse(Global.tailleObjets[nom].ToString()) / 100f;
        // Gates and PMR items are built into the line, so they must replace panels; the other
        // items sit next to the line.
        if (item == "Portail" || item.StartsWith("PMR"))
        {
            // dans la ligne : l'accessoire couvre la cible, et plus aucun panneau ni poteau n'est sous lui
            float debut = accessoire.position.x, fin = debut + largeur;
            // The item spans from its x to x plus its width, and the sensor must fall inside that
            // span.
            Assert.InRange(capteur.x, debut, fin);
            Assert.Equal(capteur.z, accessoire.position.z, 2);
            foreach (Transform t in Hote.Trouver(ligne).transform)
            {
                // Skips the item itself, children that are neither panel nor post, and pieces with
                // no entry in the size table.
                if (t == accessoire || !(t.name.StartsWith("grille") || t.name.StartsWith("poteau")) || !Global.tailleObjets.ContainsKey(t.name.Replace("(Clone)", ""))) continue;
                // A post counts as a point of width 0; a panel spans its own width from its x.
                float x = t.position.x, l = t.name.StartsWith("grille") ? int.Parse(Global.tailleObjets[t.name.Replace("(Clone)", "")].ToString()) / 100f : 0;
                // Overlap test with a 0.01 margin, so touching pieces pass: an item from 4 to 6
                // and a 2-wide panel at 2 give 4 > 4.01, false, so no overlap.
                Assert.False(x + l > debut + 0.01f && x < fin - 0.01f, t.name + " at " + x + " under " + nom);
            }
        }
        else
        {
            // à côté de la ligne : posé sur la cible
            Assert.InRange(accessoire.position.x - capteur.x, -0.15f, 0.15f);
            // Items beside the line must sit within 0.15 of the sensor on both x and z.
            Assert.InRange(accessoire.position.z - capteur.z, -0.15f, 0.15f);
        }
    }

    [Fact]
    public void LacherSansCibleNePoseRien()
    {
        NouveauProjet();
        int enfants = Hote.Trouver("PalissadeHaut").transform.childCount;
        // Both drags have no target, so nothing may be added to the line or recorded, and the drag
        // flag must end false.
        Action("drag DragInsertAccessoirePortail");
        Action("drag DragInsertAccessoireBanc");
        Assert.Equal(enfants, Hote.Trouver("PalissadeHaut").transform.childCount);
        Assert.Equal("null", Enregistrements());
        Assert.False(Global.bDragAccessoire);
    }

    [Fact]
    public void UnLacherApresUnDepotNeReposePasSurLaCiblePrecedente()
    {
        NouveauProjet();
        // Each drop on a target is followed by a drop with no target. The line must end with
        // exactly the two placed items, sorted by name so the check does not depend on child
        // order.
        Action("drag DragInsertAccessoireBanc " + capteurBancHaut);
        Action("drag DragInsertAccessoireBanc");
        Action("drag DragInsertAccessoirePortail " + capteurPortail2m);
        Action("drag DragInsertAccessoirePortail");
        Assert.Equal(new[] { "accessoireBanc", "accessoirePortail2m" }, Accessoires("PalissadeHaut").Select(a => a.nomAccessoire).OrderBy(n => n));
    }

    // The engine may pass over a target twice before leaving it, and disable another target meanwhile: one red box,
    // gone with the drag-out, and the drop still lands on the target under the item.
    [Fact]
    public void DeuxSurvolsEtUneAutreCibleDesactiveeGardentLaCible()
    {
        NouveauProjet();
        // Sends the drag events by hand, in an order the engine can produce: two hovers, another
        // sensor disabled, then end of drag before drag-out.
        GameObject banc = Hote.Trouver("DragInsertAccessoireBanc"), cible = Hote.Trouver(capteurBancHaut);
        banc.SendMessage("OnBeginDrag");
        cible.SendMessage("OnDragOver", banc);
        cible.SendMessage("OnDragOver", banc);
        Hote.Trouver(capteurPortail2m).SetActive(false);
        banc.SendMessage("OnEndDrag");
        cible.SendMessage("OnDragOut", banc);
        // Runs the engine's pending work, so the drop and the box removal happen before the
        // checks.
        Moteur.Executer();
        Assert.Equal("accessoireBanc", Assert.Single(Accessoires("PalissadeHaut")).nomAccessoire);
        Assert.DoesNotContain(Moteur.Objets, o => o.name.StartsWith("conteneurBoiteRouge"));
    }

    // A 2 m gate whose left end post (top line), then right end post (bottom line), falls on the side basket's post.
    [Fact]
    public void PortailContreLePanierLateralGardeLePanier()
    {
        NouveauProjet();
        // Turns on the left side basket on the top line; the two gate drops below land on the top
        // line's sensor and then on a bottom-line sensor.
        Action("PalissadeHaut switchBPanierBasketLateralGauche true");
        Action("Global changeTailleAccessoireInter 2");
        Action("drag DragInsertAccessoirePortail " + capteurPortail2m);
        Action("drag DragInsertAccessoirePortail ConteneurCapteurs2m/ConteneurCapteurs2mBas/#1/capteur");
        foreach (string ligne in new[] { "PalissadeHaut", "palissadeBas" })
            Assert.Equal("poteauBasket", Composant<palissade>(ligne).tabConstruction[21]);
    }

    [Fact]
    public void SupprimerUnAccessoire()
    {
        NouveauProjet();
        // The line's dump before any drop, compared at the end to show that the deletion rebuilds
        // the line.
        string ligne = Action("dump PalissadeHaut 1");
        Action("drag DragInsertAccessoirePortail " + capteurPortail2m);
        string portail = "PalissadeHaut/accessoirePortail2m(Clone)";

        Action("Global switchBAccessoiresEffacables false");
        // With deletion off, a click leaves the alert off and the gate in place.
        Action("click " + portail);
        Assert.Contains("#6 AlerteAccessoire (off)", Action("dump PanelAlertes 1"));
        Assert.Single(Accessoires("PalissadeHaut"));

        Action("Global switchBAccessoiresEffacables true");
        Action("click " + portail);
        // With deletion on, the click shows the alert panel; confirming hides it, removes the gate
        // and clears the records.
        Assert.StartsWith("PanelAlertes alpha=1", Action("dump PanelAlertes 1"));
        Assert.Contains("#6 AlerteAccessoire\n", Action("dump PanelAlertes 1").Replace("\r", ""));
        Action("CanvasAlertes confirmerSuppression");
        Assert.Contains("#6 AlerteAccessoire (off)", Action("dump PanelAlertes 1"));
        Assert.StartsWith("PanelAlertes alpha=0", Action("dump PanelAlertes 1"));
        Assert.Empty(Accessoires("PalissadeHaut"));
        Assert.Equal("null", Enregistrements());
        // la ligne est reconstruite avec le panneau et le poteau que le portail remplaçait
        Assert.Equal(ligne, Action("dump PalissadeHaut 1"));
    }

    [Fact]
    public void AnnulerGardeLAccessoireEtConfirmerVisaitLAccessoireClique()
    {
        NouveauProjet();
        Action("Global switchBAccessoiresEffacables true");
        Action("drag DragInsertAccessoireBanc " + capteurBancHaut);
        Action("drag DragInsertAccessoirePMR " + capteurPMRBas);

        Action("click PalissadeHaut/accessoireBanc(Clone)");
        // Closing the alert cancels. The later confirm then finds no alert open and must not
        // delete anything.
        Action("CanvasAlertes fermerAlerte");
        Assert.Contains("#6 AlerteAccessoire (off)", Action("dump PanelAlertes 1"));
        Action("CanvasAlertes confirmerSuppression");
        Assert.Single(Accessoires("PalissadeHaut"));

        // A second click and a confirm remove only the clicked bench, leaving the PMR item on the
        // bottom line.
        Action("click PalissadeHaut/accessoireBanc(Clone)");
        Action("CanvasAlertes confirmerSuppression");
        Assert.Empty(Accessoires("PalissadeHaut"));
        Assert.Equal("accessoirePMR2m", Assert.Single(Accessoires("palissadeBas")).nomAccessoire);
    }

    [Fact]
    public void SupprimerUnAccessoireDeFrontonLeRetireEtRendSaCible()
    {
        NouveauProjet();
        Action("Global switchBAccessoiresEffacables true");
        Action("drag DragInsertAccessoireAppuiVelo ConteneurCapteursVeloDroite/#1/capteur");
        // An item on the right end wall is recorded with side 3.
        Assert.Contains("\"palissade\":3", Enregistrements());
        int capteurs = Hote.Trouver("ConteneurCapteursVeloDroite").transform.childCount;

        Action("click FrontonDroite/accessoireAppuiVelo(Clone)");
        Action("CanvasAlertes confirmerSuppression");
        Assert.Empty(Accessoires("FrontonDroite"));
        Assert.Equal("null", Enregistrements());
        // After deletion, the sensor container has as many children as it had with the item
        // placed.
        Assert.Equal(capteurs, Hote.Trouver("ConteneurCapteursVeloDroite").transform.childCount);
    }

    [Fact]
    public void AccessoiresEnregistresEtRouverts()
    {
        // ProjetEnregistre creates the project on the server and returns the code used below to
        // reopen it.
        string code = ProjetEnregistre();

        Action("Global changeTailleAccessoireInter 3");
        Action("drag DragInsertAccessoirePortail ConteneurCapteurs3m/ConteneurCapteurs3mHaut/#2/capteur");
        Action("Global changeTailleAccessoireInter 2");
        Action("drag DragInsertAccessoirePMR2 " + capteurPMRBas);
        Action("drag DragInsertAccessoireBanc " + capteurBancHaut);
        Action("drag DragInsertAccessoirePoubelle ConteneurCapteursPoubelle/ConteneurCapteursPoubelleBas/#4/capteur");
        Action("drag DragInsertAccessoireAppuiVelo ConteneurCapteursVeloDroite/#1/capteur");
        // A full project save, whose accessory records are read straight from the field, without
        // running saveAccessoires again.
        Action("ScriptPHP sauvegardeProjet");
        string enregistres = DerniersEnregistrements();
        // Five "nom" keys, one for each dropped accessory.
        Assert.Equal(5, Regex.Matches(enregistres, "\"nom\"").Count);
        // A restart clears the scene; reopening by code must rebuild it from the server.
        Action("Global restartGame");
        Assert.Empty(Accessoires("PalissadeHaut"));
        OuvrirParCode(code);

        // The reopened project must produce the same record text, and each accessory must be back
        // on its line or end wall; the PMR2 item dropped on the bottom sensor goes to
        // palissadeBas.
        Assert.Equal(enregistres, Enregistrements());
        Assert.Equal(new[] { "accessoireBanc", "accessoirePortail3m" }, Accessoires("PalissadeHaut").Select(a => a.nomAccessoire).OrderBy(n => n));
        Assert.Equal(new[] { "accessoirePMR22m", "accessoirePoubelle" }, Accessoires("palissadeBas").Select(a => a.nomAccessoire).OrderBy(n => n));
        Assert.Equal("accessoireAppuiVelo", Assert.Single(Accessoires("FrontonDroite")).nomAccessoire);
    }
}
