/*
 * Runs the welcome and project jobs through text commands and reads the server replacement's
 * output back as text to find the SMS lines and project codes it sends. SaisirClient types each
 * customer field and fires its end-of-edit handler. CreerProjet builds on it to create a project
 * and open it with the newest code found in that output, and AssertConfigurateurOuvert checks the
 * state an open must leave. Most tests start from CreerProjet, then save, restart or reopen, and
 * compare the static fields of accueil and the scene with what was entered.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The welcome and project jobs against the server replacement: version check, new project by SMS code, open by
// code, forgotten code, save and variants, switch variant, restart.
public class ProjetTests : Banc
{
    public ProjetTests() : base(true) { }

    string Texte(string objet) => Composant<Text>(objet).text;

    /// <summary>
    /// Takes the last match in the server output, so after a resend or a second project it returns
    /// the newest code; with no match at all, Last throws.
    /// </summary>
    string DernierCode() => Regex.Matches(sortieServeur.ToString(), @"code projet est (\d+)").Last().Groups[1].Value;

    /// <summary>
    /// Runs the lines in order and drops their replies.
    /// </summary>
    void Actions(params string[] lignes)
    {
        foreach (string l in lignes) Action(l);
    }

    void SaisirClient(string nom, string telephone, string cp, string ville)
    {
        // Each field's text is set first and its handler then called with the same value, in the
        // order name, phone, postal code, city.
        Actions("InputNom text " + nom, "Accueil entrerNom " + nom, "InputTelephone text " + telephone, "Accueil testerPhone " + telephone,
            "InputCP text " + cp, "Accueil testerCP " + cp, "InputVille text " + ville, "Accueil entrerVille " + ville);
    }

    /// <summary>A new project by the SMS path, the designer open; returns its code.</summary>
    string CreerProjet()
    {
        Action("Accueil nouveauProjet");
        SaisirClient("Durand", "698765432", "33000", "Bordeaux");
        // saveProject sends the SMS that DernierCode reads; typing that code and sending testCode
        // true opens the designer.
        Action("ScriptPHP saveProject");
        string code = DernierCode();
        Actions("TextCode text " + code, "ScriptPHP testCode true");
        return code;
    }

    void AssertConfigurateurOuvert()
    {
        // Together these checks cover the welcome canvas being gone, the wait overlay finished,
        // the alerts hidden and new-project blocking released.
        Assert.False(Hote.Trouver("CanvasAccueil").activeSelf);
        // the bar goes 0.2, 0.5, 0.8, 1: only the last step (rafficherPoteauxPerso) puts it back to 0 and closes the overlay
        Assert.Equal(0f, Composant<Scrollbar>("ScrollWait").size);
        Assert.False(Hote.Trouver("PanneauWait").activeSelf);
        Assert.Equal(0f, Composant<CanvasGroup>("PanelAlertes").alpha);
        Assert.False(Global.bBloquerNouveau);
    }

    // savePHP.Start runs the check with the first frame: the local version is set between the build and that frame.
    [Theory]
    [InlineData("1.0", "Vous disposez de la dernière version de l'application : 1.0")]
    [InlineData("0.9", "Votre version de l'application n'est pas à jour (0.9). Veuillez contacter Terrains Delta pour obtenir la dernière version : 1.0")]
    [InlineData("1.1-BETA", "Cette version de l'application est une version de test. (1.1-BETA)")]
    [InlineData("1.1-ALPHA", "Cette version de l'application est une version de test. (1.1-ALPHA)")]
    public void VerificationDeVersion(string versionLocale, string texte)
    {
        Moteur.Reinitialiser();
        Moteur.ChargerScene();
        Composant<accueil>("Accueil").version = versionLocale;
        Moteur.Executer();
        // The texts show a reference version of 1.0: an equal version is current, a lower one is
        // out of date, and a BETA or ALPHA suffix marks a test build even above 1.0.
        Assert.Equal(texte, Texte("TexteVersion"));
    }

    [Fact]
    public void NouveauProjetParCodeSMS()
    {
        Action("Accueil nouveauProjet");
        SaisirClient("Durand", "698765432", "33000", "");
        // With the city empty, the validate button stays disabled until the city is filled.
        Assert.False(Composant<Button>("BoutonValiderInfos").interactable);
        Actions("InputVille text Bordeaux", "Accueil entrerVille Bordeaux");
        Assert.True(Composant<Button>("BoutonValiderInfos").interactable);

        Action("ScriptPHP saveProject");
        string code = DernierCode();
        // The SMS goes to prefix 33 joined to the number, and the header reads name, city, postal
        // code.
        Assert.Contains("SMS à 33698765432", sortieServeur.ToString());
        Assert.True(Hote.Trouver("PanneauSMS").activeSelf);
        Assert.Equal("Durand - Bordeaux - 33000", Texte("HeaderCPVille"));
        Assert.StartsWith("- Code " + code + " du ", Texte("CartoucheCodeProjet"));

        Action("ScriptPHP renvoiCodeProject");
        // A resend repeats the same code, so the text appears twice, and the resend button is then
        // hidden.
        Assert.Equal(2, Regex.Matches(sortieServeur.ToString(), "code projet est " + code).Count);
        Assert.False(Hote.Trouver("BtnRenvoiCode").activeSelf);

        Actions("TextCode text " + code, "ScriptPHP testCode true");
        AssertConfigurateurOuvert();
        Assert.True(Hote.Trouver("BoutonsHeader").activeSelf);
    }

    [Fact]
    public void ValiderDeuxFoisNeCreeQuUnProjet()
    {
        Action("Accueil nouveauProjet");
        SaisirClient("Durand", "698765432", "33000", "Bordeaux");
        Actions("ScriptPHP saveProject", "ScriptPHP saveProject");
        // The second saveProject on the same entry sends no second code.
        Assert.Single(Regex.Matches(sortieServeur.ToString(), "code projet est"));
    }

    [Fact]
    public void NomOuVilleVideRemetLaValeurPrecedente()
    {
        Action("Accueil nouveauProjet");
        SaisirClient("Durand", "698765432", "33000", "Bordeaux");
        // the host has no empty value: the field's end of edit as the engine sends it
        Composant<InputField>("InputNom").text = Composant<InputField>("InputVille").text = "";
        // Called with an empty value, each handler restores the last accepted value, so the
        // validate button stays enabled.
        Composant<accueil>("Accueil").entrerNom("");
        Composant<accueil>("Accueil").entrerVille("");
        Assert.Equal("Durand", Composant<InputField>("InputNom").text);
        Assert.Equal("Bordeaux", Composant<InputField>("InputVille").text);
        Assert.True(Composant<Button>("BoutonValiderInfos").interactable);
    }

    [Fact]
    public void PrefixeEtTelephone()
    {
        Action("Accueil nouveauProjet");
        Actions("InputTelephone text 0", "Accueil tester1ercaracInit 0");
        // A leading 0 is refused by clearing the field.
        Assert.Equal("", Composant<InputField>("InputTelephone").text);

        Actions("InputTelephoneInternational text 32", "Accueil testerInternationalTel 32", "Accueil testerPhone 61234567");
        // The prefix is kept as a string and the number as an int, and the prefix is copied into
        // the recall form's prefix field.
        Assert.Equal(("32", 61234567), (accueil.international, accueil.telephone));
        Assert.Equal("32", Composant<InputField>("InputRappelTelephoneInternational").text);

        // a prefix other than 33/41/32 is ignored, an empty one puts 33 back in both fields
        Action("Accueil testerInternationalTel 44");
        Assert.Equal("32", accueil.international);
        Composant<accueil>("Accueil").testerInternationalTel("");
        Assert.Equal("33", accueil.international);
        Assert.Equal("33", Composant<InputField>("InputTelephoneInternational").text);

        // 8 digits do not match the 33 pattern: the last accepted number comes back
        Actions("InputTelephone text 12345678", "Accueil testerPhone 12345678");
        // 12345678 is refused under 33, so the field and the stored number go back to 61234567,
        // accepted earlier under 32.
        Assert.Equal("61234567", Composant<InputField>("InputTelephone").text);
        Assert.Equal(61234567, accueil.telephone);
    }

    [Fact]
    public void TelephoneTropLongOuAvecUneLettreRefuse()
    {
        Action("Accueil nouveauProjet");
        Actions("InputTelephone text 612345678", "Accueil testerPhone 612345678");
        foreach (string tel in new[] { "6123456789012", "612345678a" })
        {
            // The 13-digit number is beyond the int range and the other has a letter; both are
            // refused without an exception in either reply, and the 9-digit number stays in the
            // field and in the stored int.
            Assert.DoesNotContain("Exception", Action("InputTelephone text " + tel) + Action("Accueil testerPhone " + tel));
            Assert.Equal(("612345678", 612345678), (Composant<InputField>("InputTelephone").text, accueil.telephone));
        }
        // under 32 a 9-digit number still passes, as testerTousChamps accepts it
        Actions("Accueil testerInternationalTel 32", "InputTelephone text 471234567", "Accueil testerPhone 471234567");
        Assert.Equal(471234567, accueil.telephone);
    }

    [Fact]
    public void CodePostalSelonPrefixe()
    {
        Action("Accueil nouveauProjet");
        Actions("InputCP text 1000", "Accueil testerCP 1000");
        // Under prefix 33 a 4-digit code is refused: CodePostal becomes "0" and the field is
        // cleared. Under 41, the same 1000 is kept as 01000.
        Assert.Equal(("0", ""), (accueil.CodePostal, Composant<InputField>("InputCP").text));
        Actions("Accueil testerInternationalTel 41", "Accueil testerCP 1000");
        Assert.Equal("01000", accueil.CodePostal);
    }

    [Fact]
    public void ChoixSocieteEnregistreAvecLeProjet()
    {
        Action("Accueil toggleSociete false");
        // bSociete is an int flag, with 0 for false. Toggled to 1 before the restart, it is still
        // 1 after it, and opening by code brings back the 0 saved with the project.
        Assert.Equal(0, accueil.bSociete);
        string code = CreerProjet();
        Actions("Accueil toggleSociete true", "Global restartGame");
        Assert.Equal(1, accueil.bSociete);
        OuvrirParCode(code);
        Assert.Equal(0, accueil.bSociete);
    }

    [Fact]
    public void OuvrirParCodeRendCeQuiEtaitEnregistre()
    {
        string code = CreerProjet();
        // options first: rebuilding a line puts its panels back to the default
        Actions("TogglebbGauche1 isOn true", "ToggleBasketGauche1 isOn true",
            "Global changeGrilleEditable true", "click PalissadeHaut/#2/#0", "Global changeTypeGrille 1",
            "Global changePoteauEditable true", "click PalissadeHaut/#3", "Global doublerPoteau true",
            "ToggleCouleur3 isOn true", "ScriptUICouleur selectionnerObjet 1", "ScriptUICouleur changeCouleur 3",
            "Global switchEntretoises true", "Piste largeurCouloirs 90");
        // The accessory is added by a direct call into slot 55 of tabAccessoiresAssisDebout.
        Composant<palissade>("PalissadeHaut").ajoutAccessoire("accessoireBanc", 55);
        Actions("ScriptPHP sauvegardeProjet", "Global restartGame");
        // After the restart the colour index is back to 4, so the 3 read after opening can only
        // come from the save.
        Assert.Equal(4, Composant<majUIcouleurs>("ScriptUICouleur").indiceCouleurTerrain);

        OuvrirParCode(code);
        AssertConfigurateurOuvert();
        Assert.Equal("Durand - Bordeaux - 33000", Texte("HeaderCPVille"));
        Assert.Equal(("33", 698765432), (accueil.international, accueil.telephone));
        Assert.Equal(90, Composant<piste>("Piste").largeurCouloirs);
        Assert.True(Composant<Toggle>("Toggle90cm").isOn);
        Assert.True(Global.bEntretoiseVisible);
        Assert.True(Global.bButBresilienGauche && Global.bPanierBasketLateralGauche);
        Assert.Equal(3, Composant<majUIcouleurs>("ScriptUICouleur").indiceCouleurTerrain);
        // Grid type 1 on PalissadeHaut/#2/#0 shows as the grilleBois2m mesh; Single checks that
        // rebuilding the line added no second accessory object.
        Assert.Equal("grilleBois2m", Composant<MeshFilter>("PalissadeHaut/#2/#0").mesh.name);
        Assert.True(Composant<poteau>("PalissadeHaut/#3").bDouble);
        Assert.Equal("accessoireBanc", Composant<palissade>("PalissadeHaut").tabAccessoiresAssisDebout[55]);
        Assert.Single(Composant<palissade>("PalissadeHaut").GetComponentsInChildren<accessoires>());
    }

    [Fact]
    public void CodeFauxNeChangeRienPuisProjetJamaisEnregistreOuvreParDefaut()
    {
        string code = CreerProjet();
        Action("Global restartGame");
        // A wrong code leaves the open panel and welcome canvas up, with project id 0 and an empty
        // header.
        OuvrirParCode("000000");
        Assert.True(Hote.Trouver("PanneauOuvrir").activeSelf);
        Assert.True(Hote.Trouver("CanvasAccueil").activeSelf);
        Assert.Equal((0, ""), (accueil.id_projet, Texte("HeaderCPVille")));

        // The project was only created with saveProject and never saved with sauvegardeProjet, so
        // it opens with defaults: width 70, colour 4, no accessory.
        OuvrirParCode(code);
        AssertConfigurateurOuvert();
        Assert.Equal(70, Composant<piste>("Piste").largeurCouloirs);
        Assert.Equal(4, Composant<majUIcouleurs>("ScriptUICouleur").indiceCouleurTerrain);
        Assert.Empty(Composant<palissade>("PalissadeHaut").GetComponentsInChildren<accessoires>());
    }

    [Fact]
    public void CodeOublieRenvoyeParSMS()
    {
        string code = CreerProjet();
        Actions("Global restartGame", "Accueil ouvrirProjet", "Accueil oubliCode");
        Assert.True(Hote.Trouver("PanneauRappel").activeSelf);
        // The recall form refuses a leading 0 the same way the welcome form does.
        Actions("InputRappelTel text 0", "Accueil tester1ercaracRappel 0");
        Assert.Equal("", Composant<InputField>("InputRappelTel").text);
        Actions("InputRappelTel text 698765432", "Accueil testerPhone 698765432", "InputRappelCP text 33000", "Accueil testerCP 33000",
            "ScriptPHP recoverCode");
        // recoverCode sends the same SMS text as the creation did, so that exact line is counted
        // twice.
        Assert.Equal(2, Regex.Matches(sortieServeur.ToString(), "SMS à 33698765432 : votre code projet est " + code).Count);
    }

    [Fact]
    public void SauvegardeEnPlacePuisVariantesEtSauverQuitter()
    {
        CreerProjet();
        int idBase = accueil.id_projet;
        // The first sauvegardeProjet after creation saves in place: the id stays, the label ends
        // in v.0, and no variant list appears yet.
        Action("ScriptPHP sauvegardeProjet");
        Assert.Equal(idBase, accueil.id_projet);
        Assert.EndsWith(" v.0", Texte("CartoucheCodeProjet"));
        Assert.True(Hote.Trouver("AlerteSave").activeSelf);
        Assert.False(Hote.Trouver("DropVariantes").activeSelf);

        // The second save creates a variant with a new id; it is listed after the base version,
        // selected, and labelled v.1.
        Action("ScriptPHP sauvegardeProjet");
        Assert.NotEqual(idBase, accueil.id_projet);
        Assert.Contains("options=[Version de base|Variante 1 créée à l'instant] value=1", Action("dump DropVariantes"));
        Assert.EndsWith(" v.1", Texte("CartoucheCodeProjet"));

        // With save-and-quit switched on, the next save makes v.2 and shows the save-and-quit
        // alert.
        Actions("Global switchSaveAndQuit", "ScriptPHP sauvegardeProjet");
        Assert.EndsWith(" v.2", Texte("CartoucheCodeProjet"));
        Assert.True(Hote.Trouver("AlerteSaveEtQuit").activeSelf);
    }

    [Fact]
    public void ChangerDeVariante()
    {
        CreerProjet();
        Action("ScriptPHP sauvegardeProjet");
        int idBase = accueil.id_projet;
        // The first save makes the base in place; the width change and the combined goal go into
        // variant 1.
        Actions("Piste largeurCouloirs 90", "ToggleBasketGaucheComb0 isOn true", "ScriptPHP sauvegardeProjet");
        int idVariante = accueil.id_projet;

        // Selecting entry 0 reloads the base: width 70, footer and panels transparent, save button
        // disabled.
        Action("DropVariantes value 0");
        Assert.Equal(idBase, accueil.id_projet);
        Assert.Equal(70, Composant<piste>("Piste").largeurCouloirs);
        Assert.Equal(0f, Composant<CanvasGroup>("CanvaFooter").alpha);
        Assert.Equal(0f, Composant<CanvasGroup>("CanvaPanneaux").alpha);
        Assert.False(Composant<Button>("BtnSauvegarder").interactable);
        AssertConfigurateurOuvert();

        Action("DropVariantes value 1");
        Assert.Equal(idVariante, accueil.id_projet);
        Assert.Equal(90, Composant<piste>("Piste").largeurCouloirs);
        // The combined goal shows as a butBresilien1m20 clone under PalissadeHaut.
        Assert.Contains(Hote.Trouver("PalissadeHaut").transform.Cast<Transform>(), t => t.name == "butBresilien1m20(Clone)");
        Assert.Equal(1f, Composant<CanvasGroup>("CanvaFooter").alpha);
        Assert.True(Composant<Button>("BtnSauvegarder").interactable);

        // a variant saved without the combined goal, opened after the one with it, doesn't show it
        Actions("ToggleBasketGauche0 isOn true", "ScriptPHP sauvegardeProjet", "DropVariantes value 1", "DropVariantes value 2");
        Assert.DoesNotContain(Hote.Trouver("PalissadeHaut").transform.Cast<Transform>(), t => t.name.StartsWith("butBresilien"));
    }

    [Fact]
    public void RedemarrerRevientALAccueil()
    {
        CreerProjet();
        // Two saves leave a base and a variant, so the restart has a variant list to clear.
        Action("ScriptPHP sauvegardeProjet");
        Action("ScriptPHP sauvegardeProjet");
        accueil avant = Composant<accueil>("Accueil");
        Action("Global restartGame");
        // The restart replaces the accueil component, and its static fields return to 0, "0" and
        // empty, with no variant ids left.
        Assert.NotSame(avant, Composant<accueil>("Accueil"));
        Assert.True(Hote.Trouver("PanneauAccueil").activeInHierarchy);
        Assert.False(Hote.Trouver("BoutonsHeader").activeSelf);
        Assert.Equal("", Texte("HeaderCPVille"));
        Assert.StartsWith("Vous disposez", Texte("TexteVersion"));
        Assert.Equal((0, "0", "", 0, 0), (accueil.telephone, accueil.CodePostal, accueil.ville, accueil.id_projet, accueil.id_parent));
        Assert.Empty(accueil.tabIdVariantes);
    }
}
