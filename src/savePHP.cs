/*
 * Saves and reloads a sports-ground layout project through form POSTs to PHP endpoints under url,
 * and drives the related UI. Each request method stores its endpoint in urlEnvoyee and its fields
 * in form, then starts a coroutine that reads both before its first yield, so back-to-back calls
 * such as the six saves in sauvegardeProjet each send their own data. Saving gathers values from
 * piste, the Global statics, the colour script and the scene's grids, poles and accessories.
 * Loading parses '/-/', '///' or '---' separated replies by position back into those same places
 * and sets toggles and inputs found by GameObject name. Opening a project runs openProjet and
 * openPiste side by side; the piste reply starts openGlobales, which ends in
 * scriptAccueil.ouvrirAppli. Accessory loading ends with two timed steps that redisplay
 * accessories, then custom grids and poles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Text.RegularExpressions;
using System.Linq;

public class savePHP : MonoBehaviour
{
    /// <summary>
    /// Base address for every endpoint in this class except getVersion2025, which uses url2025;
    /// each request appends a PHP script name. Being public and serialized, a value set on the
    /// component overrides this initializer.
    /// </summary>
    public string url = "https://planner.example/";
    private string url2025 = "https://planner.example/toto/";

    /// <summary>
    /// Endpoint of the request being started, overwritten by every request method. Coroutines read
    /// it before their first yield, so a later log line after the yield may show a newer request's
    /// endpoint.
    /// </summary>
    string urlEnvoyee;

    /// <summary>
    /// Form of the request being started; each request method replaces it with a new WWWForm before
    /// adding fields, and the coroutine takes its data before yielding.
    /// </summary>
    WWWForm form;

    public piste piste;
    public palissade palissadeHaut;
    public palissade palissadeBas;
    public fronton frontonGauche;
    public fronton frontonDroite;
    public accueil scriptAccueil;
    public majUIcouleurs scriptCouleurs;

    public CanvasGroup PanneauAlertes;
    public GameObject AlerteSave;
    public GameObject AlerteSaveEtQuit;
    public Toggle toggleBNouveau;

    /// <summary>
    /// Collects accessory entries from parcourPalissade and parcourFronton; saveAccessoires clears
    /// it before each pass so entries from an earlier save are not sent again.
    /// </summary>
    private JSONObject j = new JSONObject(JSONObject.Type.OBJECT);
    /// <summary>
    /// Reused by saveGrilles and cleared at the start of each call.
    /// </summary>
    private JSONObject jGrilles = new JSONObject(JSONObject.Type.OBJECT);
    /// <summary>
    /// Reused by savePoteaux and cleared at the start of each call.
    /// </summary>
    private JSONObject jPoteaux = new JSONObject(JSONObject.Type.OBJECT);

    /// <summary>
    /// Static and only read in this class: sendEmail posts it as imgURL.
    /// </summary>
    public static string lastScreenshotURL;

    public GameObject panelMailERROR, panelMailOK;

    /// <summary>
    /// Code shown in the header by majUI(0); set from the typed code in testCode or from the third
    /// '///' piece of the creation reply in PostDataNouveau.
    /// </summary>
    public string codeProjet = "";
    public InputField inputScreenEmail;

    public GameObject paneauMercidePatienter;

    public Scrollbar scrollWait;

    public GameObject btnRenvoiCode;

    public Text texteVersion;

    /// <summary>
    /// Address stored by majEmail and checked by sendEmail before any mail request is made.
    /// </summary>
    private string email = "";
    public Global scriptGlobal;

    public Dropdown dropVariantes;

    public Button btnSauvegarder;

    // Start is called before the first frame update
    void Start()
    {
        // Checks the app version as soon as the component starts; the outcome replaces
        // texteVersion's text.
        getVersion();
    }


    void getVersion()
    {
        urlEnvoyee = url + "version.php";
        StartCoroutine(PostVersion());
    }

    void getVersion2025()
    {
        // This variant reads a JSON version record whose bActif flag can block the app; see
        // updateVersion.
        urlEnvoyee = url2025 + "getVersion.php";
        StartCoroutine(PostVersion2025());
    }


    public void recoverCode()
    {
        urlEnvoyee = url + "recoverCode2.php";
        form = new WWWForm();
        // The phone is the international prefix field followed by the number field with no
        // separator, e.g. '44' and '1234567' give '441234567'. GameObject.Find only returns active
        // objects, so these three inputs must be active when this runs.
        form.AddField("telephone", GameObject.Find("InputRappelTelephoneInternational").GetComponent<InputField>().text + GameObject.Find("InputRappelTel").GetComponent<InputField>().text);
        form.AddField("CP", GameObject.Find("InputRappelCP").GetComponent<InputField>().text);
        // The reply is only logged by PostData; nothing here reads it.
        StartCoroutine(PostData());
    }

    public void recoverCode2025()
    {
        // Sends exactly the same request as recoverCode.
        recoverCode();
    }

    public void saveProject()
    {
        // The flag keeps a second creation from starting while it is set. This method sets it and
        // nothing in this class clears it, so repeat calls do nothing until some other component
        // resets it.
        if (!Global.bBloquerNouveau)
        {
            Global.bBloquerNouveau = true;

            urlEnvoyee = url + "saveProject2.php";
            // Admin sessions post the same fields to a different script.
            if (Global.bAdmin)
            {
                urlEnvoyee = url + "saveProjectDesktop2.php";
            }

            form = new WWWForm();
            // The number is an int, so it is sent without leading zeros after the prefix string:
            // prefix '44' with 123456 gives '44123456'.
            form.AddField("telephone", accueil.international + accueil.telephone.ToString());
            form.AddField("CP", accueil.CodePostal);
            form.AddField("ville", accueil.ville);
            form.AddField("nom", accueil.nomU);
            form.AddField("societe", accueil.bSociete);
            // PostDataNouveau reads the new project id and code from the reply and continues the
            // setup.
            StartCoroutine(PostDataNouveau());
        }
    }
    public void renvoiCodeProject()
    {
        urlEnvoyee = url + "renvoiCodeProject2.php";
        form = new WWWForm();
        form.AddField("telephone", accueil.international + accueil.telephone.ToString());
        form.AddField("CP", accueil.CodePostal);
        form.AddField("ville", accueil.ville);
        StartCoroutine(PostData());

        // Hidden right after the request starts so the resend can't be triggered twice; nothing in
        // this class shows it again.
        btnRenvoiCode.SetActive(false);
    }
    public void testCode(bool bNouveau)
    {
        // The typed code is kept in codeProjet before the server answers, because the reply
        // handled by PostDataCode carries only ids and majUI(0) shows this stored code.
        string code = GameObject.Find("TextCode").GetComponent<Text>().text;
        urlEnvoyee = url + "testCode2018.php";
        codeProjet = code;
        form = new WWWForm();
        form.AddField("code", code);
        form.AddField("TEST", "TESTOO");
        // bNouveau decides what happens on success: open the app directly, or load the saved
        // project behind the code.
        StartCoroutine(PostDataCode(bNouveau));
    }
    public void testCode2025(bool bNouveau)
    {
        testCode(bNouveau);
    }


    public void savePiste()
    {
        // Posts the piste dimensions as the integer values held by piste, with no unit conversion;
        // majUIPiste is what divides them by 100 for display.
        urlEnvoyee = url + "savePiste.php";
        form = new WWWForm();
        form.AddField("id_projet", accueil.id_projet);
        form.AddField("longueurPF", piste.longueurPF);
        form.AddField("largeurPF", piste.largeurPF);
        form.AddField("longueurTerrain", piste.longueurTerrain);
        form.AddField("largeurTerrain", piste.largeurTerrain);
        form.AddField("longueurPFMax", piste.longueurPFMax);
        form.AddField("largeurPFMax", piste.largeurPFMax);
        form.AddField("nbCouloirs", piste.nbCouloirs);
        form.AddField("largeurCouloirs", piste.largeurCouloirs);
        form.AddField("securiteAutourPiste", piste.securiteAutourPiste);
        form.AddField("securiteInterieurPiste", piste.securiteInterieurPiste);
        // Booleans go through boolToInt so the server receives 1 or 0; stringToBool turns them
        // back when loading.
        form.AddField("PFLibre", boolToInt(piste.PFLibre));
        form.AddField("QuartOuDemi", boolToInt(piste.QuartOuDemi));
        form.AddField("bRemplirPiste", boolToInt(Global.bRemplirPiste));

        StartCoroutine(PostData());

    }
    void openPiste()
    {
        // PostDataPiste fills piste and then starts openGlobales, so this call also drives the
        // globals load and the app opening that follows it.
        urlEnvoyee = url + "openPiste.php";
        form = new WWWForm();
        form.AddField("id_projet", accueil.id_projet);
        StartCoroutine(PostDataPiste());

    }
    private void chercherVariantes()
    {
        // Variants are looked up by id_parent, the base project's id, so the same list comes back
        // whichever variant is open.
        urlEnvoyee = url + "chercherVariantes.php";
        form = new WWWForm();
        form.AddField("id_parent", accueil.id_parent);

        StartCoroutine(PostDataChercherVariantes());
    }
    void openProjet(bool bChangeVariante)
    {
        // bChangeVariante is passed through so PostDataProjet can skip rebuilding the variant list
        // when only switching variant.
        urlEnvoyee = url + "openProjet.php";
        form = new WWWForm();

        form.AddField("id_projet", accueil.id_projet);

        StartCoroutine(PostDataProjet(bChangeVariante));

    }
    public void saveGlobales()
    {
        // Field order here matches the indices PostDataGlobales reads, bVolley at 0 through
        // bPoteauxGalva at 38, so a field added or moved here needs the same change there.
        urlEnvoyee = url + "saveGlobales.php";
        form = new WWWForm();
        form.AddField("id_projet", accueil.id_projet);
        form.AddField("bVolley", boolToInt(Global.bVolley));
        form.AddField("bButBresilienGauche", boolToInt(Global.bButBresilienGauche));
        form.AddField("bButBresilienDroite", boolToInt(Global.bButBresilienDroite));
        form.AddField("largeurButBresilienGauche", Global.largeurButBresilienGauche);
        form.AddField("largeurButBresilienDroite", Global.largeurButBresilienDroite);
        form.AddField("angleType", Global.angleType);
        form.AddField("bPareFilet", boolToInt(Global.bPareFilet));
        form.AddField("hauteurCadresDefaut0", Global.hauteurCadresDefaut0);
        form.AddField("hauteurCadresDefaut1", Global.hauteurCadresDefaut1);
        form.AddField("hauteurCadresDefaut2", Global.hauteurCadresDefaut2);
        form.AddField("hauteurCadresDefaut3", Global.hauteurCadresDefaut3);
        form.AddField("bPanierBasketLateralGauche", boolToInt(Global.bPanierBasketLateralGauche));
        form.AddField("bPanierBasketLateralDroite", boolToInt(Global.bPanierBasketLateralDroite));
        form.AddField("hauteurPanierBasketLateralGauche", Global.hauteurPanierBasketLateralGauche);
        form.AddField("hauteurPanierBasketLateralDroite", Global.hauteurPanierBasketLateralDroite);
        form.AddField("typeGrille", Global.typeGrille);
        form.AddField("butGaucheRemplissageCoteGauche", Global.butGaucheRemplissageCoteGauche);
        form.AddField("butGaucheRemplissageCoteDroite", Global.butGaucheRemplissageCoteDroite);
        form.AddField("butDroiteRemplissageCoteGauche", Global.butDroiteRemplissageCoteGauche);
        form.AddField("butDroiteRemplissageCoteDroite", Global.butDroiteRemplissageCoteDroite);
        form.AddField("butGaucheRemplissageHaut", Global.butGaucheRemplissageHaut);
        form.AddField("butGaucheRemplissageBas", Global.butGaucheRemplissageBas);
        form.AddField("butDroiteRemplissageHaut", Global.butDroiteRemplissageHaut);
        form.AddField("butDroiteRemplissageBas", Global.butDroiteRemplissageBas);
        form.AddField("hauteurPareBallonDefaut0", Global.hauteurPareBallonDefaut0);
        form.AddField("hauteurPareBallonDefaut1", Global.hauteurPareBallonDefaut1);
        form.AddField("hauteurPareBallonDefaut2", Global.hauteurPareBallonDefaut2);
        form.AddField("hauteurPareBallonDefaut3", Global.hauteurPareBallonDefaut3);
        form.AddField("bAnglesDansPalissade", boolToInt(Global.bAnglesDansPalissade));

        form.AddField("hauteurPanierBasketGauche", Global.hauteurPanierBasketGauche);
        form.AddField("hauteurPanierBasketDroite", Global.hauteurPanierBasketDroite);
        form.AddField("bPlatine", boolToInt(Global.bPlatine));
        form.AddField("bEntretoise", boolToInt(Global.bEntretoiseVisible));

        // On the first save of a new project sauvegardeProjet increments nbSave before calling
        // this, so the posted count already includes that save.
        form.AddField("nbSave", Global.nbSave);

        form.AddField("bPanierBasketPrincipalGauche", boolToInt(Global.bButPanierBasketPrincipalGauche));
        form.AddField("bPanierBasketPrincipalDroite", boolToInt(Global.bButPanierBasketPrincipalDroite));

        form.AddField("bGrillesButPrincipalGauche", boolToInt(Global.bGrilleHauteButGauche));
        form.AddField("bGrillesButPrincipalDroite", boolToInt(Global.bGrilleHauteButDroite));

        form.AddField("bPoteauxGalva", boolToInt(Global.bPoteauxGalva));
        StartCoroutine(PostData());

    }
    void openGlobales()
    {
        urlEnvoyee = url + "openGlobales.php";
        form = new WWWForm();

        form.AddField("id_projet", accueil.id_projet);

        StartCoroutine(PostDataGlobales());

    }

    public void saveCouleurs()
    {
        // Each value is a palette index held by the colour script, not a colour; PostDataCouleurs
        // reads them back in this same order.
        urlEnvoyee = url + "saveCouleurs.php";
        form = new WWWForm();
        form.AddField("id_projet", accueil.id_projet);
        form.AddField("raquette", scriptCouleurs.indiceCouleurRaquette);
        form.AddField("terrain", scriptCouleurs.indiceCouleurTerrain);
        form.AddField("poteaux", scriptCouleurs.indiceCouleurPoteaux);
        form.AddField("acier", scriptCouleurs.indiceCouleurGrilles);
        form.AddField("bois", scriptCouleurs.indiceCouleurBois);
        form.AddField("plastique", scriptCouleurs.indiceCouleurPlastique);
        form.AddField("piste", scriptCouleurs.indiceCouleurPiste);
        StartCoroutine(PostData());

    }
    public void openCouleurs()
    {
        urlEnvoyee = url + "openCouleurs.php";
        form = new WWWForm();

        form.AddField("id_projet", accueil.id_projet);

        StartCoroutine(PostDataCouleurs());
    }

    public void saveGrilles()
    {
        urlEnvoyee = url + "saveGrilles.php";

        form = new WWWForm();

        form.AddField("id_projet", accueil.id_projet);

        // Cleared first so the request holds only the grids that are customised at this moment.
        jGrilles.Clear();
        // FindObjectsOfType returns only active loaded grille components, in no guaranteed order;
        // only those flagged bPersonnalisee are written.
        foreach (grille grilleGribouillee in (grille[])FindObjectsOfType(typeof(grille)))
        {
            if (grilleGribouillee.bPersonnalisee)
            {

                JSONObject array = new JSONObject(JSONObject.Type.ARRAY);
                jGrilles.Add(array);
                int tailleReelle = grilleGribouillee.taille;
                // Level 2 and 3 grids take their size from the grille on their direct parent, e.g.
                // a level-2 grid under a parent with taille 3 is saved with taille 3 whatever its
                // own value; other levels keep their own size.
                if (grilleGribouillee.niveau == 2)
                {
                    tailleReelle = grilleGribouillee.transform.parent.GetComponent<grille>().taille;

                }
                else if (grilleGribouillee.niveau == 3)
                {
                    tailleReelle = grilleGribouillee.transform.parent.GetComponent<grille>().taille;
                }


                array.AddField("palissadeFronton", grilleGribouillee.palissadeFronton);
                array.AddField("perso", grilleGribouillee.perso);
                array.AddField("taille", tailleReelle);
                array.AddField("niveau", grilleGribouillee.niveau);
                array.AddField("indice", grilleGribouillee.indice);
                array.AddField("bPareFiletSet", boolToInt(grilleGribouillee.bPareFiletSet));
            }
        }

        if (!jGrilles.IsNull)
        {
            // The whole set of grids is serialised to one string and posted as the single Grilles
            // field.
            string test = jGrilles.Print(false);
            Debug.Log(test);
            form.AddField("Grilles", test);
            StartCoroutine(PostData());
        }
    }

    public void openGrilles()
    {
        urlEnvoyee = url + "openGrilles.php";
        form = new WWWForm();
        form.AddField("id_projet", accueil.id_projet);
        Debug.Log("Open GRILLES " + accueil.id_projet);
        StartCoroutine(PostDataGrilles());
    }


    public void savePoteaux()
    {
        urlEnvoyee = url + "savePoteaux.php";
        Debug.Log(urlEnvoyee);

        form = new WWWForm();
        form.AddField("id_projet", accueil.id_projet);

        jPoteaux.Clear();
        // Same selection as saveGrilles: only active pole components flagged bPersonnalise are
        // written, in no guaranteed order.
        foreach (poteau poteauGribouille in (poteau[])FindObjectsOfType(typeof(poteau)))
        {
            if (poteauGribouille.bPersonnalise)
            {

                JSONObject array = new JSONObject(JSONObject.Type.ARRAY);
                jPoteaux.Add(array);
                array.AddField("palissadeFronton", poteauGribouille.palissadeFronton);
                array.AddField("bDouble", boolToInt(poteauGribouille.bDouble));
                array.AddField("taille", poteauGribouille.taille);
                array.AddField("indice", poteauGribouille.indice);
                array.AddField("bPareBallon", poteauGribouille.bPareBallon);
            }
        }

        if (!jPoteaux.IsNull)
        {
            string test = jPoteaux.Print(false);
            Debug.Log(test);
            form.AddField("Poteaux", test);
            StartCoroutine(PostData());
        }

    }

    public void openPoteaux()
    {
        urlEnvoyee = url + "openPoteaux.php";
        form = new WWWForm();

        form.AddField("id_projet", accueil.id_projet);

        StartCoroutine(PostDataPoteaux());


    }

    public void saveAccessoires()
    {
        // Walks both palissades and then both frontons into j. Each entry carries its own side
        // code, 0 for palissadeHaut, 1 for palissadeBas, 2 for frontonGauche and 3 for
        // frontonDroite, so entry order is not what identifies the side.
        j.Clear();
        parcourPalissade(palissadeHaut);
        parcourPalissade(palissadeBas);
        parcourFronton(frontonGauche);
        parcourFronton(frontonDroite);

        // No request is made when no accessory was found in any of the four walks.
        if (j.Count > 0)
        {
            urlEnvoyee = url + "saveAccessoires.php";
            form = new WWWForm();
            form.AddField("id_projet", accueil.id_projet);
            form.AddField("Acc", j.Print(false));
            StartCoroutine(PostData());
        }

    }

    public void openAccessoires()
    {
        urlEnvoyee = url + "openAccessoires.php";
        form = new WWWForm();

        form.AddField("id_projet", accueil.id_projet);

        StartCoroutine(PostDataAccessoires());

    }

    public void ouvertureProjet(bool bChangeVariante)
    {
        // Setting isOn fires the toggle's change handlers. The project and piste requests then run
        // side by side and can finish in either order.
        toggleBNouveau.isOn = false;
        openProjet(bChangeVariante);
        openPiste();

    }


    public void sauvegardeProjet()
    {

        // The first save after creating a project, flagged by PostDataNouveau, writes into that
        // project. Any later save, or a save of a project opened by code, creates a variant
        // through creerVarianteProjet, whose reply handler performs the same six saves.
        if (scriptGlobal.bNouveauPasEnregistre)
        {
            scriptGlobal.bNouveauPasEnregistre = false;
            Global.nbSave++;
            // The header is cut at ' v.' and rebuilt with the selected variant index, e.g. '- Code
            // X du D v.1' with dropdown value 2 becomes '- Code X du D v.2'; text without ' v.'
            // just gains the suffix.
            string[] codeSplit = Regex.Split(GameObject.Find("CartoucheCodeProjet").GetComponent<Text>().text, " v.");
            GameObject.Find("CartoucheCodeProjet").GetComponent<Text>().text = codeSplit[0] + " v." + dropVariantes.value.ToString();
            // Each save starts its own request and none waits for another, so they reach the
            // server in no fixed order and the alert below appears before any reply arrives.
            savePiste();
            saveGlobales();
            saveCouleurs();
            savePoteaux();
            saveGrilles();
            saveAccessoires();

            afficheAlerte();
        }
        else
        {
            creerVarianteProjet();
        }



    }

    void afficheAlerte()
    {
        // Both branches make the alert panel visible and clickable; saveAndQuit only decides which
        // message object is switched on.
        if (!Global.saveAndQuit)
        {
            PanneauAlertes.alpha = 1;
            PanneauAlertes.interactable = true;
            PanneauAlertes.blocksRaycasts = true;
            AlerteSave.SetActive(true);
        }
        else
        {
            PanneauAlertes.alpha = 1;
            PanneauAlertes.interactable = true;
            PanneauAlertes.blocksRaycasts = true;
            AlerteSaveEtQuit.SetActive(true);

        }
    }

    public void creerVarianteProjet()
    {
        // The request names id_parent, the base project, not the current id_projet, so a variant
        // made while another variant is open still hangs off the base.
        urlEnvoyee = url + "creerVariante.php";
        form = new WWWForm();
        form.AddField("id_parent", accueil.id_parent);
        form.AddField("nomU", accueil.nomU);
        form.AddField("telephone", accueil.international + accueil.telephone.ToString());
        form.AddField("CP", accueil.CodePostal);
        form.AddField("ville", accueil.ville);

        StartCoroutine(PostDataVariante());

    }

    /// <summary>
    /// Appends one entry per accessory of the given palissade to the shared j and returns j itself,
    /// not a new object; the callers in this class read j rather than the return value.
    /// </summary>
    JSONObject parcourPalissade(palissade pal)
    {
        // Scans the construction row slot by slot; after a match the index jumps past the slots
        // the accessory covers. Only non-empty names containing 'accessoire' are looked at.
        for (int i = 0; i < pal.tabAccessoiresConstruction.Length - 1; i++)
        {
            if (pal.tabAccessoiresConstruction[i] != null && pal.tabAccessoiresConstruction[i] != "" && pal.tabAccessoiresConstruction[i].Contains("accessoire"))
            {
                int codePalissade = 0;
                if (pal == palissadeBas)
                {
                    codePalissade = 1;
                }

                // The size comes from Global.tailleObjets by accessory name and must parse as an
                // int, otherwise int.Parse throws a FormatException.
                int tailleAccessoire = int.Parse(Global.tailleObjets[pal.tabAccessoiresConstruction[i]].ToString());
                // Size sets both the saved position and the skip: 100 saves i+1 and moves 4 slots
                // on (i += 3 plus the loop's ++), 200 saves i+3 and moves 8, 300 saves i+5 and
                // moves 12. E.g. a size-200 accessory at index 4 is saved at position 7 and the
                // scan resumes at index 12. Any other size saves nothing and skips nothing.
                switch (tailleAccessoire)
                {
                    case 100:
                        JSONObject array = new JSONObject(JSONObject.Type.ARRAY);
                        j.Add(array);
                        array.AddField("nom", pal.tabAccessoiresConstruction[i]);
                        array.AddField("position", i + 1);
                        array.AddField("palissade", codePalissade);
                        i += 3;
                        break;

                    case 200:

                        JSONObject arrayBis = new JSONObject(JSONObject.Type.ARRAY);
                        j.Add(arrayBis);
                        arrayBis.AddField("nom", pal.tabAccessoiresConstruction[i]);
                        arrayBis.AddField("position", i + 3);
                        arrayBis.AddField("palissade", codePalissade);
                        i += 7;
                        break;

                    case 300:

                        JSONObject arrayBiter = new JSONObject(JSONObject.Type.ARRAY);
                        j.Add(arrayBiter);
                        arrayBiter.AddField("nom", pal.tabAccessoiresConstruction[i]);
                        arrayBiter.AddField("position", i + 5);
                        arrayBiter.AddField("palissade", codePalissade);
                        i += 11;
                        break;
                    default:
                        break;
                }
            }
        }

        // The seating row has no skipping: every accessory found is saved at its own index i2,
        // whatever its size.
        for (int i2 = 0; i2 < pal.tabAccessoiresAssisDebout.Length - 1; i2++)
        {
            if (pal.tabAccessoiresAssisDebout[i2] != null && pal.tabAccessoiresAssisDebout[i2] != "" && pal.tabAccessoiresAssisDebout[i2].Contains("accessoire"))
            {
                int codePalissade = 0;
                if (pal == palissadeBas)
                {
                    codePalissade = 1;
                }

                int tailleAccessoire = int.Parse(Global.tailleObjets[pal.tabAccessoiresAssisDebout[i2]].ToString());
                JSONObject array = new JSONObject(JSONObject.Type.ARRAY);
                j.Add(array);
                array.AddField("nom", pal.tabAccessoiresAssisDebout[i2]);
                array.AddField("position", i2);
                array.AddField("palissade", codePalissade);
            }
        }

        return j;

    }

    /// <summary>
    /// Same walk as the seating row of parcourPalissade over the fronton's bike row: each accessory
    /// is saved at its own index with side code 2, or 3 for frontonDroite.
    /// </summary>
    JSONObject parcourFronton(fronton pal)
    {
        for (int i = 0; i < pal.tabAccessoiresVelo.Length - 1; i++)
        {
            if (pal.tabAccessoiresVelo[i] != null && pal.tabAccessoiresVelo[i] != "" && pal.tabAccessoiresVelo[i].Contains("accessoire"))
            {
                int codePalissade = 2;
                if (pal == frontonDroite)
                {
                    codePalissade = 3;
                }

                int tailleAccessoire = int.Parse(Global.tailleObjets[pal.tabAccessoiresVelo[i]].ToString());
                JSONObject array = new JSONObject(JSONObject.Type.ARRAY);
                j.Add(array);
                array.AddField("nom", pal.tabAccessoiresVelo[i]);
                array.AddField("position", i);
                array.AddField("palissade", codePalissade);
            }
        }
        return j;
    }

    /// <summary>
    /// true gives 1 and false gives 0, the form used for every boolean sent to the server.
    /// </summary>
    int boolToInt(bool valeur)
    {
        int valoo = 0;
        if (valeur)
        {
            valoo = 1;
        }
        return valoo;
    }

    /// <summary>
    /// Only the exact string "0" gives false; "1", "", "false" or any other text gives true.
    /// </summary>
    bool stringToBool(string valeur)
    {
        bool valoo = true;
        if (valeur == "0")
        {
            valoo = false;
        }
        return valoo;
    }

    /// <summary>
    /// Sends the current form to urlEnvoyee and only logs the reply; every save that doesn't need
    /// an answer uses it. Form data, headers and URL are all read before the yield, so the next
    /// request method may replace them while this one waits.
    /// </summary>
    IEnumerator PostData()
    {

        byte[] rawData = form.data;
        Dictionary<string, string> headers = form.headers;
        // The url-encoded content type is added only when the form's own headers don't already
        // carry one.
        if (!headers.ContainsKey("Content-Type"))
        {
            headers.Add("Content-Type", "application/x-www-form-urlencoded");
        }
        WWW www = new WWW(urlEnvoyee, rawData, headers);

        yield return www;
        Debug.Log(urlEnvoyee);
        Debug.Log(www.text);


    }

    /// <summary>
    /// UnityWebRequest form of PostData: connection or processing errors and HTTP errors each write
    /// their own message into texteVersion, and success only logs the reply.
    /// </summary>
    IEnumerator PostData2025()
    {
        using (UnityWebRequest webRequest = UnityWebRequest.Post(urlEnvoyee, form))
        {
            // Request and wait for the desired page.
            yield return webRequest.SendWebRequest();

            switch (webRequest.result)
            {
                case UnityWebRequest.Result.ConnectionError:
                case UnityWebRequest.Result.DataProcessingError:
                    Debug.LogError(": Error: " + webRequest.error);
                    texteVersion.text = "Une erreur de connexion est survenue. Veuillez reessayer plus tard.";
                    break;
                case UnityWebRequest.Result.ProtocolError:
                    Debug.LogError(": HTTP Error: " + webRequest.error);
                    texteVersion.text = "Une erreur réseau est survenue. Veuillez reessayer plus tard.";
                    break;
                case UnityWebRequest.Result.Success:
                    Debug.Log(":\nReceived: " + webRequest.downloadHandler.text);

                    break;
            }
        }

    }
    /// <summary>
    /// The reply is split on '///' as id, flag and code. A flag equal to "true" makes bBasket false
    /// before validerInfos; e.g. 'N///true///C' gives id_projet N, id_parent N, codeProjet C and
    /// bBasket false.
    /// </summary>
    IEnumerator PostDataNouveau()
    {

        byte[] rawData = form.data;
        Dictionary<string, string> headers = form.headers;
        if (!headers.ContainsKey("Content-Type"))
        {
            headers.Add("Content-Type", "application/x-www-form-urlencoded");
        }
        WWW www = new WWW(urlEnvoyee, rawData, headers);

        yield return www;
        Debug.Log(urlEnvoyee);
        Debug.Log(www.text);
        string[] split = Regex.Split(www.text, "///");

        bool bBasket = true;
        if (split[1] == "true")
        {
            bBasket = false;
        }

        if (split[2] != null)
        {
            codeProjet = split[2];
        }

        accueil.id_projet = int.Parse(split[0]);
        // A new project is its own base, so id_parent takes the same id and variants created later
        // point back to it.
        accueil.id_parent = accueil.id_projet;
        // Marks the project as created but not yet saved, so the next sauvegardeProjet writes into
        // it instead of creating a variant.
        scriptGlobal.bNouveauPasEnregistre = true;
        majUI(0);
        scriptAccueil.validerInfos(bBasket);

    }

    IEnumerator PostDataChercherVariantes()
    {
        byte[] rawData = form.data;
        Dictionary<string, string> headers = form.headers;
        if (!headers.ContainsKey("Content-Type"))
        {
            headers.Add("Content-Type", "application/x-www-form-urlencoded");
        }
        WWW www = new WWW(urlEnvoyee, rawData, headers);

        yield return www;
        Debug.Log(urlEnvoyee);
        Debug.Log(www.text);
        string[] split = Regex.Split(www.text, "///");

        // Both lists are emptied before refilling so a repeated lookup doesn't stack duplicate
        // entries.
        if (accueil.tabIdVariantes != null)
        {
            accueil.tabIdVariantes.Clear();
        }
        if (accueil.tabDatesVariantes != null)
        {
            accueil.tabDatesVariantes.Clear();
        }


        // A first piece of "ERREUR" leaves the lists empty, which hides the dropdown below.
        if (split[0] == "ERREUR")
        {
            Debug.Log("erreur chercher variantes");
        }

        else
        {
            int tailleTab = split.Length;

            // Pieces after the first are 'id---date' pairs. The base project is put in first, with
            // an empty date, when the first pair is read. E.g. 'S///12---d1///15---d2' gives ids
            // [id_parent, 12, 15] and dates ["", d1, d2].
            for (int i2 = 1; i2 < tailleTab; i2++)
            {
                string[] splitVariante = Regex.Split(split[i2], "---");
                if (splitVariante != null && splitVariante.Length > 1)
                {
                    if (i2 == 1)
                    {
                        accueil.tabIdVariantes.Add(accueil.id_parent);
                        accueil.tabDatesVariantes.Add("");
                    }
                    accueil.tabIdVariantes.Add(int.Parse(splitVariante[0]));
                    accueil.tabDatesVariantes.Add(splitVariante[1]);
                }
            }

        }
        // Index 0 is labelled as the base version and each later index i as variant i with its
        // date, so dropdown indices match positions in tabIdVariantes.
        List<string> variantes = new List<string>();
        for (int i = 0; i < accueil.tabIdVariantes.Count; i++)
        {
            if (i == 0)
            {
                variantes.Add("Version de Base");
            }
            else
            {
                variantes.Add("Variante " + i.ToString() + " du " + accueil.tabDatesVariantes[i]);
            }
        }
        dropVariantes.ClearOptions();
        if (variantes.Count > 0)
        {
            dropVariantes.AddOptions(variantes);
            // Selects the last, newest entry; a Dropdown value change invokes its onValueChanged
            // listeners.
            dropVariantes.value = dropVariantes.options.Count - 1;
            dropVariantes.gameObject.SetActive(true);
        }
        else
        {
            // With no variants the dropdown is hidden.
            dropVariantes.gameObject.SetActive(false);
        }

    }


    /// <summary>
    /// Handles the variant creation reply, 'ERREUR' or a second '///' piece holding the new variant
    /// id, then records the variant, selects it and saves the whole project into it.
    /// </summary>
    IEnumerator PostDataVariante()
    {
        byte[] rawData = form.data;
        Dictionary<string, string> headers = form.headers;
        if (!headers.ContainsKey("Content-Type"))
        {
            headers.Add("Content-Type", "application/x-www-form-urlencoded");
        }
        WWW www = new WWW(urlEnvoyee, rawData, headers);

        yield return www;
        Debug.Log(urlEnvoyee);
        Debug.Log(www.text);
        string[] split = Regex.Split(www.text, "///");
        List<string> variantes = new List<string>();

        if (split[0] == "ERREUR")
        {
            Debug.Log("erreur création variante");
        }
        else
        {
            // The new id becomes id_projet while id_parent keeps the base id, so the saves below
            // write into the variant.
            if (split[1] != null)
            {
                accueil.id_projet = int.Parse(split[1]);
                btnSauvegarder.interactable = true;
                // When the dropdown is still empty, a project opened without variants, the base
                // entry goes in first so index 0 is the base in both the dropdown and
                // tabIdVariantes.
                if (dropVariantes.options.Count == 0)
                {
                    variantes.Add("Version de base");
                    dropVariantes.AddOptions(variantes);
                    dropVariantes.gameObject.SetActive(true);

                    if (accueil.tabIdVariantes != null)
                    {
                        accueil.tabIdVariantes.Clear();
                    }
                    if (accueil.tabDatesVariantes != null)
                    {
                        accueil.tabDatesVariantes.Clear();
                    }
                    accueil.tabIdVariantes.Add(accueil.id_parent);
                    accueil.tabDatesVariantes.Add("");
                }
                // Date from the local clock in dd/MM/yyyy form, stored next to the variant id.
                string dateVariante = System.DateTime.Now.ToString("dd/MM/yyyy");
                accueil.tabIdVariantes.Add(accueil.id_projet);
                accueil.tabDatesVariantes.Add(dateVariante);

                // Counted before the new option is added, so with a base and one variant (2
                // options) the label reads 'Variante 2 ...' and the new option lands at index 2.
                int tailleTab = dropVariantes.options.Count;


                variantes = new List<string>();
                variantes.Add("Variante " + tailleTab.ToString() + " créée à l'instant");


                dropVariantes.AddOptions(variantes);
                // The listeners are swapped for an empty event while the value is set, so
                // selecting the new entry doesn't run the dropdown's change handlers; the original
                // event is put back right after.
                var temp = dropVariantes.onValueChanged;
                dropVariantes.onValueChanged = new Dropdown.DropdownEvent();
                dropVariantes.value = dropVariantes.options.Count - 1;
                dropVariantes.RefreshShownValue();
                dropVariantes.onValueChanged = temp;

                // Header suffix gets the new variant's index, as in sauvegardeProjet.
                string[] codeSplit = Regex.Split(GameObject.Find("CartoucheCodeProjet").GetComponent<Text>().text, " v.");
                GameObject.Find("CartoucheCodeProjet").GetComponent<Text>().text = codeSplit[0] + " v." + dropVariantes.value.ToString();

                //enregistrer
                savePiste();
                // These saves post with the variant's id_projet now set, and the alert follows
                // without waiting for them.
                saveGlobales();
                saveCouleurs();
                savePoteaux();
                saveGrilles();
                saveAccessoires();

                afficheAlerte();
            }
            else
            {
                Debug.Log("erreur création variante");
            }
        }

    }

    /// <summary>
    /// Plain GET whose whole body is taken as the latest version string. An exact match is up to
    /// date; otherwise a local version containing BETA or ALPHA gets the test message and any other
    /// the out-of-date message with the server's version. E.g. local '3.2' with reply '3.3' is out
    /// of date, while local '3.2 BETA' gets the test message.
    /// </summary>
    IEnumerator PostVersion()
    {
        WWW www = new WWW(urlEnvoyee);

        yield return www;

        string phrase = "";
        if (scriptAccueil.version == www.text)
        {

            phrase = "Vous disposez de la dernière version de l'application : " + scriptAccueil.version;

        }
        else if (!scriptAccueil.version.Contains("BETA") && !scriptAccueil.version.Contains("ALPHA"))
        {
            phrase = "Votre version de l'application n'est pas à jour (" + scriptAccueil.version + "). Veuillez contacter Terrains Delta pour obtenir la dernière version : " + www.text;
        }
        else
        {
            phrase = "Cette version de l'application est une version de test. (" + scriptAccueil.version + ")";
        }
        texteVersion.text = phrase;

    }

    /// <summary>
    /// Same check as PostVersion but with a JSON reply; request failures write an error message
    /// into texteVersion instead.
    /// </summary>
    IEnumerator PostVersion2025()
    {

        using (UnityWebRequest webRequest = UnityWebRequest.Get(urlEnvoyee))
        {
            // Request and wait for the desired page.
            yield return webRequest.SendWebRequest();

            switch (webRequest.result)
            {
                case UnityWebRequest.Result.ConnectionError:
                case UnityWebRequest.Result.DataProcessingError:
                    Debug.LogError(": Error: " + webRequest.error);
                    texteVersion.text = "Une erreur de connexion est survenue. Veuillez reessayer plus tard.";
                    break;
                case UnityWebRequest.Result.ProtocolError:
                    Debug.LogError(": HTTP Error: " + webRequest.error);
                    texteVersion.text = "Une erreur réseau est survenue. Veuillez reessayer plus tard.";
                    break;
                case UnityWebRequest.Result.Success:
                    Debug.Log(":\nReceived: " + webRequest.downloadHandler.text);
                    // JsonUtility fills VersionStructure by field name, so the JSON keys must be
                    // version and bActif.
                    VersionStructure structVersion = JsonUtility.FromJson<VersionStructure>(webRequest.downloadHandler.text);
                    Debug.Log(" version : " + structVersion.version + ", " + structVersion.bActif);

                    updateVersion(structVersion);

                    break;
            }
        }
    }

    /// <summary>
    /// bActif false shows the blocked message and returns before any version comparison. Otherwise
    /// the same three cases as PostVersion apply to version.version.
    /// </summary>
    private void updateVersion(VersionStructure version)
    {
        if (version.bActif == false)
        {
            texteVersion.text = "L'application est bloquée. Veuillez contacter nos services.";
            return;
        }
        string phrase = "";
        if (scriptAccueil.version == version.version)
        {

            phrase = "Vous disposez de la dernière version de l'application : " + scriptAccueil.version;

        }
        else if (!scriptAccueil.version.Contains("BETA") && !scriptAccueil.version.Contains("ALPHA"))
        {
            phrase = "Votre version de l'application n'est pas à jour (" + scriptAccueil.version + "). Veuillez contacter Terrains Delta pour obtenir la dernière version : " + version.version;
        }
        else
        {
            phrase = "Cette version de l'application est une version de test. (" + scriptAccueil.version + ")";
        }
        texteVersion.text = phrase;
    }

    /// <summary>
    /// The reply is split on '---': "FAIL" means the code was not accepted; otherwise piece 0 is
    /// the base id and piece 1 the project id, e.g. '10---14' gives id_parent 10 and id_projet 14.
    /// </summary>
    IEnumerator PostDataCode(bool bNouveau)
    {
        byte[] rawData = form.data;
        Dictionary<string, string> headers = form.headers;
        if (!headers.ContainsKey("Content-Type"))
        {
            headers.Add("Content-Type", "application/x-www-form-urlencoded");
        }
        WWW www = new WWW(urlEnvoyee, rawData, headers);

        yield return www;
        Debug.Log(www.text + " , " + urlEnvoyee);
        string[] split = Regex.Split(www.text, "---");


        if (split[0] != "FAIL")
        {
            Debug.Log(split[0]);
            accueil.id_projet = int.Parse(split[1]);
            accueil.id_parent = int.Parse(split[0]);
            // Shows the stored code and today's date in the header.
            majUI(0);
            if (bNouveau)
            {
                scriptAccueil.ouvrirAppli();
            }
            else
            {
                // Clearing the flag makes the next save create a variant instead of overwriting
                // the opened project.
                scriptGlobal.bNouveauPasEnregistre = false;
                ouvertureProjet(false);
            }
        }
        else
        {
            Debug.Log("ECHEC");
        }

    }

    IEnumerator PostDataCode2025(bool bNouveau)
    {
        using (UnityWebRequest webRequest = UnityWebRequest.Get(urlEnvoyee))
        {
            // Request and wait for the desired page.
            yield return webRequest.SendWebRequest();

            switch (webRequest.result)
            {
                case UnityWebRequest.Result.ConnectionError:
                case UnityWebRequest.Result.DataProcessingError:
                    Debug.LogError(": Error: " + webRequest.error);
                    texteVersion.text = "Une erreur de connexion est survenue. Veuillez reessayer plus tard.";
                    break;
                case UnityWebRequest.Result.ProtocolError:
                    Debug.LogError(": HTTP Error: " + webRequest.error);
                    texteVersion.text = "Une erreur réseau est survenue. Veuillez reessayer plus tard.";
                    break;
                case UnityWebRequest.Result.Success:
                    Debug.Log(":\nReceived: " + webRequest.downloadHandler.text);

                    VersionStructure structVersion = JsonUtility.FromJson<VersionStructure>(webRequest.downloadHandler.text);

                    Debug.Log(" version : " + structVersion.version + ", " + structVersion.bActif);

                    updateVersion(structVersion);

                    break;
            }
        }
    }
    IEnumerator PostDataPiste()
    {

        byte[] rawData = form.data;
        Dictionary<string, string> headers = form.headers;
        if (!headers.ContainsKey("Content-Type"))
        {
            headers.Add("Content-Type", "application/x-www-form-urlencoded");
        }
        WWW www = new WWW(urlEnvoyee, rawData, headers);

        yield return www;
        Debug.Log(www.text);

        // The reply is 13 "/-/"-separated fields in the order used by savePiste. Integers are
        // centimetres and booleans are 0 or 1. A failed request is handled as a FAIL.
        if (string.IsNullOrEmpty(www.error) && www.text != "FAIL")
        {
            string[] split = Regex.Split(www.text, "/-/");
            piste.longueurPF = int.Parse(split[0]);
            piste.largeurPF = int.Parse(split[1]);
            piste.longueurTerrain = int.Parse(split[2]);
            piste.largeurTerrain = int.Parse(split[3]);
            piste.longueurPFMax = int.Parse(split[4]);
            piste.largeurPFMax = int.Parse(split[5]);
            piste.nbCouloirs = int.Parse(split[6]);
            piste.nbCouloirsPrec = int.Parse(split[6]);
            piste.largeurCouloirs = int.Parse(split[7]);
            piste.securiteAutourPiste = int.Parse(split[8]);
            piste.securiteInterieurPiste = int.Parse(split[9]);
            piste.PFLibre = stringToBool(split[10]);
            piste.QuartOuDemi = stringToBool(split[11]);
            Global.bRemplirPiste = stringToBool(split[12]);
            // The panel is refreshed only after every piste field has been parsed.
            majUIPiste();
        }
        else
        {
            Debug.Log("ECHEC");

        }

        // Runs on both outcomes, so the globals load still follows a failed piste load.
        openGlobales();
    }

    /// <summary>
    /// Writes the loaded piste into the piste panel by object name; GameObject.Find sees only
    /// active objects, so the panel must be active. Setting isOn or an input's text fires that
    /// control's change event, so its handlers run as values are written.
    /// </summary>
    void majUIPiste()
    {
        // Centimetres are shown in metres, e.g. 4250 shows as 42.5 with the decimal separator of
        // the current culture.
        GameObject.Find("inputlLongueurPF").GetComponent<InputField>().text = (piste.longueurPF / 100f).ToString() + "";
        GameObject.Find("inputlLargeurPF").GetComponent<InputField>().text = (piste.largeurPF / 100f).ToString() + "";
        GameObject.Find("inputlLongueurTerrain").GetComponent<InputField>().text = (piste.longueurTerrain / 100f).ToString() + "";
        GameObject.Find("inputlLargeurTerrain").GetComponent<InputField>().text = (piste.largeurTerrain / 100f).ToString() + "";
        GameObject.Find("TogglePFFigee").GetComponent<Toggle>().isOn = piste.PFLibre;
        // This toggle is only switched on here, never off, so a false value leaves it as it was.
        if (piste.QuartOuDemi)
        {
            GameObject.Find("Toggle14cercle").GetComponent<Toggle>().isOn = piste.QuartOuDemi;
        }

        // A positive lane count turns the athletics toggle on; zero or less turns it off and locks
        // the lane count input.
        if (piste.nbCouloirs > 0)
        {
            GameObject.Find("TogglePisteAthlé").GetComponent<Toggle>().isOn = true;
            GameObject.Find("inputNbCouloirs").GetComponent<InputField>().text = piste.nbCouloirs.ToString() + "";
        }
        else
        {
            GameObject.Find("TogglePisteAthlé").GetComponent<Toggle>().isOn = false;
            GameObject.Find("inputNbCouloirs").GetComponent<InputField>().interactable = false;
            GameObject.Find("inputNbCouloirs").GetComponent<InputField>().text = piste.nbCouloirs.ToString() + "";
        }


        // Only widths 70, 80, 90 and 100 select a toggle; any other width leaves the width toggles
        // untouched.
        if (piste.largeurCouloirs == 70)
        {
            GameObject.Find("Toggle70cm").GetComponent<Toggle>().isOn = true;
        }
        else if (piste.largeurCouloirs == 80)
        {
            GameObject.Find("Toggle80cm").GetComponent<Toggle>().isOn = true;
        }
        else if (piste.largeurCouloirs == 90)
        {
            GameObject.Find("Toggle90cm").GetComponent<Toggle>().isOn = true;
        }
        else if (piste.largeurCouloirs == 100)
        {
            GameObject.Find("Toggle100cm").GetComponent<Toggle>().isOn = true;
        }
        GameObject.Find("inputSecuriteInt").GetComponent<InputField>().text = (piste.securiteInterieurPiste / 100f).ToString() + "";
        GameObject.Find("inputSecuriteExt").GetComponent<InputField>().text = (piste.securiteAutourPiste / 100f).ToString() + "";
        // Like the quarter-circle toggle, this is only switched on, never off.
        if (Global.bRemplirPiste)
        {
            GameObject.Find("ToggleRemplissagePiste").GetComponent<Toggle>().isOn = true;
        }
    }
    IEnumerator PostDataProjet(bool bChangeVariante)
    {
        byte[] rawData = form.data;
        Dictionary<string, string> headers = form.headers;
        if (!headers.ContainsKey("Content-Type"))
        {
            headers.Add("Content-Type", "application/x-www-form-urlencoded");
        }
        WWW www = new WWW(urlEnvoyee, rawData, headers);

        yield return www;
        Debug.Log(www.text);

        // The reply is "ville/-/CP/-/telephone/-/nom/-/societe/-/nb_variantes". Any reply other
        // than FAIL, from a request that did not fail, is parsed by position.
        if (string.IsNullOrEmpty(www.error) && www.text != "FAIL")
        {
            string[] split = Regex.Split(www.text, "/-/");
            accueil.ville = split[0];
            accueil.CodePostal = split[1];
            // Ten or more characters are read as a two-character prefix plus number, e.g.
            // '4412345678' gives international '44' and telephone 12345678. Shorter values get
            // prefix '33' and the whole string as number.
            if (split[2].Length >= 10)
            {
                string téléphone = split[2];
                string codePays = téléphone.Substring(0, 2);
                string numéro = téléphone.Substring(2);
                accueil.international = codePays;
                accueil.telephone = int.Parse(numéro);
            }
            else
            {
                accueil.international = "33";
                accueil.telephone = int.Parse(split[2]);
            }

            accueil.nomU = split[3];
            accueil.bSociete = int.Parse(split[4]);
            accueil.nb_variantes = int.Parse(split[5]);
            // Rebuilds the name, town and postcode labels from the fields just parsed.
            majUI(1);
            // Variants are looked up only when the project has some and this is a full open rather
            // than a variant switch.
            if (accueil.nb_variantes > 0 && !bChangeVariante)
            {
                chercherVariantes();
            }

        }
        else
        {
            Debug.Log("ECHEC");

        }

    }

    IEnumerator PostDataGlobales()
    {
        byte[] rawData = form.data;
        Dictionary<string, string> headers = form.headers;
        if (!headers.ContainsKey("Content-Type"))
        {
            headers.Add("Content-Type", "application/x-www-form-urlencoded");
        }
        WWW www = new WWW(urlEnvoyee, rawData, headers);

        yield return www;
        Debug.Log(www.text);

        // Reads 39 '/-/' fields by index in the order saveGlobales posts them; booleans go through
        // stringToBool and the rest through int.Parse.
        if (www.text != "FAIL")
        {
            string[] split = Regex.Split(www.text, "/-/");
            Global.bVolley = stringToBool(split[0]);
            Global.bButBresilienGauche = stringToBool(split[1]);
            Global.bButBresilienDroite = stringToBool(split[2]);
            Global.largeurButBresilienGauche = int.Parse(split[3]);
            Global.largeurButBresilienDroite = int.Parse(split[4]);
            Global.angleType = int.Parse(split[5]);
            Global.bPareFilet = stringToBool(split[6]);
            Global.hauteurCadresDefaut0 = int.Parse(split[7]);
            Global.hauteurCadresDefaut1 = int.Parse(split[8]);
            Global.hauteurCadresDefaut2 = int.Parse(split[9]);
            Global.hauteurCadresDefaut3 = int.Parse(split[10]);
            Global.bPanierBasketLateralGauche = stringToBool(split[11]);
            Global.bPanierBasketLateralDroite = stringToBool(split[12]);
            Global.hauteurPanierBasketLateralGauche = int.Parse(split[13]);
            Global.hauteurPanierBasketLateralDroite = int.Parse(split[14]);
            Global.typeGrille = int.Parse(split[15]);
            Global.butGaucheRemplissageCoteGauche = int.Parse(split[16]);
            Global.butGaucheRemplissageCoteDroite = int.Parse(split[17]);
            Global.butDroiteRemplissageCoteGauche = int.Parse(split[18]);
            Global.butDroiteRemplissageCoteDroite = int.Parse(split[19]);
            Global.butGaucheRemplissageHaut = int.Parse(split[20]);
            Global.butGaucheRemplissageBas = int.Parse(split[21]);
            Global.butDroiteRemplissageHaut = int.Parse(split[22]);
            Global.butDroiteRemplissageBas = int.Parse(split[23]);
            Global.hauteurPareBallonDefaut0 = int.Parse(split[24]);
            Global.hauteurPareBallonDefaut1 = int.Parse(split[25]);
            Global.hauteurPareBallonDefaut2 = int.Parse(split[26]);
            Global.hauteurPareBallonDefaut3 = int.Parse(split[27]);
            Global.bAnglesDansPalissade = stringToBool(split[28]);
            Global.hauteurPanierBasketGauche = int.Parse(split[29]);
            // A positive main basket height switches that basket on; 0 leaves the flag as it was
            // rather than clearing it.
            if (Global.hauteurPanierBasketGauche > 0)
            {
                Global.bPanierBasketGauche = true;
            }
            Global.hauteurPanierBasketDroite = int.Parse(split[30]);
            if (Global.hauteurPanierBasketDroite > 0)
            {
                Global.bPanierBasketDroite = true;
            }
            Global.bPlatine = stringToBool(split[31]);
            Global.bEntretoiseVisible = stringToBool(split[32]);
            Global.nbSave = int.Parse(split[33]);
            // Header suffix is refreshed with the current dropdown value in the middle of the
            // parse.
            string[] codeSplit = Regex.Split(GameObject.Find("CartoucheCodeProjet").GetComponent<Text>().text, " v.");
            GameObject.Find("CartoucheCodeProjet").GetComponent<Text>().text = codeSplit[0] + " v." + dropVariantes.value.ToString();

            Global.bButPanierBasketPrincipalGauche = stringToBool(split[34]);
            Global.bButPanierBasketPrincipalDroite = stringToBool(split[35]);
            Global.bGrilleHauteButGauche = stringToBool(split[36]);
            Global.bGrilleHauteButDroite = stringToBool(split[37]);
            Global.bPoteauxGalva = stringToBool(split[38]);
            // The UI is refreshed before ouvrirAppli. This branch is the only place in the open
            // chain that reaches ouvrirAppli, so a FAIL reply stops the chain with a log line.
            majUIGlobales();

            scriptAccueil.ouvrirAppli();
        }
        else
        {
            Debug.Log("ECHEC");
        }
    }
    /// <summary>
    /// Pushes each loaded global into its toggle by object name. Every isOn set fires that toggle's
    /// handlers, which is why the lateral basket flags are copied before any toggle is touched.
    /// </summary>
    void majUIGlobales()
    {
        // les toggles du but brésilien enlèvent le panier latéral de leur côté : on garde l'état chargé pour ses toggles
        bool bPanierBasketLateralGauche = Global.bPanierBasketLateralGauche, bPanierBasketLateralDroite = Global.bPanierBasketLateralDroite;

        // ToggleEntretoises and ToggleScellement are only switched on here; ToggleScellement goes
        // on when bPlatine is false.
        if (Global.bEntretoiseVisible)
        {
            GameObject.Find("ToggleEntretoises").GetComponent<Toggle>().isOn = true;
        }

        GameObject.Find("ToggleVolley").GetComponent<Toggle>().isOn = Global.bVolley;

        if (!Global.bPlatine)
        {
            GameObject.Find("ToggleScellement").GetComponent<Toggle>().isOn = true;
        }

        // Widths 100, 200 and 101 each pick their own toggle; any other width picks a combined
        // basket toggle by whether the lateral basket height is 0, e.g. width 150 with height 0
        // selects ToggleBasketGaucheComb0. No bresilien goal selects the 0 toggle.
        if (Global.bButBresilienGauche)
        {
            if (Global.largeurButBresilienGauche == 100)
            {
                GameObject.Find("TogglebbGauche1").GetComponent<Toggle>().isOn = true;
            }
            else if (Global.largeurButBresilienGauche == 200)
            {
                GameObject.Find("TogglebbGauche2").GetComponent<Toggle>().isOn = true;
            }
            else if (Global.largeurButBresilienGauche == 101)
            {
                GameObject.Find("TogglebbGauche11").GetComponent<Toggle>().isOn = true;
            }
            else if (Global.hauteurPanierBasketLateralGauche == 0)
            {
                GameObject.Find("ToggleBasketGaucheComb0").GetComponent<Toggle>().isOn = true;
            }
            else
            {
                GameObject.Find("ToggleBasketGaucheComb1").GetComponent<Toggle>().isOn = true;
            }
        }
        else
        {
            GameObject.Find("TogglebbGauche0").GetComponent<Toggle>().isOn = true;
        }
        // Same choice as the left side, with the right-hand width, height and toggles.
        if (Global.bButBresilienDroite)
        {
            if (Global.largeurButBresilienDroite == 100)
            {
                GameObject.Find("TogglebbDroite1").GetComponent<Toggle>().isOn = true;
            }
            else if (Global.largeurButBresilienDroite == 200)
            {
                GameObject.Find("TogglebbDroite2").GetComponent<Toggle>().isOn = true;
            }
            else if (Global.largeurButBresilienDroite == 101)
            {
                GameObject.Find("TogglebbDroite11").GetComponent<Toggle>().isOn = true;
            }
            else if (Global.hauteurPanierBasketLateralDroite == 0)
            {
                GameObject.Find("ToggleBasketDroiteComb0").GetComponent<Toggle>().isOn = true;
            }
            else
            {
                GameObject.Find("ToggleBasketDroiteComb1").GetComponent<Toggle>().isOn = true;
            }

        }
        else
        {
            GameObject.Find("TogglebbDroite0").GetComponent<Toggle>().isOn = true;
        }
        // 0 selects ToggleDroit, 1 ToggleArrondi, and any other value Toggle45.
        if (Global.angleType == 0)
        {
            GameObject.Find("ToggleDroit").GetComponent<Toggle>().isOn = true;
        }
        else if (Global.angleType == 1)
        {
            GameObject.Find("ToggleArrondi").GetComponent<Toggle>().isOn = true;
        }
        else
        {
            GameObject.Find("Toggle45").GetComponent<Toggle>().isOn = true;
        }

        // For each of the four default heights, 1 picks the first toggle of its row, 2 the second,
        // and any other value the third.
        if (Global.hauteurCadresDefaut0 == 1)
        {
            GameObject.Find("ToggleHauteurGrilles00").GetComponent<Toggle>().isOn = true;
        }
        else if (Global.hauteurCadresDefaut0 == 2)
        {
            GameObject.Find("ToggleHauteurGrilles01").GetComponent<Toggle>().isOn = true;
        }
        else
        {
            GameObject.Find("ToggleHauteurGrilles02").GetComponent<Toggle>().isOn = true;
        }

        if (Global.hauteurCadresDefaut1 == 1)
        {
            GameObject.Find("ToggleHauteurGrilles10").GetComponent<Toggle>().isOn = true;
        }
        else if (Global.hauteurCadresDefaut1 == 2)
        {
            GameObject.Find("ToggleHauteurGrilles11").GetComponent<Toggle>().isOn = true;
        }
        else
        {
            GameObject.Find("ToggleHauteurGrilles12").GetComponent<Toggle>().isOn = true;
        }

        if (Global.hauteurCadresDefaut2 == 1)
        {
            GameObject.Find("ToggleHauteurGrilles20").GetComponent<Toggle>().isOn = true;
        }
        else if (Global.hauteurCadresDefaut2 == 2)
        {
            GameObject.Find("ToggleHauteurGrilles21").GetComponent<Toggle>().isOn = true;
        }
        else
        {
            GameObject.Find("ToggleHauteurGrilles22").GetComponent<Toggle>().isOn = true;
        }

        if (Global.hauteurCadresDefaut3 == 1)
        {
            GameObject.Find("ToggleHauteurGrilles30").GetComponent<Toggle>().isOn = true;
        }
        else if (Global.hauteurCadresDefaut3 == 2)
        {
            GameObject.Find("ToggleHauteurGrilles31").GetComponent<Toggle>().isOn = true;
        }
        else
        {
            GameObject.Find("ToggleHauteurGrilles32").GetComponent<Toggle>().isOn = true;
        }


        // Width 102 skips the lateral basket toggles; otherwise the flag copied at the start picks
        // the 0 toggle when off, or toggle 1 or 2 by whether the lateral height is 0.
        if (Global.largeurButBresilienGauche != 102)
        {
            if (bPanierBasketLateralGauche)
            {
                if (Global.hauteurPanierBasketLateralGauche == 0)
                {
                    GameObject.Find("ToggleBasketGauche1").GetComponent<Toggle>().isOn = true;
                }
                else
                {
                    GameObject.Find("ToggleBasketGauche2").GetComponent<Toggle>().isOn = true;
                }

            }
            else
            {
                GameObject.Find("ToggleBasketGauche0").GetComponent<Toggle>().isOn = true;
            }
        }

        // The two angle toggles always get opposite values from the one flag.
        GameObject.Find("ToggleAngleFronton").GetComponent<Toggle>().isOn = !Global.bAnglesDansPalissade;

        GameObject.Find("ToggleAnglePalissade").GetComponent<Toggle>().isOn = Global.bAnglesDansPalissade;

        if (Global.largeurButBresilienDroite != 102)
        {
            if (bPanierBasketLateralDroite)
            {
                if (Global.hauteurPanierBasketLateralDroite == 0)
                {
                    GameObject.Find("ToggleBasketDroite1").GetComponent<Toggle>().isOn = true;
                }
                else
                {
                    GameObject.Find("ToggleBasketDroite2").GetComponent<Toggle>().isOn = true;
                }

            }
            else
            {
                GameObject.Find("ToggleBasketDroite0").GetComponent<Toggle>().isOn = true;
            }
        }
        // typeGrille 0 to 4 each have a toggle; any other value selects
        // ToggleRemplissageDefautPlastiqueGALVA.
        if (Global.typeGrille == 0)
        {
            GameObject.Find("ToggleRemplissageDefautAcier").GetComponent<Toggle>().isOn = true;
        }
        else if (Global.typeGrille == 1)
        {
            GameObject.Find("ToggleRemplissageDefautBois").GetComponent<Toggle>().isOn = true;
        }
        else if (Global.typeGrille == 2)
        {
            GameObject.Find("ToggleRemplissageDefautPlastique").GetComponent<Toggle>().isOn = true;
        }
        else if (Global.typeGrille == 3)
        {
            GameObject.Find("ToggleRemplissageDefautInox").GetComponent<Toggle>().isOn = true;
        }
        else if (Global.typeGrille == 4)
        {
            GameObject.Find("ToggleRemplissageDefautBoisGALVA").GetComponent<Toggle>().isOn = true;
        }
        else
        {
            GameObject.Find("ToggleRemplissageDefautPlastiqueGALVA").GetComponent<Toggle>().isOn = true;
        }
        // Each pare-ballon row has toggles for 0 and 2 to 6; 1 or any value outside that set
        // selects none and leaves the row as it was.
        switch (Global.hauteurPareBallonDefaut0)
        {
            case 0:
                GameObject.Find("ToggleHauteurPB00").GetComponent<Toggle>().isOn = true;
                break;
            case 2:
                GameObject.Find("ToggleHauteurPB00B").GetComponent<Toggle>().isOn = true;
                break;
            case 3:
                GameObject.Find("ToggleHauteurPB01").GetComponent<Toggle>().isOn = true;
                break;
            case 4:
                GameObject.Find("ToggleHauteurPB02").GetComponent<Toggle>().isOn = true;
                break;
            case 5:
                GameObject.Find("ToggleHauteurPB03").GetComponent<Toggle>().isOn = true;
                break;
            case 6:
                GameObject.Find("ToggleHauteurPB04").GetComponent<Toggle>().isOn = true;
                break;

        }

        switch (Global.hauteurPareBallonDefaut1)
        {
            case 0:
                GameObject.Find("ToggleHauteurPB10").GetComponent<Toggle>().isOn = true;
                break;
            case 2:
                GameObject.Find("ToggleHauteurPB10B").GetComponent<Toggle>().isOn = true;
                break;
            case 3:
                GameObject.Find("ToggleHauteurPB11").GetComponent<Toggle>().isOn = true;
                break;
            case 4:
                GameObject.Find("ToggleHauteurPB12").GetComponent<Toggle>().isOn = true;
                break;
            case 5:
                GameObject.Find("ToggleHauteurPB13").GetComponent<Toggle>().isOn = true;
                break;
            case 6:
                GameObject.Find("ToggleHauteurPB14").GetComponent<Toggle>().isOn = true;
                break;
        }

        switch (Global.hauteurPareBallonDefaut2)
        {
            case 0:
                GameObject.Find("ToggleHauteurPB20").GetComponent<Toggle>().isOn = true;
                break;
            case 2:
                GameObject.Find("ToggleHauteurPB20B").GetComponent<Toggle>().isOn = true;
                break;
            case 3:
                GameObject.Find("ToggleHauteurPB21").GetComponent<Toggle>().isOn = true;
                break;
            case 4:
                GameObject.Find("ToggleHauteurPB22").GetComponent<Toggle>().isOn = true;
                break;
            case 5:
                GameObject.Find("ToggleHauteurPB23").GetComponent<Toggle>().isOn = true;
                break;
            case 6:
                GameObject.Find("ToggleHauteurPB24").GetComponent<Toggle>().isOn = true;
                break;
        }

        switch (Global.hauteurPareBallonDefaut3)
        {
            case 0:
                GameObject.Find("ToggleHauteurPB30").GetComponent<Toggle>().isOn = true;
                break;
            case 2:
                GameObject.Find("ToggleHauteurPB30B").GetComponent<Toggle>().isOn = true;
                break;
            case 3:
                GameObject.Find("ToggleHauteurPB31").GetComponent<Toggle>().isOn = true;
                break;
            case 4:
                GameObject.Find("ToggleHauteurPB32").GetComponent<Toggle>().isOn = true;
                break;
            case 5:
                GameObject.Find("ToggleHauteurPB33").GetComponent<Toggle>().isOn = true;
                break;
            case 6:
                GameObject.Find("ToggleHauteurPB34").GetComponent<Toggle>().isOn = true;
                break;
        }

        GameObject.Find("TogglePoteauxGalva").GetComponent<Toggle>().isOn = Global.bPoteauxGalva;


    }

    IEnumerator PostDataCouleurs()
    {
        byte[] rawData = form.data;
        Dictionary<string, string> headers = form.headers;
        if (!headers.ContainsKey("Content-Type"))
        {
            headers.Add("Content-Type", "application/x-www-form-urlencoded");
        }
        WWW www = new WWW(urlEnvoyee, rawData, headers);

        yield return www;
        // Seven indices are read in saveCouleurs order; each is stored, its object is selected,
        // then changeCouleurAction applies it with false. An empty reply changes nothing.
        if (www.text != "FAIL")
        {
            Debug.Log(www.text);
            string[] split = Regex.Split(www.text, "/-/");

            if (www.text != "")
            {
                scriptCouleurs.indiceCouleurRaquette = int.Parse(split[0]);
                // selectionnerObjet comes right before the changeCouleurAction for the same index,
                // pairing each colour with its object.
                scriptCouleurs.selectionnerObjet(2);
                scriptCouleurs.changeCouleurAction(int.Parse(split[0]), false);

                scriptCouleurs.indiceCouleurTerrain = int.Parse(split[1]);
                scriptCouleurs.selectionnerObjet(1);
                scriptCouleurs.changeCouleurAction(int.Parse(split[1]), false);

                scriptCouleurs.indiceCouleurPoteaux = int.Parse(split[2]);
                scriptCouleurs.selectionnerObjet(3);
                scriptCouleurs.changeCouleurAction(int.Parse(split[2]), false);

                scriptCouleurs.indiceCouleurGrilles = int.Parse(split[3]);
                scriptCouleurs.selectionnerObjet(4);
                scriptCouleurs.changeCouleurAction(int.Parse(split[3]), false);

                scriptCouleurs.indiceCouleurBois = int.Parse(split[4]);
                scriptCouleurs.selectionnerObjet(6);
                scriptCouleurs.changeCouleurAction(int.Parse(split[4]), false);

                scriptCouleurs.indiceCouleurPlastique = int.Parse(split[5]);
                scriptCouleurs.selectionnerObjet(5);
                scriptCouleurs.changeCouleurAction(int.Parse(split[5]), false);

                scriptCouleurs.indiceCouleurPiste = int.Parse(split[6]);
                scriptCouleurs.selectionnerObjet(7);
                scriptCouleurs.changeCouleurAction(int.Parse(split[6]), false);

            }
        }
        else
        {
            Debug.Log("ECHEC");
        }
    }

    IEnumerator PostDataGrilles()
    {
        byte[] rawData = form.data;
        Dictionary<string, string> headers = form.headers;
        if (!headers.ContainsKey("Content-Type"))
        {
            headers.Add("Content-Type", "application/x-www-form-urlencoded");
        }
        WWW www = new WWW(urlEnvoyee, rawData, headers);

        yield return www;
        Debug.Log(www.text);

        // Records are separated by '//--//' and fields by '/-/'. The loop stops before the last
        // piece, so the reply is read as ending with the separator: 'a//--//b//--//' gives records
        // a and b.
        if (www.text != "FAIL")
        {
            // Cleared only on a non-FAIL reply, then refilled with one six-int array per custom
            // grid for scriptAccueil.
            scriptAccueil.resultat.Clear();
            string[] split = Regex.Split(www.text, "//--//");
            for (int i = 0; i < split.Length - 1; i++)
            {
                string[] split2 = Regex.Split(split[i], "/-/");
                int[] tabO = new int[6];
                tabO[0] = int.Parse(split2[0]);
                tabO[1] = int.Parse(split2[1]);
                tabO[2] = int.Parse(split2[2]);
                tabO[3] = int.Parse(split2[3]);
                tabO[4] = int.Parse(split2[4]);
                tabO[5] = int.Parse(split2[5]);

                scriptAccueil.resultat.Add(tabO);
            }
        }
        else
        {
            Debug.Log("ECHEC");
        }
    }

    IEnumerator PostDataPoteaux()
    {
        byte[] rawData = form.data;
        Dictionary<string, string> headers = form.headers;
        if (!headers.ContainsKey("Content-Type"))
        {
            headers.Add("Content-Type", "application/x-www-form-urlencoded");
        }
        WWW www = new WWW(urlEnvoyee, rawData, headers);

        yield return www;
        Debug.Log(www.text);

        if (www.text != "FAIL")
        {
            // Same record layout as the grids, with four ints per custom pole stored in resultat2.
            scriptAccueil.resultat2.Clear();
            string[] split = Regex.Split(www.text, "//--//");
            for (int i = 0; i < split.Length - 1; i++)
            {

                string[] split2 = Regex.Split(split[i], "/-/");
                int[] tabO = new int[4];
                tabO[0] = int.Parse(split2[0]);
                tabO[1] = int.Parse(split2[1]);
                tabO[2] = int.Parse(split2[2]);
                tabO[3] = int.Parse(split2[3]);
                scriptAccueil.resultat2.Add(tabO);
            }
        }
        else
        {
            Debug.Log("ECHEC");
        }
    }

    IEnumerator PostDataAccessoires()
    {
        byte[] rawData = form.data;
        Dictionary<string, string> headers = form.headers;
        if (!headers.ContainsKey("Content-Type"))
        {
            headers.Add("Content-Type", "application/x-www-form-urlencoded");
        }
        WWW www = new WWW(urlEnvoyee, rawData, headers);

        yield return www;
        Debug.Log(www.text);

        if (www.text != "FAIL")
        {
            // Same record layout, with three strings per accessory stored in resultat3, which is
            // cleared only on a non-FAIL reply.
            string[] split = Regex.Split(www.text, "//--//");
            scriptAccueil.resultat3.Clear();
            for (int i = 0; i < split.Length - 1; i++)
            {

                string[] split2 = Regex.Split(split[i], "/-/");
                string[] tabO = new string[3];
                tabO[0] = split2[0];
                tabO[1] = split2[1];
                tabO[2] = split2[2];
                scriptAccueil.resultat3.Add(tabO);
            }
        }
        else
        {
            Debug.Log("ECHEC");
        }
        // Started on both outcomes, so the timed redisplay runs even after a failed load, using
        // whatever resultat3 holds.
        StartCoroutine(attendreEtLancer());

    }

    /// <summary>
    /// After 1 s the wait bar goes to 0.8, bRechargeUI is set while accessories are redisplayed,
    /// and the second step is scheduled, so the whole sequence takes about 2 s.
    /// </summary>
    IEnumerator attendreEtLancer()
    {
        yield return new WaitForSeconds(1f);
        scrollWait.size = 0.8f;
        Global.bRechargeUI = true;

        scriptAccueil.rafficherAccessoiresPalissade();
        StartCoroutine(attendreEtLancerPerso());
    }
    /// <summary>
    /// One second later the bar is full, bRechargeUI is cleared, and custom grids then poles are
    /// redisplayed.
    /// </summary>
    IEnumerator attendreEtLancerPerso()
    {
        yield return new WaitForSeconds(1f);
        scrollWait.size = 1f;
        Global.bRechargeUI = false;

        scriptAccueil.rafficherGrillesPerso();
        scriptAccueil.rafficherPoteauxPerso();
    }
    /// <summary>
    /// 0 writes the code and then appends today's date through case 2; 1 builds 'nom - ville - CP'
    /// from the non-null parts into two labels; 2 appends ' du ' and the date to the code label.
    /// </summary>
    public void majUI(int laquelle)
    {
        //laquelle = 0: code , 1:info produit
        if (laquelle == 0)
        {
            if (accueil.id_projet != null)
            {
                GameObject.Find("CartoucheCodeProjet").GetComponent<Text>().text = "- Code " + codeProjet;
                majUI(2);
            }

        }
        if (laquelle == 1)
        {
            // Empty strings are not null and still add their separator, e.g. nomU 'A', ville ''
            // and CodePostal '1' give 'A -  - 1'; CartoucheVilleCP also gets '- ' in front.
            string cartoucheOUT = "";

            if (accueil.nomU != null)
            {
                cartoucheOUT = cartoucheOUT + accueil.nomU + " - ";
            }
            if (accueil.ville != null)
            {
                cartoucheOUT = cartoucheOUT + accueil.ville + " - ";
            }
            if (accueil.CodePostal != null)
            {
                cartoucheOUT = cartoucheOUT + accueil.CodePostal;
            }
            GameObject.Find("CartoucheVilleCP").GetComponent<Text>().text = "- " + cartoucheOUT;
            GameObject.Find("HeaderCPVille").GetComponent<Text>().text = cartoucheOUT;
        }
        if (laquelle == 2)
        {
            string date = System.DateTime.Now.ToString("dd/MM/yyyy");
            // Appends to whatever the label holds, so this case is normally reached through case
            // 0, which resets the text first.
            GameObject.Find("CartoucheCodeProjet").GetComponent<Text>().text = GameObject.Find("CartoucheCodeProjet").GetComponent<Text>().text + " du " + date;
        }

    }

    public void sendEmail()
    {
        // The check is non-empty and containing '@', e.g. 'x@y' passes while 'xy' opens the error
        // panel with no request sent.
        if (email != "" && email.Contains("@"))
        {
            urlEnvoyee = url + "sendEmail.php";
            form = new WWWForm();
            form.AddField("email", inputScreenEmail.text);
            form.AddField("imgURL", lastScreenshotURL);
            form.AddField("Ville", accueil.ville);
            form.AddField("nom", accueil.nomU);
            form.AddField("bSociete", accueil.bSociete);

            // The wait panel stays up until PostDataEmail gets a reply.
            paneauMercidePatienter.SetActive(true);
            StartCoroutine(PostDataEmail());
        }
        else
        {
            panelMailERROR.SetActive(true);
        }

    }
    IEnumerator PostDataEmail()
    {
        byte[] rawData = form.data;
        Dictionary<string, string> headers = form.headers;
        if (!headers.ContainsKey("Content-Type"))
        {
            headers.Add("Content-Type", "application/x-www-form-urlencoded");
        }
        WWW www = new WWW(urlEnvoyee, rawData, headers);

        yield return www;
        // The wait panel is hidden first, whatever the outcome.
        paneauMercidePatienter.SetActive(false);
        Debug.Log(urlEnvoyee);
        Debug.Log(www.text);
        // A failed request, or any reply containing ERROR, shows the error panel. Every other reply
        // counts as success.
        if (!string.IsNullOrEmpty(www.error) || www.text.Contains("ERROR"))
        {
            panelMailERROR.SetActive(true);
        }
        else
        {
            panelMailOK.SetActive(true);
        }
    }

    /// <summary>
    /// Only stores the address; no check or request happens until sendEmail.
    /// </summary>
    public void majEmail(string emailInput)
    {
        email = emailInput;
    }
}
