/*
 * Holds the editor's shared settings as static fields that other scripts read and write, and a
 * scene instance links Unity UI controls to methods that change those settings and then ask the
 * affected scene objects (palissades, frontons, buts, grilles, poteaux, platines) to rebuild or
 * redraw. Awake fills size and depth lookup tables and a master color and texture palette, then
 * attribCouleurs copies fixed indexes of that palette into per-category arrays, so the master
 * arrays must be filled first. Static fields outlive a scene reload, so restartGame and
 * chargerVariante set most of them back to defaults by hand. Showing or hiding palissades and
 * frontons works by editing the culling masks of the cameras returned by getCameras.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The non-static public fields are Unity-serialized scene references such as toggles, canvas
/// groups, palissades, frontons and materials. The methods below dereference them directly, so they
/// must be assigned before any UI event calls those methods.
/// </summary>
public class Global : MonoBehaviour
{

    public bool bNouveauPasEnregistre = true;
    /// <summary>
    /// chargerVariante uses the selected index both as a position in accueil.tabIdVariantes and to
    /// decide whether the last option is selected, so options and ids must stay in the same order.
    /// </summary>
    public Dropdown dropVariantes;

    public static containerProduitsDevis listeProduitsDevis;

    /// <summary>
    /// Awake, restartGame and chargerVariante all set this back to false.
    /// </summary>
    public static bool bNouveauProjet = false;

    public static bool bAdmin = false;

    /// <summary>
    /// Awake sets this to 0, so the count restarts whenever the scene is loaded again.
    /// </summary>
    public static int nbSave = 0;

    /// <summary>
    /// restartGame and chargerVariante set this to true before the scene or a variant is loaded.
    /// </summary>
    public static bool bRechargeUI = true;

    //terrain
    public static bool bVolley = true;

    //bresilien
    public static bool bButBresilienGauche = false; //GAUCHE ou SIMPLE
    public static bool bButBresilienDroite = false;

    public static bool bCombineBresilienGauche = false; //GAUCHE ou SIMPLE
    public static bool bCombineBresilienDroite = false;
    /// <summary>
    /// Default width is 100. changeCombineBresilienGauche and changeCombineBresilienDroite raise it
    /// to 102 when combining is switched on, and the two reset methods restore 100.
    /// </summary>
    public static int largeurButBresilienDroite = 100;
    public static int largeurButBresilienGauche = 100;

    //angle
    public static int angleType = 2;
    public Camera cameraMain;

    //Effacer
    public static bool etatEffacement = false;

    //Grille
    public static int typeGrille = 0;
    /// <summary>
    /// The grid currently selected for editing, or null. Entering post-edit mode or pare-ballon
    /// mode clears it through desactiverGrilleSelec, so its highlight is switched off before the
    /// reference is dropped.
    /// </summary>
    public static grille grilleSelec = null;
    /// <summary>
    /// The post currently selected for editing, or null. Entering grid-edit mode or pare-ballon
    /// mode clears it through desactiverPoteauSelec.
    /// </summary>
    public static poteau poteauSelec = null;

    //Pare-ballon
    public static bool bPareFilet = false;
    public static int hauteurPareBallonDefaut0 = 0; // pare-ballon grillage en hauteur 0:non grillage en hauteur, 1:haut, 2:bas (par d's grilles)
    /// <summary>
    /// Same value meaning as index 0, for zones 1 to 3. switchModePareBallon builds toggle names
    /// from the same zone index, 0 to 3.
    /// </summary>
    public static int hauteurPareBallonDefaut1 = 0;
    public static int hauteurPareBallonDefaut2 = 0;
    public static int hauteurPareBallonDefaut3 = 0;
    public static bool bModePareBallon = false;

    //platine
    public static bool bPlatine = true;

    //accessoires
    public static int accessoireDepassePisteHaut = 0;
    public static int accessoireDepassePisteBas = 0;

    //poteauxEditables
    public static bool bGrillesEditables = false;
    public static bool bPoteauxEditables = false;

    //grille angle droit
    public static bool bAnglesDansPalissade = true;

    //cadres
    public static int hauteurCadresDefaut0 = 1; //palissadeHaut
    public static int hauteurCadresDefaut1 = 1; //palissadeBas
    /// <summary>
    /// CheckGrille3m reads index 2 together with frontonGauche and index 3 together with
    /// frontonDroite. In every zone it treats a value of 3 as meaning that a 3 m grid is present.
    /// </summary>
    public static int hauteurCadresDefaut2 = 2;
    public static int hauteurCadresDefaut3 = 2;

    //basket
    public static bool bPanierBasketLateralGauche = false;
    public static bool bPanierBasketLateralDroite = false;
    public static int hauteurPanierBasketLateralGauche = 1; //0:panier haut, 1:grille haute
    public static int hauteurPanierBasketLateralDroite = 0;

    public static bool bButPanierBasketPrincipalDroite = true;
    public static bool bButPanierBasketPrincipalGauche = true;
    public static bool bGrilleHauteButDroite = true;
    public static bool bGrilleHauteButGauche = true;

    public static bool bPanierBasketGauche = false;
    public static bool bPanierBasketDroite = false;
    public static int hauteurPanierBasketGauche = 0;
    public static int hauteurPanierBasketDroite = 0;
    public static int espaceBasket = 600;

    //pour couleur
    public static Color[] tabCouleur = new Color[28];      ////// ATTENTION si on ajoute une couleur ne pas oublier de changer tabNomCouleur[] et toujours initialiser le nom à "Default" dans l'editeur Unity ensuite
    /// <summary>
    /// Awake fills the eight slots from map0 to map7, and attribCouleurs then gives one of them to
    /// each piste color.
    /// </summary>
    public static Texture[] tabTexture = new Texture[8];
    public static string[] tabNomCouleur = new string[28];
    /// <summary>
    /// Each couleursX array is paired with an sCouleursX array of the same length: entry i in one
    /// matches entry i in the other. attribCouleurs fills both from the same tabCouleur and
    /// tabNomCouleur index.
    /// </summary>
    public static Color[] couleursPiste = new Color[8];
    public static Texture[] texturePiste = new Texture[8];
    public static string[] sCouleursPiste = new string[8];
    public static Color[] couleursTerrain = new Color[10];
    public static string[] sCouleursTerrain = new string[10];
    public static Color[] couleursRaquette = new Color[8];
    public static string[] sCouleursRaquette = new string[8];
    public static Color[] couleursPF = new Color[5];
    public static string[] sCouleursPF = new string[5];
    public static Color[] couleursBois = new Color[2];
    public static string[] sCouleursBois = new string[2];
    /// <summary>
    /// Wood icon colors are literal values, not copies from tabCouleur, so an icon can differ from
    /// the color used on the model.
    /// </summary>
    public static Color[] couleursBoisIcones = new Color[2];
    public static Color[] couleursPlastique = new Color[3];
    public static string[] sCouleursPlastique = new string[3];
    public static Color[] couleursPlastiqueIcones = new Color[3];

    public Texture map0; //"Structure1";
    public Texture map1; //"Structure2";
    public Texture map2; //"Structure3";
    public Texture map3; //"Structure4";
    public Texture map4; //"Structure5";
    public Texture map5; //"Structure6";
    public Texture map6; //"Structure7";
    /// <summary>
    /// Goes into tabTexture[7], which attribCouleurs gives to piste color 7.
    /// </summary>
    public Texture map7;

    /// <summary>
    /// Copied from palette entry 27 by attribCouleurs.
    /// </summary>
    public static Color couleurInox;
    public static string sCouleurInox;

    //couleur poteau
    public static bool bPoteauxGalva = false;
    /// <summary>
    /// switchBPoteauxGalva uses both toggles: it turns the terrain one on and hides the post one
    /// when galvanized posts are chosen.
    /// </summary>
    public Toggle toggleCouleurTerrain;
    public Toggle toggleCouleurPoteaux;
    public majUIcouleurs scriptUICouleur;

    //alerte editable 
    public GameObject alerteGrilleEditable;
    public GameObject alertePoteauEditable;
    public GameObject alerteGrilleTropGrande;

    //accessoire palissade
    public static int tailleAccessoireInsert = 2; // 0:0.5m, 1: 1m ... 4: 5m
    /// <summary>
    /// The two drag flags and CapteurReceptionAccessoire are reset by restartGame and
    /// chargerVariante.
    /// </summary>
    public static bool bDragAccessoire = false;
    public static bool bDragAccessoireLache = false;
    public static int iAccessoirePalissade = 0; //'0:Portail, 1:Porte PMR, 2:PMR 3:Banc, 4:Poubelle 5:Velo 
    public static GameObject CapteurReceptionAccessoire = null;

    //palissade
    public palissade palissadeHaut;
    public palissade palissadeBas;

    //coté but
    public static int butGaucheRemplissageCoteGauche = 2;
    /// <summary>
    /// Values are written by setRemplissageCotesBut. restartGame restores these defaults;
    /// chargerVariante sets the first three to 0 and keeps 4 for the right goal's right side.
    /// </summary>
    public static int butGaucheRemplissageCoteDroite = 2;
    public static int butDroiteRemplissageCoteGauche = 2;
    public static int butDroiteRemplissageCoteDroite = 4;
    /// <summary>
    /// setRemplissageHautBut and setRemplissageBasBut write these; all four start at 0.
    /// </summary>
    public static int butGaucheRemplissageHaut = 0;
    public static int butGaucheRemplissageBas = 0;
    public static int butDroiteRemplissageHaut = 0;
    public static int butDroiteRemplissageBas = 0;
    public static bool bPanneauOuvert = false;
    /// <summary>
    /// setRemplissageCotesBut treats 2 as the goal's left side and any other value as its right
    /// side. This is a private instance field and no reset method touches it, but a scene reload
    /// creates a new instance, so it starts at 2 again.
    /// </summary>
    private int coteButChoisi = 2;

    //fronton
    public fronton frontonGauche;
    public fronton frontonDroite;


    //camera
    public GameObject cameraUI;
    public GameObject cameraOculus;
    /// <summary>
    /// The goal setters send 2 to frontonGauche and any other value to frontonDroite.
    /// switchPanierBasketPrincipal and switchGrillesHautesPrincipal instead send 3 to frontonDroite
    /// and any other value to frontonGauche.
    /// </summary>
    public static int coteTerrainChoisi = 2;

    
    //booleans de fonctionnement généraux
    public static bool bAccessoiresEffacables = false;
    public static bool bBloquerCamera = false;
    public static bool saveAndQuit = false;
    /// <summary>
    /// The two reset methods set this to false.
    /// </summary>
    public static bool bBloquerNouveau = false;

    //divers
    public Material matEntretoises;
    public Material matEntretoisesCacheVis;
    /// <summary>
    /// Sets the alpha of matEntretoises and matEntretoisesCacheVis through majEntretoises: 0 when
    /// false, 1 when true.
    /// </summary>
    public static bool bEntretoiseVisible = false;

    //calques
    public static bool bRemplirPiste = false;
    public CanvasGroup canvasGroupAfficherDim;
    public CanvasGroup canvasGroupAfficherMasquage;
    public Toggle ToggleAfficherPalissadesSeules;
    public Toggle ToggleAfficherFrontonsSeuls;
    /// <summary>
    /// These two flags track the culling-mask changes made by ShowPalissades and HidePalissades,
    /// and by ShowFrontons and HideFrontons. Awake sets both to false.
    /// </summary>
    public static bool bAfficheFrontonsSeuls = false;
    public static bool bAfficheButsSeuls = false;

    /// <summary>
    /// changeCombineBresilienGauche and changeCombineBresilienDroite use these toggles' parents to
    /// find every sibling toggle whose listeners must be muted.
    /// </summary>
    public Toggle ToggleButBrGauche0;
    public Toggle ToggleButBrDroite0;

    //variables element 3D
    public static Hashtable tailleObjets = new Hashtable();
    /// <summary>
    /// Only the ten keys set in Awake have a depth; reading any other key gives null.
    /// </summary>
    public static Hashtable profondeurObjets = new Hashtable();

    /// <summary>
    /// chargerVariante calls ouvertureProjet(true) on this as its final step.
    /// </summary>
    public savePHP scriptPHP;

    /// <summary>
    /// chargerVariante hides and disables these three controls when a variant other than the last
    /// is selected, and restores them when the last one is selected.
    /// </summary>
    public CanvasGroup canvaFooter;
    public CanvasGroup canvaPanneaux;
    public Button btnSauvegarder;


    void Update()
    {
    }

    /// <summary>
    /// Unity calls Awake once when the object loads, and again after each Application.LoadLevel(0),
    /// since the scene is rebuilt. It fills the size tables, the master textures and colors, resets
    /// a few flags, then calls attribCouleurs, which reads those arrays.
    /// </summary>
    void Awake() {
        bNouveauProjet = false;
        //Init Toutes les variables a plus de 2 valeurs

        nbSave = 0;

        //taille de la colonne
        tailleObjets["poteau1"] = 10;
        tailleObjets["poteauVolley"] = 10;
        tailleObjets["poteauBut"] = 10;
        //taille du bas de l'element
        tailleObjets["grille1m"] = 100;
        tailleObjets["grille1m55"] = 155;
        tailleObjets["grille2m"] = 200;
        tailleObjets["butBresilien1m"] = 100;
        tailleObjets["butBresilien1m1"] = 100;
        tailleObjets["butBresilien1m20"] = 100;
        tailleObjets["butBresilien1m21"] = 100;
        tailleObjets["butBresilien2m"] = 200;
        tailleObjets["grilleAngleDroit"] = 110;
        tailleObjets["grilleAngleRond"] = 100;
        tailleObjets["grilleAngleRondBas"] = 100;
        tailleObjets["but"] = 310;
        tailleObjets["accessoirePortail1m"] = 100;
        tailleObjets["accessoirePortail2m"] = 200;
        tailleObjets["accessoirePortail3m"] = 300;
        tailleObjets["accessoirePMR2m"] = 200;
        tailleObjets["accessoirePMR22m"] = 200;
        tailleObjets["poteauBasket"] = 10;
        tailleObjets["accessoireBanc"] = 200;
        tailleObjets["accessoireBanc2017"] = 200;
        tailleObjets["accessoireAppuiVelo"] = 100;
        tailleObjets["accessoirePoubelle"] = 50;
        tailleObjets["accessoireRackVelo"] = 100;
        // taille du cote opposé
        profondeurObjets["butBresilien1m"] = 60;
        profondeurObjets["butBresilien1m1"] = 30;
        profondeurObjets["butBresilien1m20"] = 30;
        profondeurObjets["butBresilien1m21"] = 30;
        profondeurObjets["butBresilien2m"] = 100;
        profondeurObjets["accessoirePMR"] = 163;
        profondeurObjets["accessoirePMR2"] = 163;
        profondeurObjets["accessoireBanc"] = 80;
        profondeurObjets["accessoireBanc2017"] = 80;
        profondeurObjets["accessoirePoubelle"] = 80;

        //texture
        tabTexture[0] = map0;
        tabTexture[1] = map1;
        tabTexture[2] = map2;
        tabTexture[3] = map3;
        tabTexture[4] = map4;
        tabTexture[5] = map5;
        tabTexture[6] = map6;
        tabTexture[7] = map7;

        //couleur
        tabCouleur[0] = new Color(0.976f, 0.659f, 0.000f, 1);
        tabNomCouleur[0] = "Jaune - RAL 1003";
        tabCouleur[1] = new Color(0.965f, 0.470f, 0.157f, 1);
        tabNomCouleur[1] = "Orange - RAL 2003";
        tabCouleur[2] = new Color(0.655f, 0.161f, 0.125f, 1);
        tabNomCouleur[2] = "Rouge - RAL 3000";
        tabCouleur[3] = new Color(0.420f, 0.110f, 0.137f, 1);
        tabNomCouleur[3] = "Bordeaux - RAL 3004";
        tabCouleur[4] = new Color(0.000f, 0.310f, 0.486f, 1);
        tabNomCouleur[4] = "Bleu - RAL 5010";
        tabCouleur[5] = new Color(0.000f, 0.490f, 0.690f, 1);
        tabNomCouleur[5] = "Bleu - RAL 5015";
        tabCouleur[6] = new Color(0.070f, 0.260f, 0.196f, 1);
        tabNomCouleur[6] = "Vert - RAL 6005";
        tabCouleur[7] = new Color(0.380f, 0.600f, 0.231f, 1);
        tabNomCouleur[7] = "Vert - RAL 6018";

        tabCouleur[8] = new Color(0.310f, 0.325f, 0.345f, 1);
        tabNomCouleur[8] = "Gris - RAL 7015";
        tabCouleur[9] = new Color(0.596f, 0.620f, 0.631f, 1);
        tabNomCouleur[9] = "Gris - RAL 7040";
        tabCouleur[10] = new Color(0.945f, 0.925f, 0.882f, 1);
        tabNomCouleur[10] = "Blanc - RAL 9010";
        tabCouleur[11] = new Color(0.153f, 0.161f, 0.169f, 1);
        tabNomCouleur[11] = "Noir - RAL 9011";

        //les nouvelles couleurs;
        tabCouleur[12] = new Color(0.553f, 0.235f, 0.294f, 1);
        tabNomCouleur[12] = "Red Indian - RAL 4002";
        tabCouleur[13] = new Color(0.196f, 0.220f, 0.243f, 1);
        tabNomCouleur[13] = "Enrobé gris";
        tabCouleur[14] = new Color(0.321f, 0.533f, 0.180f, 1);
        tabNomCouleur[14] = "Gazon synthétique";
        tabCouleur[15] = new Color(0.016f, 0.404f, 0.459f, 1);
        tabNomCouleur[15] = "Pacific Green";
        tabCouleur[16] = new Color(0.070f, 0.298f, 0.431f, 1);
        tabNomCouleur[16] = "Blue Night";
        tabCouleur[17] = new Color(0.106f, 0.416f, 0.659f, 1);
        tabNomCouleur[17] = "Ocean Blue";
        tabCouleur[18] = new Color(0.008f, 0.408f, 0.341f, 1);
        tabNomCouleur[18] = "Mint Green";
        tabCouleur[19] = new Color(0.086f, 0.192f, 0.192f, 1);
        tabNomCouleur[19] = "Green Stone";
        tabCouleur[20] = new Color(0.349f, 0.180f, 0.184f, 1);
        tabNomCouleur[20] = "Red Rubis";
        tabCouleur[21] = new Color(0.694f, 0.533f, 0.329f, 1);
        tabNomCouleur[21] = "Cream Toffee";

        //couleurs bois
        tabCouleur[22] = new Color(0.823f, 0.823f, 0.823f, 1);
        tabNomCouleur[22] = "Pin du nord";
        tabCouleur[23] = new Color(0.761f, 0.576f, 0.576f, 1);
        tabNomCouleur[23] = "Sapelli";

        //couleurs plastique
        tabCouleur[24] = new Color(0.000f, 0.000f, 0.000f, 1);
        tabNomCouleur[24] = "Noir";
        tabCouleur[25] = new Color(0.361f, 0.361f, 0.361f, 1);
        tabNomCouleur[25] = "Gris";
        tabCouleur[26] = new Color(0.223f, 0.118f, 0.118f, 1);
        tabNomCouleur[26] = "Marron";

        //inox
        tabCouleur[27] = new Color(0.776f, 0.808f, 0.823f, 1);
        tabNomCouleur[27] = "Inox";

        //booleans calques
        bAfficheFrontonsSeuls = false;
        bAfficheButsSeuls = false;

        //poteaux galva
        bPoteauxGalva = false;
        // This must come after tabCouleur, tabNomCouleur and tabTexture are filled, because
        // attribCouleurs copies from them by index.
        attribCouleurs();
    }

    /// <summary>
    /// Builds each category palette by copying master entries. Color is a struct, so later edits to
    /// tabCouleur do not reach these arrays. The ends with majEntretoises so the spacer materials
    /// match bEntretoiseVisible from the start.
    /// </summary>
    private void attribCouleurs()
    {
        //pistes
        couleursPiste[0] = tabCouleur[12];      //Red Indian
        texturePiste[0] = tabTexture[0];        //structure1
        sCouleursPiste[0] = tabNomCouleur[12];

        couleursPiste[1] = tabCouleur[15];      //pacific
        texturePiste[1] = tabTexture[1];        //structure2
        sCouleursPiste[1] = tabNomCouleur[15];

        couleursPiste[2] = tabCouleur[16];      //blue night
        texturePiste[2] = tabTexture[2];        //structure3
        sCouleursPiste[2] = tabNomCouleur[16];

        couleursPiste[3] = tabCouleur[17];      //ocean blue
        texturePiste[3] = tabTexture[3];        //structure4
        sCouleursPiste[3] = tabNomCouleur[17];

        couleursPiste[4] = tabCouleur[18];      //Mint green
        texturePiste[4] = tabTexture[4];        //structure5
        sCouleursPiste[4] = tabNomCouleur[18];

        couleursPiste[5] = tabCouleur[19];      //Green stone
        texturePiste[5] = tabTexture[5];        //structure6
        sCouleursPiste[5] = tabNomCouleur[19];

        couleursPiste[6] = tabCouleur[20];      //Red rubis
        texturePiste[6] = tabTexture[6];        //structure7
        sCouleursPiste[6] = tabNomCouleur[20];

        couleursPiste[7] = tabCouleur[21];      //Cream toffee
        texturePiste[7] = tabTexture[7];
        sCouleursPiste[7] = tabNomCouleur[21];

        //terrains
        couleursTerrain[0] = tabCouleur[13];    //Enrobé gris
        sCouleursTerrain[0] = tabNomCouleur[13];

        couleursTerrain[1] = tabCouleur[14];    //Gazon synthétique 
        sCouleursTerrain[1] = tabNomCouleur[14];

        couleursTerrain[2] = tabCouleur[15];    //Pacific Green
        sCouleursTerrain[2] = tabNomCouleur[15];

        couleursTerrain[3] = tabCouleur[16];    //Blue Night
        sCouleursTerrain[3] = tabNomCouleur[16];

        couleursTerrain[4] = tabCouleur[17];    //Ocean Blue
        sCouleursTerrain[4] = tabNomCouleur[17];

        couleursTerrain[5] = tabCouleur[12];    //Red Indian
        sCouleursTerrain[5] = tabNomCouleur[12];

        couleursTerrain[6] = tabCouleur[18];    //Mint Green
        sCouleursTerrain[6] = tabNomCouleur[18];

        couleursTerrain[7] = tabCouleur[19];    //Green stone
        sCouleursTerrain[7] = tabNomCouleur[19];

        couleursTerrain[8] = tabCouleur[20];    //Red Rubis
        sCouleursTerrain[8] = tabNomCouleur[20];

        couleursTerrain[9] = tabCouleur[21];    //Cream toffee
        sCouleursTerrain[9] = tabNomCouleur[21];

        //raquette
        couleursRaquette[0] = tabCouleur[15];   //Pacific Green
        sCouleursRaquette[0] = tabNomCouleur[15];

        couleursRaquette[1] = tabCouleur[16];    //Blue Night
        sCouleursRaquette[1] = tabNomCouleur[16];

        couleursRaquette[2] = tabCouleur[17];    //Ocean Blue
        sCouleursRaquette[2] = tabNomCouleur[17];

        couleursRaquette[3] = tabCouleur[12];    //Red Indian
        sCouleursRaquette[3] = tabNomCouleur[12];

        couleursRaquette[4] = tabCouleur[18];    //Mint Green
        sCouleursRaquette[4] = tabNomCouleur[18];

        couleursRaquette[5] = tabCouleur[19];    //Green stone
        sCouleursRaquette[5] = tabNomCouleur[19];

        couleursRaquette[6] = tabCouleur[20];    //Red Rubis
        sCouleursRaquette[6] = tabNomCouleur[20];

        couleursRaquette[7] = tabCouleur[21];    //Cream toffee
        sCouleursRaquette[7] = tabNomCouleur[21];


        //butVolley
        couleursPF[0] = tabCouleur[13]; //enrobé gris
        sCouleursPF[0] = tabNomCouleur[13];

        couleursPF[1] = tabCouleur[1]; //orange
        sCouleursPF[1] = tabNomCouleur[1];

        couleursPF[2] = tabCouleur[5]; //bleu azur
        sCouleursPF[2] = tabNomCouleur[5];

        couleursPF[3] = tabCouleur[4]; //Bleu royal
        sCouleursPF[3] = tabNomCouleur[4];

        couleursPF[4] = tabCouleur[3]; //bordeaux
        sCouleursPF[4] = tabNomCouleur[3];

        //couleur bois accessoires
        couleursBois[0] = tabCouleur[22];
        sCouleursBois[0] = tabNomCouleur[22];

        couleursBois[1] = tabCouleur[23];
        sCouleursBois[1] = tabNomCouleur[23];

        // Fixed icon colors for the two wood finishes, in the same order as couleursBois.
        couleursBoisIcones[0] = new Color(0.510f, 0.423f, 0.270f, 1);
        couleursBoisIcones[1] = new Color(0.404f, 0.247f, 0.157f, 1);

        //couleur plastique accessoires
        couleursPlastique[0] = tabCouleur[24];
        sCouleursPlastique[0] = tabNomCouleur[24];

        couleursPlastique[1] = tabCouleur[25];
        sCouleursPlastique[1] = tabNomCouleur[25];

        couleursPlastique[2] = tabCouleur[26];
        sCouleursPlastique[2] = tabNomCouleur[26];

        couleursPlastiqueIcones[0] = tabCouleur[24];
        couleursPlastiqueIcones[1] = tabCouleur[25];
        couleursPlastiqueIcones[2] = tabCouleur[26];

        //couleur inox
        couleurInox = tabCouleur[27];
        sCouleurInox = tabNomCouleur[27];

        // Applies the current visibility flag to the spacer materials at startup.
        majEntretoises();
    }

    /// <summary>
    /// Does nothing when no grid is selected.
    /// </summary>
    public void changeAffichageGrille(bool bEtat)
    {
        if (grilleSelec != null)
        {
            // The selection highlight is shown or hidden where activerGrille finds it: child 1 of
            // a base panel's parent, an overlay's own child 0, or the Brazilian goal's.
            grilleSelec.activerGrille(bEtat);
        }
    }

    //Pour le toggle d'effacement d'elements
    public void switchEffacerObjet()
    {
        // Inverts the flag rather than taking a value from the toggle, so the flag follows the
        // toggle only if this runs once for each change.
        etatEffacement = !etatEffacement;
    }

    //Pour le dropdown de changement des grilles
    public void changeTypeGrille(int typeGrille)
    {
        // The parameter hides the static typeGrille field, which this method leaves unchanged. The
        // value goes straight to the selected grid's changeMesh, so a grid must be selected.
        grilleSelec.changeMesh(typeGrille);
    }

    public void changeHauteurGrille(int hauteurGrille)
    {
        // Passes false as changeHauteur's second argument. Like the other selection setters here,
        // it needs grilleSelec to be set.
        grilleSelec.changeHauteur(hauteurGrille,false);
    }

    public void doublerPoteau(bool bDouble)
    {
        // Applies to the selected post only, so poteauSelec must be set.
        poteauSelec.changeDoublePoteau(bDouble);
    }

    //editables

    public void changeGrilleEditable(bool bEditable)
    {
        // Turning grid editing off closes panel E31. Turning it on first deselects any post, so
        // only one kind of element stays selected, then shows the alert overlay. GameObject.Find
        // only returns active objects, so PanelE31 and PanelAlertes must be active when this runs.
        bGrillesEditables = bEditable;
        if (!bEditable) {

            // Turning editing off only closes the panel; grilleSelec is not cleared here.
            GameObject.Find("PanelE31").GetComponent<notifierAnimPanneaux>().ouvrirPanneau31(false);
        }
        else
        {
            if (poteauSelec != null)
                desactiverPoteauSelec();
            //afficher l'alerte couleur
            CanvasGroup alertCanvasGroup = GameObject.Find("PanelAlertes").GetComponent<CanvasGroup>();
            // Alpha alone would only show the alert. blocksRaycasts and interactable make it take
            // clicks as well.
            alertCanvasGroup.alpha = 1;
            alertCanvasGroup.blocksRaycasts = true;
            alertCanvasGroup.interactable = true;
            alerteGrilleEditable.SetActive(true);
        }
    }

    public void changePoteauEditable(bool bEditable)
    {
        // Mirrors changeGrilleEditable for posts: turning off closes panel E41, turning on
        // deselects any grid and shows the post alert.
        bPoteauxEditables = bEditable;
        if (!bEditable) {
            GameObject.Find("PanelE41").GetComponent<notifierAnimPanneaux>().ouvrirPanneau41(false);
        }
        else
        {
            if (grilleSelec != null)
                desactiverGrilleSelec();
            //afficher l'alerte couleur
            CanvasGroup alertCanvasGroup = GameObject.Find("PanelAlertes").GetComponent<CanvasGroup>();
            alertCanvasGroup.alpha = 1;
            alertCanvasGroup.blocksRaycasts = true;
            alertCanvasGroup.interactable = true;
            alertePoteauEditable.SetActive(true);
        }
            
    }

    //palissade

    public void changeTailleAccessoireInter(int valeur)
    {
        // The two PMR drag handles are shown and resized only when the value is 2; any other value
        // hides them and makes them non-interactable, while blocksRaycasts is left as it was. For
        // example, a value of 3 hides both PMR handles and still passes 3 to the portail handle,
        // which is always updated.
        tailleAccessoireInsert = valeur;
        if (valeur != 2)
        {
            GameObject.Find("DragInsertAccessoirePMR").GetComponent<CanvasGroup>().alpha = 0;
            GameObject.Find("DragInsertAccessoirePMR").GetComponent<CanvasGroup>().interactable = false;
            GameObject.Find("DragInsertAccessoirePMR2").GetComponent<CanvasGroup>().alpha = 0;
            GameObject.Find("DragInsertAccessoirePMR2").GetComponent<CanvasGroup>().interactable = false;
        }
        else
        {
            GameObject.Find("DragInsertAccessoirePMR").GetComponent<CanvasGroup>().alpha = 1;
            GameObject.Find("DragInsertAccessoirePMR").GetComponent<CanvasGroup>().interactable = true;
            GameObject.Find("DragInsertAccessoirePMR").GetComponent<scriptDragAccessoire>().changeTailleAccessoire(valeur);
            GameObject.Find("DragInsertAccessoirePMR2").GetComponent<CanvasGroup>().alpha = 1;
            GameObject.Find("DragInsertAccessoirePMR2").GetComponent<CanvasGroup>().interactable = true;
            GameObject.Find("DragInsertAccessoirePMR2").GetComponent<scriptDragAccessoire>().changeTailleAccessoire(valeur);
        }
        
        GameObject.Find("DragInsertAccessoirePortail").GetComponent<scriptDragAccessoire>().changeTailleAccessoire(valeur);
    }

    //premier dropdown du panneau but : définit le coté du terrain
    public void setRemplissageCotesButCoteBut(int coteBut)
    {
        // Only records the side; setRemplissageCotesBut reads it when the next fill value arrives.
        coteButChoisi = coteBut;
    }


    //deuxieme dropdown du panneau but : règle le remplissage des cotés des buts
    //correspond au coteButChoisi (changé par le setRemplissageCotesButCoteBut)
    public void setRemplissageCotesBut(int valeur)
    {
        // Example: with coteTerrainChoisi 2, coteButChoisi 2 and valeur 1,
        // butGaucheRemplissageCoteGauche becomes 1 and the left fronton's first but component runs
        // majBut(2). coteButChoisi is passed on so majBut knows which side to rebuild.
        if (coteTerrainChoisi == 2)
        {
            if (coteButChoisi == 2)
            {
                butGaucheRemplissageCoteGauche = valeur;
            }
            else
            {
                butGaucheRemplissageCoteDroite = valeur;
            }
            frontonGauche.GetComponentInChildren<but>().majBut(coteButChoisi);
        }
        else
        {
            if (coteButChoisi == 2)
            {
                butDroiteRemplissageCoteGauche = valeur;
            }
            else
            {
                butDroiteRemplissageCoteDroite = valeur;
            }
            frontonDroite.GetComponentInChildren<but>().majBut(coteButChoisi);
        }
    }

    //troisieme dropdown du panneau but : règle le remplissage du haut des buts
    //agit sur le coté choisi au premier dropdown
    public void setRemplissageHautBut(int valeur)
    {
        // The top fill is stored and then rebuilt with majFondBut(1); setRemplissageBasBut uses 0
        // for the bottom.
        if (coteTerrainChoisi == 2)
        {
            butGaucheRemplissageHaut = valeur;
            frontonGauche.GetComponentInChildren<but>().majFondBut(1);
        }
        else
        {
            butDroiteRemplissageHaut = valeur;
            frontonDroite.GetComponentInChildren<but>().majFondBut(1);
        }
    }

    //quatrieme dropdown du panneau but : règle le remplissage du bas des buts
    //agit sur le coté choisi au premier dropdown
    public void setRemplissageBasBut(int valeur)
    {
        if (coteTerrainChoisi == 2)
        {
            butGaucheRemplissageBas = valeur;
            frontonGauche.GetComponentInChildren<but>().majFondBut(0);
        }
        else
        {
            butDroiteRemplissageBas = valeur;
            frontonDroite.GetComponentInChildren<but>().majFondBut(0);
        }
    }

    //cinquieme dropdown du panneau but : règle le remplissage du basket
    //agit sur le coté choisi au premier dropdown
    public void setBasketBut(int valeur)
    {
        // No static is stored here; the value goes straight to the but component of the selected
        // side.
        if (coteTerrainChoisi == 2)
        {
            frontonGauche.GetComponentInChildren<but>().majPanierBasketBut(valeur);
        }
        else
        {
            frontonDroite.GetComponentInChildren<but>().majPanierBasketBut(valeur);
        }
    }


    //ouvre, ferme le panneau de changement de but
    public void switchPanneauOuvert(bool bOuvert)
    {
        // Only stores the state; other scripts read bPanneauOuvert.
        bPanneauOuvert = bOuvert;    
    }

    /// <summary>
    /// The highlight is switched off before the reference is cleared, so the grid is not left
    /// looking selected.
    /// </summary>
    public void desactiverGrilleSelec()
    {
        if (grilleSelec != null)
        {
            grilleSelec.activerGrille(false);
            grilleSelec = null;
        }
    }

    /// <summary>
    /// Same order as desactiverGrilleSelec: first remove the highlight, then clear the selection.
    /// </summary>
    public void desactiverPoteauSelec()
    {
        if (poteauSelec != null)
        {
            poteauSelec.activerPoteau(false);
            poteauSelec = null;
        }
    }

    public void switchPlatinesVisibles(bool bAfficher)
    {
        // The flag is stored as well as applied, so code that reads bPlatine later sees the
        // current choice.
        bPlatine = bAfficher;

        // FindObjectsOfType returns only active objects, so inactive platines do not receive this
        // call.
        platine[] platines = FindObjectsOfType(typeof(platine)) as platine[];
        foreach (platine plat in platines)
        {
            plat.masquePlatine(bAfficher);
        }
    }

    /// <summary>
    /// Turning the mode on clears both selections, then greys out the "0" height toggle of every
    /// zone that already has a 3 m grid. Names are built as "ToggleHauteurPB" + zone + "0B", so
    /// zone 2 gives "ToggleHauteurPB20B". Turning it off only clears the flag.
    /// </summary>
    public void switchModePareBallon(bool bOn)
    {
        bModePareBallon = bOn;
        if (bOn) {
            if (grilleSelec != null)
                desactiverGrilleSelec();
            if (poteauSelec != null)
                desactiverPoteauSelec();

            for (int iPalifronton = 0; iPalifronton < 4; iPalifronton++)
            {
                Toggle toggle = GameObject.Find("ToggleHauteurPB" + iPalifronton + "0B").GetComponent<Toggle>();
                if (CheckGrille3m(iPalifronton))
                {
                    toggle.interactable = false;
                    // The grey label marks the option as disabled; the else branch below brings
                    // back a white label when the zone no longer qualifies.
                    toggle.GetComponentInChildren<Text>().color = new Color(0.706f, 0.706f, 0.706f);
                }
                else
                {
                    toggle.interactable = true;
                    toggle.GetComponentInChildren<Text>().color = new Color(1, 1, 1);
                }

            }
        }
    }

    /// <summary>
    /// Zone 0 is palissadeHaut, 1 is palissadeBas, 2 is frontonGauche and 3 is frontonDroite. A
    /// zone counts when its default cadre height is 3, or when any level-1 grid under it has taille
    /// 3. Any other zone index returns false.
    /// </summary>
    bool CheckGrille3m(int palifronton)
    {
        switch (palifronton)
        {
            case 0:
                if (hauteurCadresDefaut0 == 3)
                {
                    return true;
                }
                else
                {
                    // GetComponentsInChildren with no argument skips inactive children, so only
                    // grids that are currently active count.
                    grille[] grilles = palissadeHaut.GetComponentsInChildren<grille>();
                    foreach (grille c in grilles)
                    {
                        if (c.niveau == 1)
                        {
                            // Equivalent to !c.bAngle || bAnglesDansPalissade. Angle grids count
                            // for a palissade only when angles are treated as part of the
                            // palissade.
                            if ((c.bAngle == false) || (c.bAngle == true && bAnglesDansPalissade == true))
                            {
                                if (c.taille == 3)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    return false;
                }
                
            case 1:
                if(hauteurCadresDefaut1 == 3)
                {
                    return true;
                }
                else
                {
                    grille[] grilles = palissadeBas.GetComponentsInChildren<grille>();
                    foreach (grille c in grilles)
                    {
                        if (c.niveau == 1)
                        {
                            if ((c.bAngle == false) || (c.bAngle == true && bAnglesDansPalissade == true))
                            {
                                if (c.taille == 3)
                                {
                                    return true;
                                }
                            }
                        }
                    }
                    return false;
                }
            case 2:
                if(hauteurCadresDefaut2 == 3)
                {
                    return true;
                }
                else
                {
                    // Unlike the palissade cases, fronton grids are counted without checking
                    // whether they are angle grids.
                    grille[] grilles = frontonGauche.GetComponentsInChildren<grille>();
                    foreach (grille c in grilles)
                    {
                        if (c.niveau == 1)
                        {
                            if (c.taille == 3)
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                }
            case 3:
                if (hauteurCadresDefaut3 == 3)
                {
                    return true;
                }
                else
                {
                    grille[] grilles = frontonDroite.GetComponentsInChildren<grille>();
                    foreach (grille c in grilles)
                    {
                        if (c.niveau == 1)
                        {
                            if (c.taille == 3)
                            {
                                return true;
                            }
                        }
                    }
                    return false;
                }
        }
        return false;
    }

    /// <summary>
    /// Clears the variant lists, sets every static the method names back to its initializer value,
    /// clears the project fields in accueil, then reloads scene 0. The new instance's Awake runs
    /// after this. Statics not named here, such as bAdmin, bAccessoiresEffacables and
    /// bEntretoiseVisible, keep their values across the reload.
    /// </summary>
    public void restartGame()
    {
        accueil.tabIdVariantes.Clear();
        accueil.tabDatesVariantes.Clear();
        accueil.nb_variantes = 0;

        //terrain
        bNouveauProjet = false;
        bBloquerNouveau = false;
        bRechargeUI = true;
        bVolley = true;
        //bresilien
        bButBresilienGauche = bButBresilienDroite = false;
        bCombineBresilienGauche = bCombineBresilienDroite = false;
        largeurButBresilienDroite = largeurButBresilienGauche = 100;
        //angle
        angleType = 2;
        bAnglesDansPalissade = true;
        //Effacer
        etatEffacement = false;
        //Pare-ballon
        bPareFilet = false;
        hauteurPareBallonDefaut0 = 0;
        hauteurPareBallonDefaut1 = 0;
        hauteurPareBallonDefaut2 = 0;
        hauteurPareBallonDefaut3 = 0;

        //platine
        bPlatine = true;

        //accessoires
        accessoireDepassePisteHaut = 0;
        accessoireDepassePisteBas = 0;

        //cadres
        hauteurCadresDefaut0 = 1;
        hauteurCadresDefaut1 = 1;
        hauteurCadresDefaut2 = 2;
        hauteurCadresDefaut3 = 2;

        //basket
        bPanierBasketLateralGauche = false;
        bPanierBasketLateralDroite = false;
        hauteurPanierBasketLateralGauche = 1;
        hauteurPanierBasketLateralDroite = 0;

        bButPanierBasketPrincipalGauche = bButPanierBasketPrincipalDroite = true;
        bGrilleHauteButGauche = bGrilleHauteButDroite = true;
        bPanierBasketGauche = false;
        bPanierBasketDroite = false;
        hauteurPanierBasketGauche = 0;
        hauteurPanierBasketDroite = 0;
        espaceBasket = 600;

        //grille
        typeGrille = 0;
        grilleSelec = null;
        poteauSelec = null;

        //pare-ballon
        bModePareBallon = false;

        //editables
        bGrillesEditables = false;
        bPoteauxEditables = false;

        //accessoire palissade
        tailleAccessoireInsert = 2;
        bDragAccessoire = false;
        bDragAccessoireLache = false;
        iAccessoirePalissade = 0;
        CapteurReceptionAccessoire = null;

        //buts
        butGaucheRemplissageCoteGauche = 2;
        butGaucheRemplissageCoteDroite = 2;
        butDroiteRemplissageCoteGauche = 2;
        butDroiteRemplissageCoteDroite = 4;
        butGaucheRemplissageHaut = 0;
        butGaucheRemplissageBas = 0;
        butDroiteRemplissageHaut = 0;
        butDroiteRemplissageBas = 0;
        bPanneauOuvert = false;
        coteTerrainChoisi = 2;





        // Resets the project and contact fields held in accueil so the reloaded scene starts
        // without a project.
        accueil.international="33";
        accueil.telephone = 0;
        accueil.CodePostal="0";
        accueil.id_projet = 0;
        accueil.id_parent = 0;
        accueil.ville = "";

        // Reloads the scene at build index 0, which creates new scene objects and runs Awake
        // again.
        Application.LoadLevel(0);
    }

    /// <summary>
    /// Resets shared state for a variant without reloading the scene. Compared with restartGame,
    /// bVolley becomes false, three goal-side fills become 0, and the principal basket, high-grid
    /// and angle flags are left as they are. It then sets the project id from the dropdown, locks
    /// or unlocks the UI, and opens the project.
    /// </summary>
    public void chargerVariante()
    {
        //terrain
        bNouveauProjet = false;
        bBloquerNouveau = false;
        bRechargeUI = true;
        bVolley = false;
        //bresilien
        bButBresilienGauche = bButBresilienDroite = false;
        bCombineBresilienGauche = bCombineBresilienDroite = false;
        largeurButBresilienDroite = largeurButBresilienGauche = 100;
        //angle
        angleType = 2;
        //Effacer
        etatEffacement = false;
        //Pare-ballon
        bPareFilet = false;
        hauteurPareBallonDefaut0 = 0;
        hauteurPareBallonDefaut1 = 0;
        hauteurPareBallonDefaut2 = 0;
        hauteurPareBallonDefaut3 = 0;

        //platine
        bPlatine = true;

        //accessoires
        accessoireDepassePisteHaut = 0;
        accessoireDepassePisteBas = 0;

        //cadres
        hauteurCadresDefaut0 = 1;
        hauteurCadresDefaut1 = 1;
        hauteurCadresDefaut2 = 2;
        hauteurCadresDefaut3 = 2;

        //basket
        bPanierBasketLateralGauche = false;
        bPanierBasketLateralDroite = false;
        hauteurPanierBasketLateralGauche = 1;
        hauteurPanierBasketLateralDroite = 0;

        bPanierBasketGauche = false;
        bPanierBasketDroite = false;
        hauteurPanierBasketGauche = 0;
        hauteurPanierBasketDroite = 0;
        espaceBasket = 600;

        //grille
        typeGrille = 0;
        grilleSelec = null;
        poteauSelec = null;

        //pare-ballon
        bModePareBallon = false;

        //editables
        bGrillesEditables = false;
        bPoteauxEditables = false;

        //accessoire palissade
        tailleAccessoireInsert = 2;
        bDragAccessoire = false;
        bDragAccessoireLache = false;
        iAccessoirePalissade = 0;
        CapteurReceptionAccessoire = null;

        //buts
        butGaucheRemplissageCoteGauche = 0;
        butGaucheRemplissageCoteDroite = 0;
        butDroiteRemplissageCoteGauche = 0;
        butDroiteRemplissageCoteDroite = 4;
        butGaucheRemplissageHaut = 0;
        butGaucheRemplissageBas = 0;
        butDroiteRemplissageHaut = 0;
        butDroiteRemplissageBas = 0;
        bPanneauOuvert = false;
        coteTerrainChoisi = 2;

       //on met les variables à jour.
        accueil.id_projet = accueil.tabIdVariantes[dropVariantes.value];

          
        // With three options, choosing index 0 or 1 hides the footer and panels and disables
        // saving; choosing index 2, the last one, restores them.
        if (dropVariantes.value < dropVariantes.options.Count - 1) {
            //on interdit alors la sauvegarde sur une autre variante.
            //si la variante est une simple editable
            //autre magouille pour forcer la sauvegarde en mode "nouveau projet"
            canvaFooter.alpha = 0;
            canvaFooter.interactable = false;
            canvaFooter.blocksRaycasts = false;
            canvaPanneaux.alpha = 0;
            canvaPanneaux.interactable = false;
            canvaPanneaux.blocksRaycasts = false;
            btnSauvegarder.interactable = false;

        } else {
            //sinon on concerve le comportement standard
            canvaFooter.alpha = 1;
            canvaFooter.interactable = true;
            canvaFooter.blocksRaycasts = true;
            canvaPanneaux.alpha = 1;
            canvaPanneaux.interactable = true;
            canvaPanneaux.blocksRaycasts = true;
            btnSauvegarder.interactable = true;
        }
        // This comes after accueil.id_projet is set, so the opening step sees the selected
        // variant's id.
        scriptPHP.ouvertureProjet(true);
    }

    /// <summary>
    /// For each palissade, RazLigne(null) runs before majLigne, so the line is cleared and then
    /// rebuilt. Passing false does nothing.
    /// </summary>
    public void forcerMajLigne(bool bForcer)
    {
        if (bForcer)
        {
            palissadeHaut.RazLigne(null);
            palissadeHaut.majLigne();
            palissadeBas.RazLigne(null);
            palissadeBas.majLigne();
        }
    }

    public void switchGrilleAnglePalissade(bool bPalissade)
    {
        // The flag is set before the rebuild so the rebuilt lines use the new angle rule.
        bAnglesDansPalissade = bPalissade;
        forcerMajLigne(true);
    }

    public void switchBAccessoiresEffacables(bool bEffacable)
    {
        bAccessoiresEffacables = bEffacable;
    }

    /// <summary>
    /// From windowed mode it switches to full screen at the desktop resolution; from full screen it
    /// switches to a 960 by 600 window.
    /// </summary>
    public void swithGlobal()
    {
        if (!Screen.fullScreen)
        {
            Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, true);
        }
        else
        {
            Screen.SetResolution(960, 600, false);
        }
    }

    public void switchSaveAndQuit()
    {
        // Only sets the flag; nothing here clears it, and restartGame does not reset it.
        saveAndQuit = true;
    }

    //Si on confirme l'arret du projet
    public void QuitterAppli()
    {
        Application.Quit();
    }

    /// <summary>
    /// Sets all four zones back to 0, the value the field comment gives for no raised grid.
    /// </summary>
    public void razHauteurPB()
    {
        hauteurPareBallonDefaut0 = 0;
        hauteurPareBallonDefaut1 = 0;
        hauteurPareBallonDefaut2 = 0;
        hauteurPareBallonDefaut3 = 0;
    }

    /// <summary>
    /// Opens a fixed web address in the system browser.
    /// </summary>
    public void lancerAideVideo()
    {
        Application.OpenURL("https://www.youtube.com/watch?v=kCbqtW8AEi0");
    }
    
    /// <summary>
    /// LayerMask.NameToLayer returns -1 when the name is not a defined layer.
    /// </summary>
    public static void ChangeLayers(GameObject go, string name)
    {
        ChangeLayers2(go, LayerMask.NameToLayer(name));
    }

    /// <summary>
    /// Sets the object's own layer, then recurses into each child. A child that carries a pelouse
    /// component is skipped together with its whole subtree, so the lawn keeps its layer while its
    /// siblings are moved.
    /// </summary>
    public static void ChangeLayers2(GameObject go, int layer)
    {
        go.layer = layer;
        foreach (Transform child in go.transform)
        {
            if (child.GetComponent<pelouse>() == null) 
            {
                ChangeLayers2(child.gameObject, layer);
            }
        }
    }

    public void switchBPoteauxGalva(bool bGalva)
    {
        bPoteauxGalva = bGalva;
        // When galvanized posts are chosen while the post-color toggle is on, the terrain toggle
        // is turned on first, so the toggle about to be hidden is not left as the selected one.
        if (bGalva && toggleCouleurPoteaux.isOn) {
            toggleCouleurTerrain.isOn = true;
        }
        // The post-color toggle is shown only when posts are not galvanized.
        toggleCouleurPoteaux.gameObject.SetActive(!bGalva);
        Debug.Log("toggle GALVA");
        scriptUICouleur.changeCouleurAction(9, true); //oblige en cas de simulation cliente de la couleur des poteaux
    }
    
    /// <summary>
    /// Stores the flag and sets the alpha of both spacer materials to 0 or 1. Both fields reference
    /// Material assets, so every renderer sharing them changes too.
    /// </summary>
    public void switchEntretoises(bool bAfficher)
    {
        bEntretoiseVisible = bAfficher;

        majEntretoises();
        
        // Material.color returns a Color struct, so the alpha is changed on a local copy and then
        // written back.
        Color couleur = matEntretoises.color;
        Color couleur2 = matEntretoisesCacheVis.color;
        if (!bEntretoiseVisible)
        {
            couleur.a = 0;
            couleur2.a = 0;
        }
        else
        {
            couleur.a = 1;
            couleur2.a = 1;
        }
        matEntretoises.color = couleur;
        matEntretoisesCacheVis.color = couleur2;
    }

    /// <summary>
    /// Applies bEntretoiseVisible to the two spacer materials: alpha 0 when hidden, 1 when shown.
    /// Awake reaches it through attribCouleurs.
    /// </summary>
    private void majEntretoises()
    {
        Color couleur = matEntretoises.color;
        Color couleur2 = matEntretoisesCacheVis.color;
        if (!bEntretoiseVisible)
        {
            couleur.a = 0;
            couleur2.a = 0;
        }
        else
        {
            couleur.a = 1;
            couleur2.a = 1;
        }
        matEntretoises.color = couleur;
        matEntretoisesCacheVis.color = couleur2;
    }

    public void afficheDimensionsInfo(bool bAffiche)
    {
        // The two groups swap visibility. Only the masking group's interactable state is changed;
        // the dimensions group keeps its own.
        canvasGroupAfficherDim.alpha = bAffiche ? 1 : 0;
        canvasGroupAfficherMasquage.alpha = bAffiche ? 0 : 1;
        canvasGroupAfficherMasquage.interactable = !bAffiche;
    }

    /// <summary>
    /// True removes the palissade layer from the cameras. False sets its toggle off in code and
    /// adds the layer back. Setting Toggle.isOn fires onValueChanged when the value changes.
    /// </summary>
    public void afficherFrontonsSeuls(bool bAfficher)
    {
        if (!bAfficher)
        {
            ToggleAfficherFrontonsSeuls.isOn = false;
            ShowPalissades();
        }
        else
        {
            HidePalissades();
        }
    }

    public void afficherButsSeuls(bool bAfficher)
    {
        if (!bAfficher)
        {
            ShowFrontons();
        }
        else
        {
            // Showing only the goals also switches ToggleAfficherPalissadesSeules on, which fires
            // that toggle's listeners if it was off.
            ToggleAfficherPalissadesSeules.isOn = true;
            HideFrontons();
        }
    }

    /// <summary>
    /// Returns the UI camera and the first camera found under each fronton's butFronton, inactive
    /// cameras included, plus two null slots that the show and hide loops skip. Each butFronton
    /// must contain at least one Camera for the [0] index to work.
    /// </summary>
    private Camera[] getCameras() {
        return new Camera[] {
            cameraUI.GetComponent<Camera>(),
            frontonGauche.butFronton.GetComponentsInChildren<Camera>(true)[0],
            frontonDroite.butFronton.GetComponentsInChildren<Camera>(true)[0],
            null,
            null,
        };
    }

    /// <summary>
    /// Shift binds tighter than OR, so the bit for the layer is set in the mask. For example, layer
    /// 9 adds 1 &lt;&lt; 9 = 512, and a mask that already has it stays the same.
    /// </summary>
    private void ShowPalissades()
    {
        bAfficheFrontonsSeuls = false;
        foreach (Camera cam in getCameras())
        {
            if(cam!= null)
                cam.cullingMask = cam.cullingMask | 1 << LayerMask.NameToLayer("Palissades");
        }
    }

    private void ShowFrontons()
    {
        bAfficheButsSeuls = false;
        foreach (Camera cam in getCameras())
        {
            if(cam != null)
                cam.cullingMask = cam.cullingMask | 1 << LayerMask.NameToLayer("Frontons");
        }
    }

    /// <summary>
    /// ANDing with the complement clears only the layer's bit. For example, mask 0b1111 with layer
    /// 2 becomes 0b1011.
    /// </summary>
    private void HidePalissades()
    {
        bAfficheFrontonsSeuls = true;
        foreach (Camera cam in getCameras())
        {
            if(cam != null)
                cam.cullingMask = cam.cullingMask & ~(1 << LayerMask.NameToLayer("Palissades"));
        }
    }

    private void HideFrontons()
    {
        bAfficheButsSeuls = true;
        foreach (Camera cam in getCameras())
        {
            if (cam != null)
                cam.cullingMask = cam.cullingMask & ~(1 << LayerMask.NameToLayer("Frontons"));
        }
    }

    /// <summary>
    /// Turning combining on sets the left width to 102 and selects ToggleButBrGauche0 while all
    /// sibling toggles are muted. Each onValueChanged event is saved, replaced with an empty one,
    /// and restored afterwards, so listeners on the toggles under that parent do not fire. Turning
    /// it off only clears the flag and leaves the width as it is.
    /// </summary>
    public void changeCombineBresilienGauche(bool bAffiche)
    {
        bCombineBresilienGauche = bAffiche;
        if (bAffiche)
        {
            largeurButBresilienGauche = 102;

            //CALL BACKS désactivés
            Toggle[] arrayToggleButBr = ToggleButBrGauche0.transform.parent.GetComponentsInChildren<Toggle>();

            Toggle.ToggleEvent[] arrayCallbacksButBr = new Toggle.ToggleEvent[arrayToggleButBr.Length];

            for (int iToggle = 0; iToggle < arrayToggleButBr.Length; iToggle++)
            {
                // Saved by position, so restoring in the same order puts each event back on its
                // own toggle.
                arrayCallbacksButBr.SetValue(arrayToggleButBr[iToggle].onValueChanged, iToggle);
                arrayToggleButBr[iToggle].onValueChanged = new Toggle.ToggleEvent();
            }
            // Setting isOn here runs no listeners because the events were swapped out just above;
            // they are put back in the loop below.
            ToggleButBrGauche0.isOn = true;
            //CALL BACKS réactivés

            for (int iToggle = 0; iToggle < arrayToggleButBr.Length; iToggle++)
            {
                arrayToggleButBr[iToggle].onValueChanged = arrayCallbacksButBr[iToggle];
            }
        }
    }

    /// <summary>
    /// Same as changeCombineBresilienGauche for the right goal, using ToggleButBrDroite0's
    /// siblings.
    /// </summary>
    public void changeCombineBresilienDroite(bool bAffiche)
    {
        bCombineBresilienDroite = bAffiche;
        if (bAffiche)
        {
            largeurButBresilienDroite = 102;

            //CALL BACKS désactivés
            Toggle[] arrayToggleButBr = ToggleButBrDroite0.transform.parent.GetComponentsInChildren<Toggle>();

            Toggle.ToggleEvent[] arrayCallbacksButBr = new Toggle.ToggleEvent[arrayToggleButBr.Length];

            for (int iToggle = 0; iToggle < arrayToggleButBr.Length; iToggle++)
            {
                arrayCallbacksButBr.SetValue(arrayToggleButBr[iToggle].onValueChanged, iToggle);
                arrayToggleButBr[iToggle].onValueChanged = new Toggle.ToggleEvent();
            }
            ToggleButBrDroite0.isOn = true;
            //CALL BACKS réactivés

            for (int iToggle = 0; iToggle < arrayToggleButBr.Length; iToggle++)
            {
                arrayToggleButBr[iToggle].onValueChanged = arrayCallbacksButBr[iToggle];
            }
        }
    }

    public void switchPanierBasketPrincipal(bool bAfficher)
    {
        // Here 3 means the right fronton and any other value the left, so a value of 2 updates
        // frontonGauche.
        if (coteTerrainChoisi == 3)
        {
            bButPanierBasketPrincipalDroite = bAfficher;
            frontonDroite.majGrillesPanneauBut();
        }else{
            bButPanierBasketPrincipalGauche = bAfficher;
            frontonGauche.majGrillesPanneauBut();
        }
    }

    public void switchGrillesHautesPrincipal(bool bAfficher)
    {
        // Uses the same side rule as switchPanierBasketPrincipal, then rebuilds the chosen
        // fronton's goal grids.
        if (coteTerrainChoisi == 3)
        {
            bGrilleHauteButDroite = bAfficher;
            frontonDroite.majGrillesPanneauBut();
        }else{
            bGrilleHauteButGauche = bAfficher;
            frontonGauche.majGrillesPanneauBut();
        }
    }

    public void majPersos3D() {
        // Only the right fronton is updated. The Unity null test is also true for a destroyed
        // butFronton, and in either case nothing happens.
        if (frontonDroite.butFronton != null) {
            frontonDroite.butFronton.GetComponent<but>().affichePersosSeconds();
        }
    }

}
