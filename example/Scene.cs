// The host's stand-in for the engine's scene (scene 0, not the real scene file): every object the scripts hold in a
// public field or look up by name, with the components and field values the scene would hold, in the hierarchy and
// child order the code navigates, active or not as the scene starts (on the welcome screen).
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Construire is handed to Moteur.DefinirScene by Hote.Demarrer and builds the whole starting scene
/// in one pass. Objects are made area by area, and listeners are attached as each toggle is made.
/// The public fields of the scripts are wired only at the end, once every object they point to
/// exists.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Hote.Main overwrites this with the argument after --serveur before Demarrer runs, so it must
    /// be read only inside Construire (the screenshot upload URL and savePHP.url). It ends with a
    /// slash because page names such as "upload_file.php" are appended to it directly.
    /// </summary>
    public static string adresseServeur = "http://127.0.0.1:8080/";

    /// <summary>
    /// Children are appended in call order, so the order of creer calls fixes the "#k" indices that
    /// Hote.Trouver and dump use, and the indices the code reads by child position.
    /// </summary>
    static GameObject creer(string nom, GameObject parent = null, bool actif = true)
    {
        var g = new GameObject(nom);
        // With worldPositionStays false, SetParent keeps the child's local transform as it is
        // instead of preserving its world placement. Objects without a parent stay at the root,
        // where Trouver looks them up by name.
        if (parent != null) g.transform.SetParent(parent.transform, false);
        // The object is deactivated only after it has been parented. Children created later under
        // an inactive object are still activeSelf but inactive in the hierarchy, so Trouver may
        // reach them only through its Moteur.Objets fallback.
        if (!actif) g.SetActive(false);
        return g;
    }

    /// <summary>
    /// Every component gets its own new object, and the component is returned, so callers use
    /// .gameObject wherever a field expects the object.
    /// </summary>
    static T ajouter<T>(string nom, GameObject parent = null, bool actif = true) where T : Component =>
        creer(nom, parent, actif).AddComponent<T>();

    static Text texte(string nom, GameObject parent, string t = "")
    {
        var x = ajouter<Text>(nom, parent);
        x.text = t;
        return x;
    }

    static InputField champ(string nom, GameObject parent, string t = "")
    {
        var x = ajouter<InputField>(nom, parent);
        x.text = t;
        return x;
    }

    // bLabel : un Text en enfant, que le code lit avec GetComponentInChildren<Text>()
    static Toggle toggle(string nom, GameObject parent, bool bOn = false, bool bLabel = false, bool actif = true)
    {
        var x = ajouter<Toggle>(nom, parent, actif);
        x.isOn = bOn;
        if (bLabel) ajouter<Text>("Label", x.gameObject);
        return x;
    }

    // une option : un seul toggle allumé du groupe ; allumé, le toggle passe sa valeur (ses autres appels, ajoutés avant ou
    // après, suivent isOn)
    static void choix(Toggle t, ToggleGroup g, System.Action valeur = null)
    {
        // Because the wrapper runs only on true, a group change fires just the newly chosen
        // option's action. For example, in LargeurCouloirs Toggle70cm starts on, and choosing
        // Toggle80cm turns 70 off through the group without calling anything for it.
        t.group = g;
        // Listeners run in the order they were added. Callers therefore put choix before or after
        // their other AddListener calls to set whether this action runs first or last.
        if (valeur != null) t.onValueChanged.AddListener(b => { if (b) valeur(); });
    }

    static CanvasGroup groupe(string nom, GameObject parent, float alpha = 1)
    {
        var x = ajouter<CanvasGroup>(nom, parent);
        x.alpha = alpha;
        // Both flags come from alpha, so a group built at alpha 0 (AfficherDimensions,
        // CanvaCartouche, PanelAlertes) is hidden and ignores input. Any positive alpha enables
        // both flags.
        x.interactable = x.blocksRaycasts = alpha > 0;
        return x;
    }

    // un EMSimpleMotion par nom de motion joue par notifierAnimPanneaux
    static GameObject panneau(string nom, GameObject parent, params string[] motions)
    {
        // The notifierAnimPanneaux component is added first, followed by one EMSimpleMotion per
        // name in the order given. Dump shows each of them as "motion name=etat".
        var g = creer(nom, parent);
        g.AddComponent<notifierAnimPanneaux>();
        foreach (string m in motions) g.AddComponent<EMSimpleMotion>().motionName = m;
        return g;
    }

    /// <summary>
    /// Each call looks the name up again through Resources.Art. The same name is asked for in
    /// several places, such as "grilles" for both palissades and for majUIcouleurs.
    /// </summary>
    static Material materiau(string nom) => Resources.Art<Material>(nom);

    static GameObject rendu(GameObject g, string nomMateriau)
    {
        // The object is returned again so calls can nest, as in rendu(creer(...), ...) for
        // PlateForme and FiletVolley.
        g.AddComponent<MeshRenderer>().sharedMaterial = materiau(nomMateriau);
        return g;
    }

    static void animation(GameObject g, params string[] clips)
    {
        var a = g.AddComponent<Animation>();
        // An empty clip is added under each name so the scripts can address these animations by
        // name. Dump lists only the enabled states, with their time.
        foreach (string c in clips) a.AddClip(new AnimationClip(), c);
    }

    /// <summary>
    /// Each script object must exist before the toggles whose listeners bind to it. palissadeHaut
    /// (made in the lignes section) and scriptGlobal and scriptCouleurs (made first) are all
    /// created before the side panels capture them in method groups and lambdas.
    /// </summary>
    public static void Construire()
    {
        // ---- caméras, système d'événements, scripts généraux
        var cameraMain = ajouter<Camera>("CameraMain");
        // Tagged MainCamera so that Camera.main resolves to this camera. Its background colour is
        // the one dump prints.
        cameraMain.tag = "MainCamera";
        cameraMain.backgroundColor = new Color(0.451f, 0.686f, 0.835f);
        var scriptShot = cameraMain.gameObject.AddComponent<takeScreenshot>();
        scriptShot.screenShotURL = adresseServeur + "upload_file.php";
        cameraMain.gameObject.AddComponent<PlayerController>().speed = 5;
        // CameraUI is made with creer and not ajouter because scriptGlobal.cameraUI takes the
        // GameObject.
        var cameraUI = creer("CameraUI");
        cameraUI.AddComponent<Camera>();
        ajouter<EventSystem>("EventSystem");

        // Each general script sits on its own root object, so a command can reach it as "Global",
        // "Accueil", "ScriptPHP" and so on. Global also carries the test component.
        var scriptGlobal = ajouter<Global>("Global");
        scriptGlobal.gameObject.AddComponent<test>();
        var scriptAccueil = ajouter<accueil>("Accueil");
        var scriptPHP = ajouter<savePHP>("ScriptPHP");
        var scriptScreenshot = ajouter<screenshot>("Screenshot");
        var scriptCouleurs = ajouter<majUIcouleurs>("ScriptUICouleur");

        // ---- piste : plateforme, terrain, conteneurs et modèles (inactifs) des morceaux de piste
        var scriptPiste = ajouter<piste>("Piste");
        // Children of Piste in order: PlateForme #0, Terrain #1, ConteneurPiste #2, ConteneurLigne
        // #3, then the ten models #4 to #13.
        var gPiste = scriptPiste.gameObject;
        scriptPiste.PlateForme = rendu(creer("PlateForme", gPiste), "plateforme");
        scriptPiste.Terrain = creer("Terrain", gPiste);
        scriptPiste.ConteneurPiste = creer("ConteneurPiste", gPiste);
        scriptPiste.ConteneurLigne = creer("ConteneurLigne", gPiste);
        // Each model is inactive and has an AnimPiste clip. For a family it gets four width
        // variants, named for example objet_piste_70cm up to objet_piste_100cm. Only the 70 cm
        // child is active, matching Toggle70cm being on in PanelE12.
        GameObject modele(string nom, string famille)
        {
            var g = creer(nom, gPiste, false);
            animation(g, "AnimPiste");
            if (famille != null)
                foreach (int l in new[] { 70, 80, 90, 100 }) rendu(creer(famille + l + "cm", g, l == 70), "piste");
            return g;
        }
        scriptPiste.PisteNO = modele("PisteNO", "objet_rond_");
        scriptPiste.PisteHAUT = modele("PisteHAUT", "objet_piste_");
        scriptPiste.PisteNE = modele("PisteNE", "objet_rond_");
        scriptPiste.PisteDROITE = modele("PisteDROITE", "objet_piste_");
        scriptPiste.PisteSE = modele("PisteSE", "objet_rond_");
        scriptPiste.PisteBAS = modele("PisteBAS", "objet_piste_");
        scriptPiste.PisteSO = modele("PisteSO", "objet_rond_");
        scriptPiste.PisteGAUCHE = modele("PisteGAUCHE", "objet_piste_");
        // With no family, RondBandes and PisteBandes get the animation but no width children.
        scriptPiste.RondBandes = modele("RondBandes", null);
        scriptPiste.PisteBandes = modele("PisteBandes", null);

        // ---- sol, marquages et filet de volley des frontons
        var terrain0 = creer("Terrain0");
        // The three ground pieces share the "terrain" material that majUIcouleurs also receives as
        // materiauTerrain.
        foreach (string n in new[] { "TerrainGauche", "TerrainCentre", "TerrainDroite" }) rendu(creer(n, terrain0), "terrain");
        var cercleCentre = creer("CercleCentreTerrain");
        // Cercle0 and Cercle1 start inactive and LigneCentre active. The whole group is handed to
        // both frontons as cercleCentreTerrain.
        creer("Cercle0", cercleCentre, false);
        creer("Cercle1", cercleCentre, false);
        creer("LigneCentre", cercleCentre);
        // The inner creer makes the root "Volley" and the outer one its child. Only FiletVolley is
        // kept, and it is shared by both frontons.
        var filetVolley = rendu(creer("FiletVolley", creer("Volley")), "filetVolley");

        // ---- lignes du terrain : palissades et frontons, et leurs conteneurs de capteurs
        var palissadeHaut = ajouter<palissade>("PalissadeHaut");
        // This name starts in lower case, so a command path must spell it exactly that way.
        var palissadeBas = ajouter<palissade>("palissadeBas");
        var frontonGauche = ajouter<fronton>("FrontonGauche");
        var frontonDroite = ajouter<fronton>("FrontonDroite");

        // enfant 0 : palissade du bas, enfant 1 : du haut (1m, 2m, 3m) ; l'inverse pour AssisDebout et Poubelle
        GameObject conteneur(string nom, string enfant0, string enfant1)
        {
            // Root objects, for example ConteneurCapteurs1m with ConteneurCapteurs1mBas at #0 and
            // ConteneurCapteurs1mHaut at #1.
            var g = creer(nom);
            creer(nom + enfant0, g);
            creer(nom + enfant1, g);
            return g;
        }
        var capteurs1m = conteneur("ConteneurCapteurs1m", "Bas", "Haut");
        var capteurs2m = conteneur("ConteneurCapteurs2m", "Bas", "Haut");
        var capteurs3m = conteneur("ConteneurCapteurs3m", "Bas", "Haut");
        var capteursAssisDebout = conteneur("ConteneurCapteursAssisDebout", "Haut", "Bas");
        var capteursPoubelle = conteneur("ConteneurCapteursPoubelle", "Haut", "Bas");

        // ---- écran d'accueil (parent de panneauAccueil : caché par accueil.ouvrirAppli)
        var uiAccueil = creer("CanvasAccueil");
        var panneauAccueil = creer("PanneauAccueil", uiAccueil);
        var texteVersion = texte("TexteVersion", panneauAccueil);
        var panneauInfos = creer("PanneauInfos", uiAccueil, false);
        var nomUtilisateur = champ("InputNom", panneauInfos);
        // The international prefix fields start with "33" as text. The national number, postcode
        // and town fields start empty.
        var inputTelephoneInternational = champ("InputTelephoneInternational", panneauInfos, "33");
        var inputTelephone = champ("InputTelephone", panneauInfos);
        var inputCP = champ("InputCP", panneauInfos);
        var inputVille = champ("InputVille", panneauInfos);
        var boutonValiderInfos = ajouter<Button>("BoutonValiderInfos", panneauInfos);
        // Validation starts locked. accueil receives only its GameObject.
        boutonValiderInfos.interactable = false;
        var panneauSMS = creer("PanneauSMS", uiAccueil, false);
        texte("TextCode", panneauSMS);
        var btnRenvoiCode = creer("BtnRenvoiCode", panneauSMS);
        btnRenvoiCode.AddComponent<Button>();
        var panneauOuvrir = creer("PanneauOuvrir", uiAccueil, false);
        var inputCodeSecret = champ("InputCodeSecret", panneauOuvrir);
        // A second object named TextCode sits under the code input, besides the one in PanneauSMS.
        // Both parents start inactive, so a bare "TextCode" path is ambiguous and needs its parent
        // segments.
        texte("TextCode", inputCodeSecret.gameObject);
        var panneauRappel = creer("PanneauRappel", uiAccueil, false);
        var imputRappelTelInternational = champ("InputRappelTelephoneInternational", panneauRappel, "33");
        var imputRappelTel = champ("InputRappelTel", panneauRappel);
        var imputRappelCP = champ("InputRappelCP", panneauRappel);

        // ---- en-tête (ses groupes boutons, infos, déroulants et toggles sont montrés par ouvrirAppli)
        var canvaHeader = creer("CanvaHeader");
        texte("HeaderCPVille", canvaHeader);
        // Starts on and is wired to savePHP as toggleBNouveau.
        var toggleBNouveau = toggle("ToggleNouveauProjet", canvaHeader, true);
        var boutonsHeader = creer("BoutonsHeader", canvaHeader, false);
        var btnSauvegarder = ajouter<Button>("BtnSauvegarder", boutonsHeader);
        var infosHeader = creer("InfosHeader", canvaHeader, false);
        // DropVariantes is inactive inside InfosHeader, which is itself inactive, so activating
        // InfosHeader alone still leaves the dropdown inactive.
        var dropVariantes = ajouter<Dropdown>("DropVariantes", infosHeader, false);
        var deroulantsHeader = creer("DeroulantsHeader", canvaHeader, false);
        foreach (string n in new[] { "MenuDeroulantProjet", "MenuDeroulantAffichage" })
        {
            var menu = groupe(n, deroulantsHeader);
            // This overrides groupe's rule: the menu is visible at alpha 1 but catches no raycasts
            // until something sets the flag again.
            menu.blocksRaycasts = false;
            animation(menu.gameObject, "AnimMenusDeroulants", "AnimMenusDeroulantsReverse");
            menu.gameObject.AddComponent<OpenCloseMenus>();
        }
        // Both header toggles start inactive and off. accueil receives their GameObjects, not the
        // Toggle components.
        var toggleDimensions = toggle("ToggleDimensions", canvaHeader, false, false, false);
        toggleDimensions.onValueChanged.AddListener(scriptGlobal.afficheDimensionsInfo);
        var toggleMasquages = toggle("ToggleMasquages", canvaHeader, false, false, false);
        // Built at alpha 0, so the dimensions panel starts hidden and non-interactive. Its 24 m
        // and 15 m texts match the inputlLongueurTerrain and inputlLargeurTerrain defaults in
        // PanelE11.
        var afficherDim = groupe("AfficherDimensions", canvaHeader, 0);
        texte("ValueLongueur", afficherDim.gameObject, "24 m");
        texte("ValueLargeur", afficherDim.gameObject, "15 m");
        texte("ValueLongueurPF", afficherDim.gameObject);
        texte("ValueLargeurPF", afficherDim.gameObject);
        var afficherMasquage = groupe("AfficherMasquages", canvaHeader);
        var togglePalissadesSeules = toggle("ToggleAfficherPalissadesSeules", afficherMasquage.gameObject);
        togglePalissadesSeules.onValueChanged.AddListener(scriptGlobal.afficherButsSeuls);
        var toggleFrontonsSeuls = toggle("ToggleAfficherFrontonsSeuls", afficherMasquage.gameObject);
        toggleFrontonsSeuls.onValueChanged.AddListener(scriptGlobal.afficherFrontonsSeuls);

        // ---- pied de page : menus des étapes
        var canvaFooter = groupe("CanvaFooter", null);
        panneau("Etape1", canvaFooter.gameObject, "Motion1-off", "Motion-1-off");
        var etape2 = panneau("Etape2", canvaFooter.gameObject, "Motion2-on", "Motion2-retour", "Motion2-masquer", "Motion-2-off");
        var etape3 = panneau("Etape3", canvaFooter.gameObject, "Motion3-on");
        // Only Etape2 and Etape3 get an Image and a ChangeSpriteMenu.
        foreach (var menu in new[] { etape2, etape3 })
        {
            menu.AddComponent<Image>();
            menu.AddComponent<ChangeSpriteMenu>();
        }

        // ---- panneaux latéraux (cachés par l'alpha de leur animation, jamais désactivés : savePHP y cherche
        //      ses toggles avant l'ouverture du configurateur)
        var canvaPanneaux = groupe("CanvaPanneaux", null);
        var panneaux = canvaPanneaux.gameObject;

        var p11 = panneau("PanelE11", panneaux, "MotionP1-1");
        champ("inputlLongueurTerrain", p11, "24");
        champ("inputlLargeurTerrain", p11, "15");
        toggle("TogglePFFigee", p11, true);
        champ("inputlLongueurPF", p11, "50");
        champ("inputlLargeurPF", p11, "25");

        var p12 = panneau("PanelE12", panneaux, "MotionP1-2");
        toggle("TogglePisteAthlé", p12, true);
        champ("inputNbCouloirs", p12, "2");
        var groupeCouloirs = ajouter<ToggleGroup>("LargeurCouloirs", p12);
        // The loop value l is a foreach variable, so each toggle gets its own width. Only 70
        // starts on, and these options carry no action.
        foreach (int l in new[] { 70, 80, 90, 100 }) choix(toggle("Toggle" + l + "cm", groupeCouloirs.gameObject, l == 70), groupeCouloirs);
        toggle("Toggle14cercle", p12, true);
        champ("inputSecuriteInt", p12, "1");
        champ("inputSecuriteExt", p12, "1");
        toggle("ToggleRemplissagePiste", p12);

        var p13 = panneau("PanelE13", panneaux, "MotionP1-3");
        toggle("ToggleVolley", p13, true);
        // Index 0 is Gauche and index 1 is Droite. These arrays keep each side's "none" toggle for
        // Global and both palissades.
        var toggleButBr0 = new Toggle[2];
        var toggleSansBasket0 = new Toggle[2];
        string[] cotes = { "Gauche", "Droite" };
        for (int c = 0; c < 2; c++)
        {
            bool g = c == 0;
            // Both sides bind to palissadeHaut, and the chosen side picks the Gauche or Droite
            // method once per pass.
            System.Action<int> largeurButBr = g ? palissadeHaut.changeLargeurButBresilienGauche : palissadeHaut.changeLargeurButBresilienDroite;
            System.Action<int> hauteurPanier = g ? palissadeHaut.changeHauteurBPanierBasketLateralGauche : palissadeHaut.changeHauteurBPanierBasketLateralDroite;
            // le but brésilien : aucun (0), 1 m, 2 m, 1 m 1 ; un groupe d'enfants du même parent (Global.changeCombineBresilien*)
            var butBr = ajouter<ToggleGroup>("ButBresilien" + cotes[c], p13);
            // The assignment inside the call stores the toggle while it is added to the group. It
            // starts on and has no action.
            choix(toggleButBr0[c] = toggle("Togglebb" + cotes[c] + "0", butBr.gameObject, true), butBr);
            // Each suffix maps to a width. For example, turning on TogglebbDroite2 calls
            // changeLargeurButBresilienDroite(200), and "11" passes 101.
            foreach (var (s, largeur) in new[] { ("1", 100), ("2", 200), ("11", 101) })
            {
                var t = toggle("Togglebb" + cotes[c] + s, butBr.gameObject);
                choix(t, butBr, () => largeurButBr(largeur));
                // This is added after choix, so on turning on the width is set before the switch
                // runs. When the group turns the toggle off, only this listener runs, with false.
                t.onValueChanged.AddListener(g ? palissadeHaut.switchBButBresilienGauche : palissadeHaut.switchBButBresilienDroite);
            }
            // le panier latéral : aucun (0), haut (1, hauteur 0), grille haute (2, hauteur 1), ou combiné au but brésilien
            // (sa hauteur en dernier : changeCombineBresilien* ne reconstruit pas la ligne)
            var basket = ajouter<ToggleGroup>("BasketLateral" + cotes[c], p13);
            choix(toggleSansBasket0[c] = toggle("ToggleBasket" + cotes[c] + "0", basket.gameObject, true), basket);
            // This listener is added directly, not through choix, so raz runs both when "none" is
            // chosen and when the group turns it off.
            toggleSansBasket0[c].onValueChanged.AddListener(g ? palissadeHaut.razBPanierBasketLateralGauche : palissadeHaut.razBPanierBasketLateralDroite);
            for (int h = 0; h < 2; h++)
            {
                // hauteur copies h because a for-loop variable is shared by every lambda in the
                // loop, and the lambdas would all see its final value 2. ToggleBasketGauche1
                // passes height 0 and ToggleBasketGauche2 passes height 1.
                int hauteur = h;
                var t = toggle("ToggleBasket" + cotes[c] + (h + 1), basket.gameObject, false, true);
                choix(t, basket, () => hauteurPanier(hauteur));
                t.onValueChanged.AddListener(g ? palissadeHaut.switchBPanierBasketLateralGauche : palissadeHaut.switchBPanierBasketLateralDroite);
            }
            for (int h = 0; h < 2; h++)
            {
                int hauteur = h;
                var t = toggle("ToggleBasket" + cotes[c] + "Comb" + h, basket.gameObject);
                // Here the combine listeners come first and choix comes last, so the height call
                // runs after changeCombineBresilien* and switchBCombineLateral*.
                t.onValueChanged.AddListener(g ? scriptGlobal.changeCombineBresilienGauche : scriptGlobal.changeCombineBresilienDroite);
                t.onValueChanged.AddListener(g ? palissadeHaut.switchBCombineLateralGauche : palissadeHaut.switchBCombineLateralDroite);
                choix(t, basket, () => hauteurPanier(hauteur));
            }
        }

        var p21 = panneau("PanelE21", panneaux, "MotionP2-1");
        var typeAngle = ajouter<ToggleGroup>("TypeAngle", p21);
        string[] angles = { "ToggleDroit", "ToggleArrondi", "Toggle45" };
        for (int a = 0; a < 3; a++)
        {
            // type copies a for the same reason as hauteur. Toggle45 (a == 2) starts on, and
            // choosing ToggleDroit calls changeTypeAngle(0).
            int type = a;
            choix(toggle(angles[a], typeAngle.gameObject, a == 2), typeAngle, () => palissadeHaut.changeTypeAngle(type));
        }
        toggle("ToggleAngleFronton", p21);
        toggle("ToggleAnglePalissade", p21, true);
        int[] hauteurCadres = { 1, 1, 2, 2 };
        for (int s = 0; s < 4; s++)
            for (int h = 0; h < 3; h++) toggle("ToggleHauteurGrilles" + s + h, p21, h == hauteurCadres[s] - 1, h == 2);
        foreach (string t in new[] { "Acier", "Bois", "Plastique", "Inox", "BoisGALVA", "PlastiqueGALVA" })
            toggle("ToggleRemplissageDefaut" + t, p21, t == "Acier");
        for (int s = 0; s < 4; s++)
            foreach (string h in new[] { "0", "0B", "1", "2", "3", "4" }) toggle("ToggleHauteurPB" + s + h, p21, h == "0", h == "0B");
        toggle("TogglePoteauxGalva", p21).onValueChanged.AddListener(scriptGlobal.switchBPoteauxGalva);
        toggle("ToggleEntretoises", p21).onValueChanged.AddListener(scriptGlobal.switchEntretoises);
        // allumé : scellement, sans platines
        toggle("ToggleScellement", p21).onValueChanged.AddListener(b => scriptGlobal.switchPlatinesVisibles(!b));

        var p31 = panneau("PanelE31", panneaux, "MotionP3-1");
        // Both sub-panels are CanvasGroups at alpha 1. Their toggles join a group by direct
        // assignment, with no action attached.
        var p311 = groupe("PanelE31-1", p31).gameObject;
        // hauteurs et matières de la grille choisie : un groupe chacune (un seul toggle allumé)
        var groupeHauteurs = p311.AddComponent<ToggleGroup>();
        toggle("ToggleGrillePerso1m", p311, true).group = groupeHauteurs;
        toggle("ToggleGrillePerso2m", p311).group = groupeHauteurs;
        toggle("ToggleGrillePerso3m", p311, false, true).group = groupeHauteurs;
        var p312 = groupe("PanelE31-2", p31).gameObject;
        var groupeMatieres = p312.AddComponent<ToggleGroup>();
        // These names spell Galva differently from the defaults in PanelE21 ("BoisGALVA"), so
        // paths must match each spelling as written.
        foreach (string t in new[] { "Acier", "Bois", "Plastique", "Inox", "BoisGalva", "PlastiqueGalva" })
            toggle("ToggleGrillePerso" + t, p312, t == "Acier").group = groupeMatieres;
        panneau("PanelE33", panneaux, "MotionP3-3");

        var p41 = panneau("PanelE41", panneaux, "MotionP4-1");
        toggle("TogglePoteauDouble", p41);

        // accessoires : iAccessoire 0 portail, 1 porte PMR, 2 PMR, 3 banc, 4 poubelle, 5 vélo
        var p51 = panneau("PanelE51", panneaux, "MotionP5-1");
        // For example, glisser("PMR2", 2, 2) makes DragInsertAccessoirePMR2 with nomAccessoire
        // "accessoirePMR2". These items are what Hote's drag command sends OnBeginDrag to.
        void glisser(string nom, int i, int taille)
        {
            var d = ajouter<scriptDragAccessoire>("DragInsertAccessoire" + nom, p51);
            d.gameObject.AddComponent<CanvasGroup>();
            d.iAccessoire = i;
            d.nomAccessoire = "accessoire" + nom;
            d.tailleAccessoire = taille;
        }
        glisser("Portail", 0, 2);
        glisser("PMR", 1, 2);
        glisser("PMR2", 2, 2);
        glisser("Banc", 3, 0);
        glisser("Poubelle", 4, 0);
        glisser("AppuiVelo", 5, 0);

        // couleurs : les 12 toggles (CanvasGroup, pastille Image en enfant 1), le rappel (Image en enfant 2)
        var p61 = panneau("PanelE61", panneaux, "MotionP6-1");
        var panneauToggleCouleurs = creer("PanneauToggleCouleurs", p61);
        // un groupe dont on peut tout éteindre ; chaque toggle appelle changeCouleur(son indice), allumé ou éteint
        var groupeCouleurs = panneauToggleCouleurs.AddComponent<ToggleGroup>();
        // With allowSwitchOff, clicking the lit colour can leave none on.
        groupeCouleurs.allowSwitchOff = true;
        for (int i = 0; i < 12; i++)
        {
            int indice = i;
            var t = toggle("ToggleCouleur" + i, panneauToggleCouleurs).gameObject;
            t.GetComponent<Toggle>().group = groupeCouleurs;
            // The listener ignores b, so changeCouleur runs for every toggle whose state changes.
            // Going from colour 3 to colour 5 calls it with both 3 and 5.
            t.GetComponent<Toggle>().onValueChanged.AddListener(b => scriptCouleurs.changeCouleur(indice));
            t.AddComponent<CanvasGroup>();
            // Children of each colour toggle: Fond #0, then the Couleur Image #1, since no Label
            // is made here.
            creer("Fond", t);
            ajouter<Image>("Couleur", t);
        }
        // Children of the reminder: Fond #0, Cadre #1, Couleur #2.
        var imageRappelCouleur = creer("ImageRappelCouleur", p61);
        creer("Fond", imageRappelCouleur);
        creer("Cadre", imageRappelCouleur);
        ajouter<Image>("Couleur", imageRappelCouleur);
        var texteCouleurChoisie = texte("TextCouleurChoisie", p61);
        var toggleCouleurTerrain = toggle("ToggleCouleurTerrain", p61, true);
        var toggleCouleurPoteaux = toggle("ToggleCouleurPoteaux", p61);
        // la partie à colorer, un groupe dans l'ordre de selectionnerObjet : 1 terrain, 2 raquette, 3 poteaux, 4 grilles,
        // 5 plastique, 6 bois, 7 piste
        var groupeParties = p61.AddComponent<ToggleGroup>();
        // Terrain and Poteaux were created earlier, so the child order in PanelE61 (Terrain,
        // Poteaux, Raquette, Grilles, and so on) differs from the numbering in this array.
        var toggleParties = new[] { toggleCouleurTerrain, toggle("ToggleCouleurRaquette", p61), toggleCouleurPoteaux,
            toggle("ToggleCouleurGrilles", p61), toggle("ToggleCouleurPlastique", p61), toggle("ToggleCouleurBois", p61), toggle("ToggleCouleurPiste", p61) };
        for (int k = 0; k < toggleParties.Length; k++)
        {
            int partie = k + 1;
            toggleParties[k].group = groupeParties;
            // As with the colours, b is ignored, so moving from Terrain to Poteaux calls
            // selectionnerObjet with both 1 and 3.
            toggleParties[k].onValueChanged.AddListener(b => scriptCouleurs.selectionnerObjet(partie));
        }
        panneau("PanelE71", panneaux, "MotionP7-1");

        // ---- cartouche des captures d'écran (montré seulement pendant la capture)
        var canvaCartouche = groupe("CanvaCartouche", null, 0);
        foreach (string n in new[] { "CodeProjet", "VilleCP", "LongueurTerrain", "LargeurTerrain", "LongueurPF", "LargeurPF" })
            texte("Cartouche" + n, canvaCartouche.gameObject);

        // ---- alertes : PanelAlertes est aussi le conteneur de l'attente (accueil/takeScreenshot.conteneurAlerte) ;
        //      l'enfant 6 est l'alerte de suppression d'accessoire
        var canvasAlertes = ajouter<supprimeAccessoire>("CanvasAlertes");
        // This one group is handed to accueil, savePHP, screenshot and takeScreenshot. Its
        // children in order run from AlerteGrilleEditable #0 to PanneauWait #7.
        var panelAlertes = groupe("PanelAlertes", canvasAlertes.gameObject, 0);
        var alertes = panelAlertes.gameObject;
        var alerteGrilleEditable = creer("AlerteGrilleEditable", alertes, false);
        var alertePoteauEditable = creer("AlertePoteauEditable", alertes, false);
        var alerteSave = creer("AlerteSave", alertes, false);
        var alerteSaveEtQuit = creer("AlerteSaveEtQuit", alertes, false);
        var alerteScreen = creer("AlerteScreen", alertes, false);
        var alerteScreenWebPlayer = creer("AlerteScreenWebPlayer", alertes, false);
        // Not kept in a variable. It must stay the seventh child of PanelAlertes, so no alert may
        // be inserted before it.
        creer("AlerteAccessoire", alertes, false);
        var panneauWait = creer("PanneauWait", alertes, false);
        var scrollWait = ajouter<Scrollbar>("ScrollWait", panneauWait);
        var inputEmail = champ("InputEmail", alerteScreenWebPlayer);
        // Each edit of the e-mail field passes the new text to savePHP.majEmail.
        inputEmail.onValueChanged.AddListener(scriptPHP.majEmail);
        // Children of AlerteScreenWebPlayer: InputEmail #0, then these three panels, all of which
        // start inactive.
        var paneauMercidePatienter = creer("PaneauMercidePatienter", alerteScreenWebPlayer, false);
        var panelMailOK = creer("PanelMailOK", alerteScreenWebPlayer, false);
        var panelMailERROR = creer("PanelMailERROR", alerteScreenWebPlayer, false);

        // ---- câblage des champs publics
        scriptGlobal.dropVariantes = dropVariantes;
        scriptGlobal.cameraMain = cameraMain;
        // Eight textures, from map0 to map7, each loaded by its own name.
        scriptGlobal.map0 = Resources.Art<Texture>("map0");
        scriptGlobal.map1 = Resources.Art<Texture>("map1");
        scriptGlobal.map2 = Resources.Art<Texture>("map2");
        scriptGlobal.map3 = Resources.Art<Texture>("map3");
        scriptGlobal.map4 = Resources.Art<Texture>("map4");
        scriptGlobal.map5 = Resources.Art<Texture>("map5");
        scriptGlobal.map6 = Resources.Art<Texture>("map6");
        scriptGlobal.map7 = Resources.Art<Texture>("map7");
        scriptGlobal.toggleCouleurTerrain = toggleCouleurTerrain;
        scriptGlobal.toggleCouleurPoteaux = toggleCouleurPoteaux;
        scriptGlobal.scriptUICouleur = scriptCouleurs;
        scriptGlobal.alerteGrilleEditable = alerteGrilleEditable;
        scriptGlobal.alertePoteauEditable = alertePoteauEditable;
        scriptGlobal.palissadeHaut = palissadeHaut;
        scriptGlobal.palissadeBas = palissadeBas;
        scriptGlobal.frontonGauche = frontonGauche;
        scriptGlobal.frontonDroite = frontonDroite;
        scriptGlobal.cameraUI = cameraUI;
        scriptGlobal.matEntretoises = materiau("entretoises");
        scriptGlobal.matEntretoisesCacheVis = materiau("entretoisesCacheVis");
        scriptGlobal.canvasGroupAfficherDim = afficherDim;
        scriptGlobal.canvasGroupAfficherMasquage = afficherMasquage;
        scriptGlobal.ToggleAfficherPalissadesSeules = togglePalissadesSeules;
        scriptGlobal.ToggleAfficherFrontonsSeuls = toggleFrontonsSeuls;
        scriptGlobal.ToggleButBrGauche0 = toggleButBr0[0];
        scriptGlobal.ToggleButBrDroite0 = toggleButBr0[1];
        scriptGlobal.scriptPHP = scriptPHP;
        scriptGlobal.canvaFooter = canvaFooter;
        scriptGlobal.canvaPanneaux = canvaPanneaux;
        scriptGlobal.btnSauvegarder = btnSauvegarder;

        scriptAccueil.panneauAccueil = panneauAccueil;
        scriptAccueil.panneauInfos = panneauInfos;
        scriptAccueil.panneauSMS = panneauSMS;
        scriptAccueil.panneauOuvrir = panneauOuvrir;
        scriptAccueil.panneauRappel = panneauRappel;
        // boutonValiderInfos, toggleDimensions and toggleMasquages are passed as GameObjects,
        // which is why .gameObject is used here.
        scriptAccueil.boutonValiderInfos = boutonValiderInfos.gameObject;
        scriptAccueil.boutonsHeader = boutonsHeader;
        scriptAccueil.infosHeader = infosHeader;
        scriptAccueil.toggleDimensions = toggleDimensions.gameObject;
        scriptAccueil.toggleMasquages = toggleMasquages.gameObject;
        scriptAccueil.deroulantsHeader = deroulantsHeader;
        scriptAccueil.scriptPiste = scriptPiste;
        scriptAccueil.palissadeHaut = palissadeHaut;
        scriptAccueil.palissadeBas = palissadeBas;
        scriptAccueil.frontonGauche = frontonGauche;
        scriptAccueil.frontonDroite = frontonDroite;
        scriptAccueil.scriptSave = scriptPHP;
        scriptAccueil.imputRappelTelInternational = imputRappelTelInternational;
        scriptAccueil.imputRappelTel = imputRappelTel;
        scriptAccueil.imputRappelCP = imputRappelCP;
        scriptAccueil.inputTelephoneInternational = inputTelephoneInternational;
        scriptAccueil.nomUtilisateur = nomUtilisateur;
        scriptAccueil.inputTelephone = inputTelephone;
        scriptAccueil.inputCP = inputCP;
        scriptAccueil.inputVille = inputVille;
        scriptAccueil.inputCodeSecret = inputCodeSecret;
        scriptAccueil.conteneurAlerte = panelAlertes;
        scriptAccueil.panneauWait = panneauWait;
        scriptAccueil.scrollWait = scrollWait;
        scriptAccueil.version = "1.0";

        // savePHP receives the server base URL as it stands when the scene is built.
        scriptPHP.url = adresseServeur;
        scriptPHP.piste = scriptPiste;
        scriptPHP.palissadeHaut = palissadeHaut;
        scriptPHP.palissadeBas = palissadeBas;
        scriptPHP.frontonGauche = frontonGauche;
        scriptPHP.frontonDroite = frontonDroite;
        scriptPHP.scriptAccueil = scriptAccueil;
        scriptPHP.scriptCouleurs = scriptCouleurs;
        scriptPHP.PanneauAlertes = panelAlertes;
        scriptPHP.AlerteSave = alerteSave;
        scriptPHP.AlerteSaveEtQuit = alerteSaveEtQuit;
        scriptPHP.toggleBNouveau = toggleBNouveau;
        scriptPHP.panelMailERROR = panelMailERROR;
        scriptPHP.panelMailOK = panelMailOK;
        scriptPHP.inputScreenEmail = inputEmail;
        scriptPHP.paneauMercidePatienter = paneauMercidePatienter;
        // accueil and savePHP share the same ScrollWait bar.
        scriptPHP.scrollWait = scrollWait;
        scriptPHP.btnRenvoiCode = btnRenvoiCode;
        scriptPHP.texteVersion = texteVersion;
        scriptPHP.scriptGlobal = scriptGlobal;
        scriptPHP.dropVariantes = dropVariantes;
        scriptPHP.btnSauvegarder = btnSauvegarder;

        scriptCouleurs.panneauToggleCouleurs = panneauToggleCouleurs;
        scriptCouleurs.matPoteaux = materiau("poteaux");
        scriptCouleurs.matEntretoises = materiau("entretoises");
        scriptCouleurs.matGrilles = materiau("grilles");
        scriptCouleurs.matGrillesHautBut = materiau("grillesHautBut");
        scriptCouleurs.materiauPiste = materiau("piste");
        scriptCouleurs.materiauTerrain = materiau("terrain");
        scriptCouleurs.materiauRaquette = materiau("raquette");
        scriptCouleurs.materiauPF = materiau("plateforme");
        scriptCouleurs.materiauBois = materiau("bois");
        scriptCouleurs.materiauPlastique = materiau("plastique");
        scriptCouleurs.imageRappelCouleur = imageRappelCouleur;
        scriptCouleurs.frontonGauche = frontonGauche;
        scriptCouleurs.UITextCouleurchoisie = texteCouleurChoisie;
        scriptCouleurs.objetSelec = 1;  // le terrain, comme ToggleCouleurTerrain allumé

        scriptScreenshot.canvaHeader = canvaHeader;
        // Footer and cartouche arrive in the shapes the fields take: the footer as its GameObject
        // and the cartouche as its CanvasGroup.
        scriptScreenshot.canvaFooter = canvaFooter.gameObject;
        scriptScreenshot.canvaPanneaux = panneaux;
        scriptScreenshot.canvaCartouche = canvaCartouche;
        scriptScreenshot.PanneauAlertes = panelAlertes;
        scriptScreenshot.AlerteScreen = alerteScreen;
        scriptScreenshot.AlerteScreenWebPlayer = alerteScreenWebPlayer;
        scriptScreenshot.inputEmail = inputEmail;

        scriptShot.scriptScreenshot = scriptScreenshot;
        scriptShot.conteneurAlerte = panelAlertes;
        scriptShot.panneauWait = panneauWait;

        // Both palissades get identical references, including palissadeBas itself and the shared
        // sensor containers. frontonRef is the right fronton and frontonRefGauche the left.
        foreach (var p in new[] { palissadeHaut, palissadeBas })
        {
            p.scriptPiste = scriptPiste;
            p.frontonRef = frontonDroite;
            p.frontonRefGauche = frontonGauche;
            p.palissadeBas = palissadeBas;
            p.matGrille = materiau("grilles");
            p.matGrilleHautBut = materiau("grillesHautBut");
            p.scriptCouleur = scriptCouleurs;
            p.ConteneurCapteurs1m = capteurs1m;
            p.ConteneurCapteurs2m = capteurs2m;
            p.ConteneurCapteurs3m = capteurs3m;
            p.ConteneurCapteursAssisDebout = capteursAssisDebout;
            p.ConteneurCapteursPoubelle = capteursPoubelle;
            p.toggleHauteurPanierBasketButBrGauche0 = toggleSansBasket0[0];
            p.toggleHauteurPanierBasketButBrDroite0 = toggleSansBasket0[1];
            p.toggleButBrGauche0 = toggleButBr0[0];
            p.toggleButBrDroite0 = toggleButBr0[1];
        }

        // chaque fronton a ses propres conteneurs de capteurs, nommés d'après son côté (capteurAccessoire)
        foreach (var f in new[] { frontonGauche, frontonDroite })
        {
            // The side is chosen by reference, so each fronton gets its own new root containers,
            // such as ConteneurCapteursPoubelleGauche. These are separate from the
            // ConteneurCapteursPoubelle shared by the palissades.
            string cote = f == frontonGauche ? "Gauche" : "Droite";
            f.palissadeRef = palissadeHaut.gameObject;
            f.palissadeRefBas = palissadeBas.gameObject;
            f.frontonGauche = frontonGauche.gameObject;
            // Each fronton also holds both fronton objects, itself included.
            f.frontonDroite = frontonDroite.gameObject;
            f.cercleCentreTerrain = cercleCentre;
            f.Terrain0 = terrain0;
            f.scriptCouleurs = scriptCouleurs;
            f.ConteneurCapteursPoubelle = creer("ConteneurCapteursPoubelle" + cote);
            f.ConteneurCapteursVelo = creer("ConteneurCapteursVelo" + cote);
            f.FiletVolley = filetVolley;
        }

        // la liste des variantes recharge la variante choisie (savePHP la détache quand il la change lui-même)
        dropVariantes.onValueChanged.AddListener(v => scriptGlobal.chargerVariante());
    }
}
