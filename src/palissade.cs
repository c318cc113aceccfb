/*
 * Turns the field length into a row of 25 cm cells, fills that row with object names and
 * instantiates them along x under this GameObject, then keeps the row in step with UI changes.
 * majLigne computes nbCases and the key cells, RazLigne clears the children and arrays,
 * creerTableaux writes poteau, goal, hoop and corner entries, and setCasesAngles hands over to
 * calculeAccessoires, which fills gaps with grille panels, marks accessory slots and calls
 * construireLigne. Wall accessories go through ajoutAccessoire, then RazLigne with a filled array,
 * then creerTableaux and setAccessoire, which swap panels in place. Settings live in Global
 * statics, and cell loops start at index 1.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using SimpleFileBrowser;


/// <summary>
/// Start must run before any rebuild, because creerBlocsCapteurs and deplaceBlocsCapteurs use the
/// sensor containers that Start picks for this line.
/// </summary>
public class palissade : MonoBehaviour
{

    /// <summary>
    /// Piste component that ajoutAccessoire rebuilds with construirePiste and that changeTypeAngle
    /// asks for the minimum length; majInfos finds its own piste instance with FindObjectOfType
    /// instead.
    /// </summary>
    public piste scriptPiste;
    /// <summary>
    /// The field initialisers copy the static piste values when the component is created; majLigne
    /// reads both again before using them.
    /// </summary>
    int longueurTerrain = piste.longueurTerrain;
    int largeurTerrain = piste.largeurTerrain;

    /// <summary>
    /// Layout values set by majLigne: longueur and longueurArrondie in centimetres, nbCases as the
    /// count of 25 cm cells, and case25, case50 and case75 as the cells of the Gauche goal or hoop
    /// post, the middle post and the Droite goal or hoop post.
    /// </summary>
    int longueur;
    int longueurArrondie;
    int nbCases;
    int case50;
    int case25;
    int case75;

    /// <summary>
    /// Cell arrays that creerTableaux resizes to nbCases + 1, so cells 1 to nbCases can be
    /// addressed. tabBase holds the poteau1/intervalle template plus special posts, tabConstruction
    /// the names that construireLigne instantiates, and tabObjetsBase the occupied cells that
    /// setTabObjetsBase tests. tabAccessoiresConstruction carries wall accessories between
    /// rebuilds, the 1m/2m/3m arrays receive "OK" slot marks, and tabAccessoiresAssisDebout records
    /// free-standing accessories by position.
    /// </summary>
    public string[] tabBase = new string[10];
    public string[] tabObjetsBase = new string[10];
    public string[] tabConstruction = new string[10];
    public string[] tabAccessoiresConstruction = new string[10];
    public string[] tabAccessoires1m = new string[10];
    public string[] tabAccessoires2m = new string[10];
    public string[] tabAccessoires3m = new string[10];
    public string[] tabAccessoiresPoubelle = new string[10];
    public string[] tabAccessoiresAssisDebout = new string[10];
    /// <summary>
    /// Name of the pending wall accessory. It is held, together with positionInterAccessoire, from
    /// ajoutAccessoire until insererAccessoire. While it is not empty, creerTableaux goes through
    /// setAccessoire instead of majLigne, and insererAccessoire sets it back to empty.
    /// </summary>
    string nomInterAccessoire = "";
    /// <summary>
    /// Only the upper line sets this, in ajoutAccessoire and suppressionAccessoire. construireLigne
    /// clears it and calls majLigne on both fronton references, which the lower line does after
    /// every build anyway.
    /// </summary>
    bool bInsertAccessoire;

    /// <summary>
    /// Counts of PMR objects and of Poubelle, Velo or Banc objects on this line. When the last
    /// object of one kind is removed, the line's Global.accessoireDepassePiste value falls back to
    /// the depth of the other kind, or to 0.
    /// </summary>
    public int countNbPMR;
    public int countNbPoubelles;

    /// <summary>
    /// deplacePalissade reads posObjets and the position of frontonRef. Both fronton references get
    /// majLigne after lower-line builds, after accessory insertion and after some removals.
    /// </summary>
    public fronton frontonRef;
    public fronton frontonRefGauche;
    /// <summary>
    /// Second line that the switch and change methods rebuild with majLigne right after this one.
    /// </summary>
    public palissade palissadeBas;
    public Material matGrille;
    public Material matGrilleHautBut;
    public majUIcouleurs scriptCouleur;

    bool bDeplacee = false;
    /// <summary>
    /// Start sets this to 1, and only for objects whose name contains "Bas". It selects rotations,
    /// z offsets, the per-line Global heights and which Global.accessoireDepassePiste value is
    /// reset.
    /// </summary>
    int ligneActu = 0; // 0 : haut; 1 : bas

    /// <summary>
    /// Running x position in metres while construireLigne instantiates. Each non-poteau object
    /// advances it by its tailleObjets value divided by 100. After the pass it holds the built
    /// length, which deplacePalissade halves to centre the line and majInfos displays.
    /// </summary>
    public float posObjets;

    bool test;

    //objets
    public GameObject conteneurCapteurs;
    /// <summary>
    /// Each of these containers has two children, one per line. Start picks child 0 or child 1 so
    /// the two lines never share a sensor child, and creerBlocsCapteurs empties and refills the
    /// picked children.
    /// </summary>
    public GameObject ConteneurCapteurs1m;
    public GameObject ConteneurCapteurs2m;
    public GameObject ConteneurCapteurs3m;
    public GameObject ConteneurCapteursAssisDebout;
    public GameObject ConteneurCapteursPoubelle;


    /// <summary>
    /// Sensor parents picked in Start for this line; creerBlocsCapteurs fills them and
    /// deplaceBlocsCapteurs moves them.
    /// </summary>
    GameObject ConteneurCapteursAssisDeboutPalissade;
    GameObject ConteneurCapteursPoubellePalissade;
    GameObject conteneurCapteurs1mPalissade;
    GameObject conteneurCapteurs2mPalissade;
    GameObject conteneurCapteurs3mPalissade;
    /// <summary>
    /// Centre cell of the pending accessory, as passed to ajoutAccessoire. setAccessoire uses it to
    /// find the panels to remove, and insererAccessoire resets it to 0.
    /// </summary>
    int positionInterAccessoire;



    /// <summary>
    /// premiereGrille is the first grille object built in a pass. derniereGrille is either the
    /// trailing corner grille or, with square ends, the last plain grille before the final post.
    /// Only construireLigne sets them.
    /// </summary>
    public grille premiereGrille;
    public grille derniereGrille;

    public Material matInox;

    /// <summary>
    /// Toggles used by the goal and hoop switch methods. The *0 goal toggles are read through
    /// isButBrAffiche, and the hoop height toggles are switched on when a goal is enabled.
    /// </summary>
    public Toggle toggleHauteurPanierBasketButBrGauche0;
    public Toggle toggleHauteurPanierBasketButBrDroite0;
    public Toggle toggleButBrGauche0;
    public Toggle toggleButBrDroite0;

    // Use this for initialization
    void Start()
    {

        // This name test is the only place where ligneActu becomes 1. The lower line takes child 0
        // of the 1m/2m/3m containers and child 1 of the AssisDebout and Poubelle containers; the
        // upper line takes the opposite children. Every container therefore needs both children.
        if (gameObject.name.Contains("Bas"))  // éléments de la palissade du bas
        {
            ligneActu = 1;
            conteneurCapteurs1mPalissade = ConteneurCapteurs1m.transform.GetChild(0).gameObject;
            conteneurCapteurs2mPalissade = ConteneurCapteurs2m.transform.GetChild(0).gameObject;
            conteneurCapteurs3mPalissade = ConteneurCapteurs3m.transform.GetChild(0).gameObject;
            ConteneurCapteursAssisDeboutPalissade = ConteneurCapteursAssisDebout.transform.GetChild(1).gameObject;
            ConteneurCapteursPoubellePalissade = ConteneurCapteursPoubelle.transform.GetChild(1).gameObject;
        }
        else   // éléments de la palissade du haut
        {
            conteneurCapteurs1mPalissade = ConteneurCapteurs1m.transform.GetChild(1).gameObject;
            conteneurCapteurs2mPalissade = ConteneurCapteurs2m.transform.GetChild(1).gameObject;
            conteneurCapteurs3mPalissade = ConteneurCapteurs3m.transform.GetChild(1).gameObject;
            ConteneurCapteursAssisDeboutPalissade = ConteneurCapteursAssisDebout.transform.GetChild(0).gameObject;
            ConteneurCapteursPoubellePalissade = ConteneurCapteursPoubelle.transform.GetChild(0).gameObject;
        }
    }



    /// <summary>
    /// Full rebuild. It clears the line, recomputes the cell layout from piste.longueurTerrain and
    /// the corner type, then creerTableaux(null) refills every array; through setCasesAngles and
    /// calculeAccessoires that also instantiates the objects.
    /// </summary>
    public void majLigne()  // mise à jour des valeurs de la ligne en fonction de la longueur du terrain
    {


        RazLigne(null);

        longueurTerrain = piste.longueurTerrain;
        largeurTerrain = piste.largeurTerrain;

        // Corner grilles longer than 100 cm shorten the straight part at both ends. With a corner
        // size of 150, the correction is 2 × (150 − 100) = 100 cm. uint.Parse requires the size to
        // be a non-negative integer string.
        int correctifAngle = 0;
        if (Global.angleType == 1)
        {
            correctifAngle = 2 * (Mathf.FloorToInt(uint.Parse(Global.tailleObjets["grilleAngleRond"].ToString()))-100);
        }
        else if (Global.angleType == 2)
        {
            correctifAngle = 2 * (Mathf.FloorToInt(uint.Parse(Global.tailleObjets["grilleAngleDroit"].ToString())) - 100);
        }

        // Example with longueurTerrain 2800 and square ends: 2800 − 200 − 0 = 2600 cm.
        longueur = longueurTerrain - 200 - correctifAngle;


        // Rounds down to a whole metre when the remainder is under half a metre or volleyball is
        // on, otherwise to the half metre. 2649 gives 2600, while 2650 and 2699 give 2650; with
        // bVolley set, 2699 gives 2600.
        if (((longueur / 100f) - Mathf.Floor(longueur / 100f)) < 0.5f || Global.bVolley)
            longueurArrondie = Mathf.FloorToInt(Mathf.Floor(longueur / 100f) * 100f);
        else
            longueurArrondie = Mathf.FloorToInt(((Mathf.Floor(longueur / 100f) + 0.5f) * 100f));

        
        // Four 25 cm cells per metre plus one closing cell: 2600 cm gives 105 cells and case50 =
        // 53. With whole metres, nbCases − 1 is a multiple of 4, so case50 is odd and falls on a
        // poteau cell. 2650 cm gives 107 cells and case50 = 54.
        nbCases = longueurArrondie * 4 / 100 + 1;
        case50 = (nbCases + 1) / 2;
        // Because longueurArrondie is a multiple of 50, case25test is a multiple of 0.5, and each
        // branch below turns it into an odd cell: 26 → 27, 23 → 23, 23.5 → 25, 26.5 → 27. For 105
        // cells, (105 − 1) / 4 = 26 gives case25 = 27.
        float case25test = (nbCases - 1) / 4f;



        if (case25test % 2 == 0)
        {
            case25 = (int)case25test + 1;
        }
        else
        {

            if (case25test - Mathf.Floor(case25test) != 0)
            {
                if (Mathf.FloorToInt(case25test) % 2 == 0)
                {
                    case25 = (int)case25test + 1;
                }
                else if (Mathf.FloorToInt(case25test) % 2 != 0)
                {
                    case25 = (int)case25test + 2;
                }
            }
            else
            {
                case25 = (int)case25test;
            }
        }



        // Mirror of case25 counted from the far end, raised to the next odd cell when even: 105 −
        // 27 = 78 gives case75 = 79, and 107 − 27 = 80 gives 81. Odd cells hold poteau1 in
        // tabBase, so goals and hoop posts replace posts, never intervalle cells.
        case25test = nbCases - case25;
        if (case25test % 2 == 0)
        {
            case75 = (int)case25test + 1;
        }
        else
        {
            case75 = (int)case25test;
        }

        // Must follow the layout fields above, since every array is sized from nbCases.
        creerTableaux(null);
    }

    /// <summary>
    /// Called with null, it wipes this line: children, cell arrays, position, accessory counts and
    /// this line's Global.accessoireDepassePiste value. Called with an array, it clears nothing and
    /// passes the array to creerTableaux as an accessory overlay.
    /// </summary>
    public void RazLigne(string[] tabAccessoireInter)
    {

        if (tabAccessoireInter == null)
        {
            // Unity's Destroy takes effect at the end of the frame, not immediately.
            foreach (Transform child in gameObject.transform)
            {
                Destroy(child.gameObject);
            }

            foreach (Transform child in gameObject.transform)
                Destroy(child.gameObject);

            System.Array.Clear(tabObjetsBase, 0, tabBase.Length);
            System.Array.Clear(tabConstruction, 0, tabConstruction.Length);
            System.Array.Clear(tabAccessoires1m, 0, tabAccessoires1m.Length);
            System.Array.Clear(tabAccessoires2m, 0, tabAccessoires2m.Length);
            System.Array.Clear(tabAccessoires3m, 0, tabAccessoires3m.Length);
            System.Array.Clear(tabAccessoiresPoubelle, 0, tabAccessoiresPoubelle.Length);
            System.Array.Clear(tabAccessoiresAssisDebout, 0, tabAccessoiresAssisDebout.Length);

            // The line goes back to the world origin until deplacePalissade places it again.
            gameObject.transform.position = new Vector3(0, 0, 0);
            gameObject.transform.Rotate(new Vector3(0, 0, 0));

            // The counts restart at zero because every accessory object was just destroyed along
            // with the other children.
            countNbPMR = 0;
            countNbPoubelles = 0;
            if (ligneActu == 0)
            {
                Global.accessoireDepassePisteHaut = 0;
            }
            else
            {
                Global.accessoireDepassePisteBas = 0;
            }

            System.Array.Clear(tabBase, 0, tabBase.Length);
            System.Array.Clear(tabAccessoiresConstruction, 0, tabAccessoiresConstruction.Length);
        }
        else
        {
            creerTableaux(tabAccessoireInter);
            return;
        }


    }

    /// <summary>
    /// Two modes. With null it lays out a fresh line. With an overlay array it merges the overlay's
    /// non-null cells into tabAccessoiresConstruction, then either rebuilds through majLigne or,
    /// when an accessory is pending, swaps panels through setAccessoire. It ends with
    /// calculeAccessoires(false).
    /// </summary>
    void creerTableaux(string[] tabAccessoireInter) // création de la ligne
    {


        if (tabAccessoireInter == null)
        {
            // Array.Resize keeps the entries that still fit. Every array gets nbCases + 1 slots so
            // that cell nbCases is a valid index.
            System.Array.Resize(ref tabBase, nbCases + 1);
            System.Array.Resize(ref tabObjetsBase, nbCases + 1);
            System.Array.Resize(ref tabConstruction, nbCases + 1);
            System.Array.Resize(ref tabAccessoires1m, nbCases + 1);
            System.Array.Resize(ref tabAccessoires2m, nbCases + 1);
            System.Array.Resize(ref tabAccessoires3m, nbCases + 1);
            System.Array.Resize(ref tabAccessoiresPoubelle, nbCases + 1);
            System.Array.Resize(ref tabAccessoiresAssisDebout, nbCases + 1);



            // alternance intervalle - poteau
            for (int i = 1; i < tabBase.Length; i++)
            {

                // Odd cells become poteau1 and even cells intervalle; with 105 cells the poteaux
                // sit at 1, 3, …, 105. Only tabBase receives this template. tabConstruction gets
                // only the posts that the goal and corner code write, and remplirIntervalles fills
                // the rest.
                if (i % 2 == 0)
                {
                    tabBase[i] = "intervalle";
                }
                else
                {
                    tabBase[i] = "poteau1";
                }

            }

            // The order matters. The hoop posts are set before setButsBresiliens, which has the
            // last word at case25 and case75 and then marks the goal spans. setCasesAngles runs
            // last and triggers the build. Each call re-applies the current Global setting.
            setPoteauVolley(Global.bVolley);
            setPoteauBasket(0, Global.bPanierBasketLateralGauche);
            setPoteauBasket(1, Global.bPanierBasketLateralDroite);
            setButsBresiliens(Global.bButBresilienGauche, Global.bButBresilienDroite);


            // Resized only on this path, and majLigne's RazLigne call has already cleared it, so a
            // fresh line starts without wall accessories.
            System.Array.Resize(ref tabAccessoiresConstruction, nbCases + 1);
            setCasesAngles();
        }
        else
        {
            // Index 0 and the last slot of the overlay are not copied. Null cells leave existing
            // entries alone, so the overlay can only add; removal works by nulling cells of
            // tabAccessoiresConstruction itself before the call.
            for (int i = 1; i < (tabAccessoireInter.Length - 1); i++)
            {
                if (tabAccessoireInter[i] != null)
                {
                    tabAccessoiresConstruction[i] = tabAccessoireInter[i];
                }
            }

            // ajoutAccessoire sets nomInterAccessoire before calling RazLigne, so insertion goes
            // through setAccessoire. Removal leaves it empty and goes through majLigne.
            if (nomInterAccessoire == "")
            {
                majLigne();
            }
            else
            {
                setAccessoire();
            }

            // With false, this recomputes panels and slot marks on the new tabConstruction but
            // instantiates nothing, because the objects were already built by majLigne or placed
            // by insererAccessoire.
            calculeAccessoires(false);
        }
    }

    /// <summary>
    /// Writes its argument back to Global.bVolley. It then either sets poteauVolley at case50 in
    /// all three arrays, or reverts the cell to a plain poteau1 and leaves tabConstruction empty
    /// there, so panels may run across it.
    /// </summary>
    void setPoteauVolley(bool bActiver) // permet de gérer l'implementation du terrain volleyball
    {
        Global.bVolley = bActiver;
        if (bActiver)
        {
            tabBase[case50] = "poteauVolley";
            tabConstruction[case50] = tabBase[case50];
            tabObjetsBase[case50] = tabBase[case50];

        }
        else
        {
            tabBase[case50] = "poteau1";
            tabConstruction[case50] = null;
            tabObjetsBase[case50] = null;
        }
    }

    /// <summary>
    /// Side 0 works on case25 and Global.bPanierBasketLateralGauche; any other value works on
    /// case75 and the Droite flag. A butBresilien goal on that side takes precedence: the cell
    /// stays untouched whether the hoop is turned on or off.
    /// </summary>
    void setPoteauBasket(int gaucheDroite, bool bActiver)  // permet de gérer l'implementation du terrain basket
    {
        int indiceCase = case25;
        bool bButBresilienActif = false;
        if (gaucheDroite == 0)
        {
            Global.bPanierBasketLateralGauche = bActiver;
            if (Global.bButBresilienGauche)
            {
                bButBresilienActif = true;
            }

        }
        else
        {
            indiceCase = case75;
            Global.bPanierBasketLateralDroite = bActiver;
            if (Global.bButBresilienDroite)
            {
                bButBresilienActif = true;
            }
        }


        if (bActiver)
        {
            if (!bButBresilienActif)
            {
                tabBase[indiceCase] = "poteauBasket";
                tabConstruction[indiceCase] = "poteauBasket";
                tabObjetsBase[indiceCase] = "poteauBasket";
            }

        }
        else
        {
            if (!bButBresilienActif)
            {
                tabBase[indiceCase] = "poteau1";
                tabConstruction[indiceCase] = null;
                tabObjetsBase[indiceCase] = null;
            }
        }
    }

    /// <summary>
    /// A goal counts as present when its own flag or the matching bCombineBresilien flag is set,
    /// and that result is written to Global first. The prefab name depends on the width: 100 →
    /// butBresilien1m, 200 → butBresilien2m, 101 → butBresilien1m1. Any other width appends 1m2
    /// plus the hoop height, for example butBresilien1m21 for height 1.
    /// </summary>
    void setButsBresiliens(bool butGauche, bool butDroite)
    {
        Global.bButBresilienDroite = butDroite || Global.bCombineBresilienDroite;
        Global.bButBresilienGauche = butGauche || Global.bCombineBresilienGauche;

        string nomObjButBrGauche = "butBresilien";
        string nomObjButBrDroite = "butBresilien";


        if (butGauche || Global.bCombineBresilienGauche)
        {
            if (Global.largeurButBresilienGauche == 100)
                nomObjButBrGauche += "1m";
            else if (Global.largeurButBresilienGauche == 200)
                nomObjButBrGauche += "2m";
            else if (Global.largeurButBresilienGauche == 101)
                nomObjButBrGauche += "1m1";
            else
                nomObjButBrGauche += "1m2" + Global.hauteurPanierBasketLateralGauche;

            tabBase[case25] = nomObjButBrGauche;
            tabConstruction[case25] = tabBase[case25];
            tabObjetsBase[case25] = tabBase[case25];
        }
        else if (!Global.bPanierBasketLateralGauche)
        {
            // With no goal and no hoop, tabBase returns to poteau1 and tabObjetsBase is freed. A
            // tabConstruction entry that names an accessoire stays in place.
            tabBase[case25] = "poteau1";
            if (tabConstruction[case25] != null)   // suppression des tabConstruction mais il faut les laisser pour le fronton
            {
                if (!tabConstruction[case25].Contains("accessoire"))
                {
                    tabConstruction[case25] = null;
                }
            }
            tabObjetsBase[case25] = null;
        }
        else
        {
            // Hoop without a goal: this writes the same three entries that setPoteauBasket would,
            // because this method runs after it.
            tabBase[case25] = "poteauBasket";
            tabConstruction[case25] = "poteauBasket";
            tabObjetsBase[case25] = "poteauBasket";
        }

        if (butDroite || Global.bCombineBresilienDroite)
        {
            if (Global.largeurButBresilienDroite == 100)
                nomObjButBrDroite += "1m";
            else if (Global.largeurButBresilienDroite == 200)
                nomObjButBrDroite += "2m";
            else if (Global.largeurButBresilienDroite == 101)
                nomObjButBrDroite += "1m1";
            else
                nomObjButBrDroite += "1m2" + Global.hauteurPanierBasketLateralDroite;

            tabBase[case75] = nomObjButBrDroite;
            tabConstruction[case75] = tabBase[case75];
            tabObjetsBase[case75] = tabBase[case75];
        }
        else if (!Global.bPanierBasketLateralDroite)
        {
            tabBase[case75] = "poteau1";
            if (tabConstruction[case75] != null)
            {
                if (!tabConstruction[case75].Contains("accessoire"))
                {
                    tabConstruction[case75] = null;
                }
            }
            tabObjetsBase[case75] = null;
        }
        else
        {
            tabBase[case75] = "poteauBasket";
            tabConstruction[case75] = "poteauBasket";
            tabObjetsBase[case75] = "poteauBasket";
        }






        // Called after both ends are named, so the goal names in tabBase[case25] and
        // tabBase[case75] can be copied across the goal width.
        setCasesButsBresiliens();
    }

    /// <summary>
    /// Spreads each goal name over the cells around its centre post and closes the span with
    /// poteau1 entries. For widths other than 200, the span is case25 − 1 to case25 + 1, with posts
    /// at case25 ∓ 2 (a 4-cell gap). Width 200 uses case25 − 3 to case25 + 3, with posts at case25
    /// ∓ 4. With case25 = 27 and width 100, cells 26 to 28 get the goal and cells 25 and 29 get
    /// poteau1.
    /// </summary>
    void setCasesButsBresiliens()
    {
        int coteGauche = case25 - 1;
        int coteDroit = case25 + 2;
        if (Global.largeurButBresilienGauche == 200)
        {
            coteGauche = case25 - 1 - 2;
            coteDroit = case25 + 2 + 2;
        }


        int premierIndice = case75 - 1;
        int dernierIndice = case75 + 2;
        if (Global.largeurButBresilienDroite == 200)
        {
            premierIndice = case75 - 1 - 2;
            dernierIndice = case75 + 2 + 2;
        }



        if (Global.bButBresilienGauche)
        {
            for (int i = coteGauche; i < coteDroit; i++)
            {
                tabConstruction[i] = tabBase[case25];
                tabObjetsBase[i] = tabBase[case25];
            }
            tabConstruction[coteGauche - 1] = "poteau1";
            tabConstruction[coteDroit] = "poteau1";

            tabObjetsBase[coteGauche - 1] = "poteau1";
            tabObjetsBase[coteDroit] = "poteau1";

        }
        else
        {
            // Goal off while the centre still holds a goal name: the span is emptied and the
            // centre becomes a hoop post or poteau1 again.
            if (tabBase[case25].Contains("butBresilien"))
            {
                for (int i = coteGauche; i < coteDroit - 1; i++)
                {
                    tabConstruction[i] = null;
                }

                if (!Global.bPanierBasketLateralGauche)
                {
                    tabBase[case25] = "poteau1";
                    tabConstruction[case25] = null;
                    tabObjetsBase[case25] = null;
                }
                else
                {
                    tabBase[case25] = "poteauBasket";
                    tabConstruction[case25] = "poteauBasket";
                    tabObjetsBase[case25] = "poteauBasket";
                }
            }
        }

        if (Global.bButBresilienDroite)
        {
            for (int i = premierIndice; i < dernierIndice; i++)
            {

                tabConstruction[i] = tabBase[case75];
                tabObjetsBase[i] = tabBase[case75];
            }
            tabConstruction[premierIndice - 1] = "poteau1";
            tabConstruction[dernierIndice] = "poteau1";

            tabObjetsBase[premierIndice - 1] = "poteau1";
            tabObjetsBase[dernierIndice] = "poteau1";
        }
        else
        {
            if (tabBase[case75].Contains("butBresilien"))
            {
                for (int i = premierIndice; i < (dernierIndice) - 1; i++)
                {
                    tabConstruction[i] = null;
                    tabObjetsBase[i] = null;
                }

                if (!Global.bPanierBasketLateralDroite)
                {
                    tabBase[case75] = "poteau1";
                    tabConstruction[case75] = null;
                    tabObjetsBase[case75] = null;
                }
                else
                {
                    tabBase[case75] = "poteauBasket";
                    tabConstruction[case75] = "poteauBasket";
                    tabObjetsBase[case75] = "poteauBasket";
                }

            }
        }



    }

    /// <summary>
    /// Writes both ends of tabConstruction and tabObjetsBase for the corner type, then calls
    /// calculeAccessoires(true), which builds the line. Values above 3 are reset to 0; a value of 3
    /// matches no case and leaves the ends as they are.
    /// </summary>
    void setCasesAngles()    // les angles intervertissent les poteaux et les intervalles à l'endroit adequat (mis à jour)
    {
        if (Global.angleType > 3)
        {
            Global.angleType = 0;
        }

            

        string cestQuoiLangle;

        switch (Global.angleType)
        {
            case 0:      //angle droit

                // Square ends: cell 1 and the last cell become poteau1, and any corner entries
                // near either end are removed.
                tabConstruction[1] = "poteau1";
                tabObjetsBase[1] = "poteau1";

                for (int i = 2; i < 6; i++)
                {
                    if (tabConstruction[i] != null)
                    {
                        if (tabConstruction[i].Contains("Angle"))
                        {
                            tabConstruction[i] = null;
                            tabObjetsBase[i] = null;
                        }
                    }
                }


                tabConstruction[tabConstruction.Length - 1] = "poteau1";
                tabObjetsBase[tabObjetsBase.Length - 1] = "poteau1";

                for (int i = tabConstruction.Length - 5; i < tabConstruction.Length - 2; i++)
                {
                    if (tabConstruction[i] != null)
                    {
                        if (tabConstruction[i].Contains("Angle"))
                        {
                            tabConstruction[i] = null;
                            tabObjetsBase[i] = null;
                        }
                    }
                }


                break;
            case 1:      // grille arrondie (de 45°)
                // The lower line uses the Bas variant of the rounded corner name. Cells 1 to 4 and
                // the last four cells take the corner, and cells 5 and Length − 5 become the end
                // posts. With 105 cells (Length 106), the corners fill 1–4 and 102–105, with posts
                // at 5 and 101.
                cestQuoiLangle = "grilleAngleRond";
                if (ligneActu == 1)
                {
                    cestQuoiLangle += "Bas";
                }
                

                for (int i = 1; i < 5; i++)
                {

                    tabConstruction[i] = cestQuoiLangle;
                    tabObjetsBase[i] = cestQuoiLangle;
                }

                tabConstruction[5] = "poteau1";
                tabObjetsBase[5] = "poteau1";

                for (int i = tabConstruction.Length - 4; i < tabConstruction.Length; i++)
                {
                    tabConstruction[i] = cestQuoiLangle;
                    tabObjetsBase[i] = cestQuoiLangle;
                }

                tabConstruction[tabConstruction.Length - 5] = "poteau1";
                tabObjetsBase[tabConstruction.Length - 5] = "poteau1";

                break;
            case 2:      // grille angle droit
                // Same layout as the rounded corner, but with grilleAngleDroit on both lines.
                for (int i = 1; i < 5; i++)
                {
                    tabConstruction[i] = "grilleAngleDroit";
                    tabObjetsBase[i] = "grilleAngleDroit";
                }

                tabConstruction[5] = "poteau1";
                tabObjetsBase[5] = "poteau1";

                for (int i = tabConstruction.Length - 4; i < tabConstruction.Length; i++)
                {
                    tabConstruction[i] = "grilleAngleDroit";
                    tabObjetsBase[i] = "grilleAngleDroit";
                }

                tabConstruction[tabConstruction.Length - 5] = "poteau1";
                tabObjetsBase[tabConstruction.Length - 5] = "poteau1";

                break;
        }

        // This is the only call with true, and calculeAccessoires(true) is the only caller of
        // construireLigne, so every full rebuild ends here.
        calculeAccessoires(true);
    }

    /// <summary>
    /// Collects, in order, every tabConstruction cell holding poteau1, poteauVolley or
    /// poteauBasket, then fills the gaps between neighbours. A gap of 4 cells gets grille1m, 6 gets
    /// grille1m55 and 8 gets grille2m. Gaps of 10 and 12 split as 6 plus the rest, 14 and 16 as 8
    /// plus the rest, and longer gaps take 8 and loop on the remainder.
    /// </summary>
    void remplirIntervalles()   // remplissage des intervalles avec des grilles
    {
        ArrayList testPoteaux = new ArrayList();

        for (int i = 1; i < tabConstruction.Length; i++)
        {
            if (tabConstruction[i] == "poteau1" || tabConstruction[i] == "poteauVolley" || tabConstruction[i] == "poteauBasket")
            {
                testPoteaux.Add(i);
            }
        }


        for (int i = 0; i < testPoteaux.Count - 1; i++)
        {
            int c1 = (int)testPoteaux[i];
            int c2 = (int)testPoteaux[i + 1];

            // A filled cell just before c2 means the gap already holds corner grilles, a goal span
            // or an accessoire, so it is left as it is.
            if (tabConstruction[c2 - 1] == null || tabConstruction[c2 - 1] == "")
            {



                switch (c2 - c1)
                {
                    case 0:
                        break;
                    // No panel size matches a 2-cell gap, so RazLigne(null) empties the whole line
                    // and filling stops.
                    case 2:
                        RazLigne(null);
                        return;
                    case 4:
                        for (int j = c1 + 1; j < c1 + 4; j++)
                        {
                            tabConstruction[j] = "grille1m";
                        }
                        break;
                    case 6:
                    case 10:
                    case 12:    // 1m55
                        if ((c2 - c1) > 6)
                        {
                            // A poteauVolley or poteauBasket already at the split keeps its name;
                            // only other cells become poteau1. Inserting at i + 1 makes the new
                            // post the c1 of the next pair.
                            testPoteaux.Insert(i + 1, c1 + 6);
                            if (tabConstruction[c1 + 6] != "poteauVolley" && tabConstruction[c1 + 6] != "poteauBasket")
                            {
                                tabConstruction[c1 + 6] = "poteau1";
                            }
                        }
                        for (int j = c1 + 1; j < c1 + 6; j++)
                        {
                            tabConstruction[j] = "grille1m55";
                        }
                        break;
                    case 8:
                    case 14:
                    case 16:    // 2m
                        if ((c2 - c1) > 8)
                        {
                            testPoteaux.Insert(i + 1, c1 + 8);
                            if (tabConstruction[c1 + 8] != "poteauVolley" && tabConstruction[c1 + 8] != "poteauBasket")
                            {
                                tabConstruction[c1 + 8] = "poteau1";
                            }
                        }
                        for (int j = c1 + 1; j < c1 + 8; j++)
                        {
                            tabConstruction[j] = "grille2m";
                        }
                        break;
                    // Example: posts at 5 and 31 (gap 26). The first pass fills 8 cells and adds a
                    // post at 13. The 18 remaining give 8 more and a post at 21. Then 10 gives
                    // grille1m55 at 22–26 and a post at 27, and the final 4 give grille1m at
                    // 28–30.
                    default:
                        testPoteaux.Insert(i + 1, c1 + 8);
                        if (tabConstruction[c1 + 8] != "poteauVolley" && tabConstruction[c1 + 8] != "poteauBasket")
                        {
                            tabConstruction[c1 + 8] = "poteau1";
                        }
                        for (int j = c1 + 1; j < c1 + 8; j++)
                        {
                            tabConstruction[j] = "grille2m";
                        }
                        break;
                }
            }
        }

    }

    /// <summary>
    /// Walks tabConstruction once and instantiates one prefab from Resources/objets per run of
    /// equal names, so the seven grille2m cells between two posts become a single object. Every
    /// name placed in tabConstruction needs such a prefab and an entry in Global.tailleObjets. Each
    /// object is placed at posObjets and then adjusted by kind. Afterwards level-1 grilles are
    /// initialised, sensors are rebuilt and, for the lower line or a pending insertion, both
    /// frontons are refreshed.
    /// </summary>
    void construireLigne()    // lance l'instantiation des objets de la ligne
    {
        string caseAvant = "";
        posObjets = 0f;
        int profondeurButMax = 0;

        bool bSetFirstGrille = false;
        grille laGrille = null;
        poteau derniereRef = null;

        // Height (1, 2 or 3) of the last accessoire or goal met. It is reset to 0 after each kept
        // plain post.
        int poteauAccessoire = 0;

        // Set after a butBresilien1m2 object so that the next plain post is destroyed.
        bool bDestroy = false;

        #region boucleInstanciation
        for (int i = 1; i < tabConstruction.Length; i++)  // 1er boucle : instanciation des objets
        {


            // Only a change of name starts a new object; equal consecutive cells belong to the
            // object already placed.
            if (caseAvant != tabConstruction[i])
            {
                caseAvant = tabConstruction[i];

                // tailleObjets values are centimetres converted to metres here (200 → 2.0).
                // Non-poteau objects advance posObjets by this amount further down.
                float correctifPiedPoteau = int.Parse(Global.tailleObjets[tabConstruction[i]].ToString()) * 0.01f;

                GameObject objet;
                // Every line object is created at the current posObjets with rotation (−90, 180,
                // 0); the per-kind rotations below are applied on top of it.
                objet = (GameObject)Instantiate(Resources.Load("objets/" + tabConstruction[i]), new Vector3(posObjets, 0, 0), Quaternion.Euler(-90, 180, 0));
                objet.transform.parent = gameObject.transform;
                Global.ChangeLayers(objet, "Palissades");



                if (tabConstruction[i].Contains("accessoire"))
                {
                    // Recovers the centre cell chosen in ajoutAccessoire from the first cell of
                    // the run. A 100 cm accessoire starting at cell 10 gets 10 + 2 − 1 = 11, and a
                    // 300 cm one starting at 16 gets 16 + 6 − 1 = 21.
                    objet.GetComponent<accessoires>().indicePos = (i + 2 * (int)correctifPiedPoteau - 1);   // inidice de la grille parente accessoire
                    objet.GetComponent<accessoires>().nomAccessoire = tabConstruction[i];


                    poteauAccessoire = 1;
                    if (!tabConstruction[i].Contains("PMR"))   // accessoires qui ne sont pas des PMR
                    {
                        if (ligneActu == 0)
                        {
                            objet.transform.GetChild(0).transform.Rotate(new Vector3(0, 0, 180));
                        }

                        // For Portail objects, the line's hauteurCadresDefaut selects the active
                        // children: height 2 shows child 1 instead of child 0, and 3 or more also
                        // shows child 2. When the previous post is taller than this height, it
                        // gets the matching bPoteauCoteAccessoire flag.
                        if (tabConstruction[i].Contains("Portail"))
                        {
                            if (ligneActu == 0)
                            {
                                if (Global.hauteurCadresDefaut0 == 2)
                                {
                                    objet.transform.GetChild(0).gameObject.SetActive(false);
                                    objet.transform.GetChild(1).gameObject.SetActive(true);
                                    poteauAccessoire = 2;
                                    if (derniereRef.taille > poteauAccessoire)
                                    {
                                        derniereRef.bPoteauCoteAccessoire2m = true;
                                    }
                                }
                                else if (Global.hauteurCadresDefaut0 >= 3)
                                {
                                    objet.transform.GetChild(0).gameObject.SetActive(false);
                                    objet.transform.GetChild(1).gameObject.SetActive(true);
                                    objet.transform.GetChild(2).gameObject.SetActive(true);

                                    objet.transform.GetChild(2).GetComponentInChildren<grille>().palissadeFronton = ligneActu;
                                    poteauAccessoire = 3;

                                    if (derniereRef.taille > poteauAccessoire)
                                    {
                                        derniereRef.bPoteauCoteAccessoire3m = true;
                                    }
                                }
                                else
                                {
                                    if (derniereRef.taille > poteauAccessoire)
                                    {
                                        derniereRef.bPoteauCoteAccessoire1m = true;
                                    }
                                }
                            }
                            else
                            {
                                if (Global.hauteurCadresDefaut1 == 2)
                                {
                                    objet.transform.GetChild(0).gameObject.SetActive(false);
                                    objet.transform.GetChild(1).gameObject.SetActive(true);

                                    poteauAccessoire = 2;
                                    if (derniereRef.taille > poteauAccessoire)
                                    {
                                        derniereRef.bPoteauCoteAccessoire2m = true;
                                    }
                                }
                                else if (Global.hauteurCadresDefaut1 >= 3)
                                {
                                    objet.transform.GetChild(0).gameObject.SetActive(false);
                                    objet.transform.GetChild(1).gameObject.SetActive(true);
                                    objet.transform.GetChild(2).gameObject.SetActive(true);

                                    objet.transform.GetChild(2).GetComponentInChildren<grille>().palissadeFronton = ligneActu;
                                    poteauAccessoire = 3;
                                    if (derniereRef.taille > poteauAccessoire)
                                    {
                                        derniereRef.bPoteauCoteAccessoire3m = true;
                                    }

                                }
                                else
                                {
                                    if (derniereRef.taille > poteauAccessoire)
                                    {
                                        derniereRef.bPoteauCoteAccessoire1m = true;
                                    }
                                }
                            }
                        }
                    }
                    else           // les accessoires PMR
                    {
                        // For PMR objects, child 2 is shown at heights of 3 or more. The previous
                        // post is flagged for 3 only when it is taller, and for 2 or 1 without
                        // comparing its taille.
                        if (Global.hauteurCadresDefaut0 >= 3)
                        {
                            objet.transform.GetChild(2).gameObject.SetActive(true);
                            poteauAccessoire = 3;
                            if (derniereRef.taille > poteauAccessoire)
                            {
                                derniereRef.bPoteauCoteAccessoire3m = true;
                            }
                        }
                        else if (Global.hauteurCadresDefaut0 == 2)
                        {
                            derniereRef.bPoteauCoteAccessoire2m = true;
                        }
                        else
                        {
                            derniereRef.bPoteauCoteAccessoire1m = true;
                        }
                        objet.transform.GetChild(2).GetComponentInChildren<grille>().palissadeFronton = ligneActu;
                        // On the lower line, PMR objects get the local rotation (−90, 0, 0). The
                        // object is also moved along x by its own size for PMR22 on the lower
                        // line, and for other PMR names on the upper line.
                        if (ligneActu == 1)
                        {
                            if (tabConstruction[i].Contains("PMR22"))
                            {
                                objet.transform.transform.localPosition = new Vector3(posObjets + correctifPiedPoteau, 0, 0);
                                objet.transform.transform.localRotation = Quaternion.Euler(-90, 0, 0);
                            }
                            else
                            {
                                objet.transform.transform.localRotation = Quaternion.Euler(-90, 0, 0);
                            }
                        }
                        else   // (ligneActu == 0)
                        {
                            if (!tabConstruction[i].Contains("PMR22"))
                            {
                                objet.transform.transform.localPosition = new Vector3(posObjets + correctifPiedPoteau, 0, 0);
                            }
                            else
                            {
                                objet.transform.transform.localPosition = new Vector3(posObjets, 0, 0);
                            }
                        }
                    }

                    bDestroy = false;
                }
                else if (tabConstruction[i].Contains("grille"))
                {
                    bDestroy = false;
                    grille grilleScript = objet.GetComponentInChildren<grille>();
                    laGrille = grilleScript;
                    // Each grille records the first cell of its run in indice. supprimerGrille,
                    // getFirstLastGrille and getHauteurPrecNextGrille search panels by this value.
                    grilleScript.indice = i;
                    grilleScript.palissadeFronton = ligneActu;

                    // With corners, the first grille in cell order is the corner grille at cell 1.
                    if (!bSetFirstGrille)
                    {
                        premiereGrille = grilleScript;
                        bSetFirstGrille = true;
                    }

                    grilleScript.majPareFilet();

                    
                    if (Global.typeGrille != 0)             // remplacement du matériau des grilles si c'est une grille soudée
                    {
                        grilleScript.changeMesh(-1);
                    }
                    else
                    {
                        grilleScript.lancerChangeMateriau(Global.typeGrille);
                    }

                    // The corner grille at cell 1 is marked as first with iDernierPremier = −1; a
                    // later one becomes derniereGrille. When corners are not part of the line,
                    // they move to the Frontons layer.
                    if (tabConstruction[i].Contains("Angle"))
                    {
                        if (i > 1)
                        {
                            derniereGrille = grilleScript;
                        }
                        else
                        {
                            grilleScript.iDernierPremier = -1;
                        }

                        if (!Global.bAnglesDansPalissade)
                        {
                            Global.ChangeLayers(objet, "Frontons");
                        }
                    }
                }
                else if (tabConstruction[i].Contains("Bresilien"))
                {

                    // Goal runs left of case50 belong to the Gauche goal, the others to the Droite
                    // goal. The hoop child whose index equals that side's hoop height is switched
                    // on.
                    if (i < case50)  // 1er palissade
                    {
                        if (Global.bPanierBasketLateralGauche)
                        {
                            objet.transform.GetChild(0).transform.GetChild(Global.hauteurPanierBasketLateralGauche).gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        if (Global.bPanierBasketLateralDroite)
                        {
                            objet.transform.GetChild(0).transform.GetChild(Global.hauteurPanierBasketLateralDroite).gameObject.SetActive(true);
                        }
                    }

                    // The goal's panel is the first child of its child 4. It gets the same indice
                    // and line settings as ordinary grilles, plus a reference to this GameObject.
                    grille grilleScript = objet.transform.GetChild(4).transform.GetChild(0).GetComponent<grille>();
                    grilleScript.indice = i;

                    grilleScript.palissadeFronton = ligneActu;

                    grilleScript.paliFrontonObjet = gameObject;

                    if (Global.typeGrille != 0)      // remplacement du matériau des grilles si c'est une grille soudée
                    {
                        grilleScript.changeMesh(-1);
                    }

                    // constitution de la valeur  de poteauAccessoire pour savoir si un poteau est sur le côté (utilisation plus tard)
                    grilleScript.majPareFilet();
                    // The goal panel's height comes from the line's hauteurCadresDefaut. Heights
                    // above 1 are applied with changeHauteur, and the height also becomes
                    // poteauAccessoire for flagging the previous post.
                    int hauteur = Global.hauteurCadresDefaut0;
                    if (ligneActu == 1)
                    {
                        hauteur = Global.hauteurCadresDefaut1;
                    }
                    else if (ligneActu == 2)
                    {
                        hauteur = Global.hauteurCadresDefaut2;
                    }
                    else if (ligneActu == 3)
                    {
                        hauteur = Global.hauteurCadresDefaut3;
                    }



                    if (hauteur > 1)
                    {
                        grilleScript.changeHauteur(hauteur, true);
                    }
                    poteauAccessoire = hauteur;
                    if (derniereRef.taille > poteauAccessoire)
                    {
                        if (poteauAccessoire == 1)
                        {
                            derniereRef.bPoteauCoteAccessoire1m = true;
                        }
                        else if (poteauAccessoire == 2)
                        {
                            derniereRef.bPoteauCoteAccessoire2m = true;
                        }
                        else   // (poteauAccessoire == 3)
                        {
                            derniereRef.bPoteauCoteAccessoire3m = true;
                        }
                    }
                }



                // butBresilien1m2 on the upper line: child 0 of the goal is turned half a turn,
                // every grille inside (inactive ones included) is marked bCombineBresilien, and
                // bDestroy makes the following post go.
                if (ligneActu == 0 && tabConstruction[i].Contains("butBresilien1m2"))
                {
                    bDestroy = true;
                    objet.transform.GetChild(0).transform.Rotate(new Vector3(0, 0, 180));

                    grille[] grilleTemps = objet.GetComponentsInChildren<grille>(true);
                    foreach (grille grilleCombi in grilleTemps)
                    {
                        grilleCombi.bCombineBresilien = true;
                    }


                    // The goal's first poteau takes i − 1 and the others take i + 3, which are the
                    // cells of the two posts it replaces. For case25 = 27, the run starts at 26,
                    // giving indices 25 and 29.
                    poteau[] poteauTemps = objet.GetComponentsInChildren<poteau>(true);
                    int iPot = 0;
                    foreach (poteau poteauCombi in poteauTemps)
                    {
                        poteauCombi.indice = iPot == 0 ? i - 1 : i + 3;
                        iPot++;

                    }


                    // profondeurButMax keeps the deepest goal depth seen along this line.
                    profondeurButMax = Mathf.Max(Mathf.FloorToInt(int.Parse(Global.profondeurObjets[tabConstruction[i]].ToString())), profondeurButMax);


                }

                // Lower line: goals other than 1m2 get the half-turn, and 1m1 goals get child 0
                // moved to y = −0.201. 1m2 goals get the same poteau indices and bCombineBresilien
                // marking as on the upper line, with child 0 moved to x = −1 and no half-turn.
                if (ligneActu == 1 && tabConstruction[i].Contains("Bresilien"))
                {
                    if (!tabConstruction[i].Contains("butBresilien1m2"))
                    {
                        objet.transform.GetChild(0).transform.Rotate(new Vector3(0, 0, 180));
                        bDestroy = false;
                    }

                    if (tabConstruction[i].Contains("butBresilien1m1"))
                    {
                        Vector3 posButBr = objet.transform.GetChild(0).transform.localPosition;
                        posButBr.y = -0.201f;
                        objet.transform.GetChild(0).transform.localPosition = posButBr;

                    }
                    else if (tabConstruction[i].Contains("butBresilien1m2"))
                    {

                        poteau[] poteauTemps = objet.GetComponentsInChildren<poteau>(true);

                        int iPot = 0;
                        foreach (poteau poteauCombi in poteauTemps)
                        {
                            poteauCombi.indice = iPot == 0 ? i - 1 : i + 3;
                            iPot++;
                        }

                        bDestroy = true;

                        Vector3 posButBr = objet.transform.GetChild(0).transform.localPosition;
                        posButBr.x = -1f;

                        grille[] grilleTemps = objet.GetComponentsInChildren<grille>(true);
                        foreach (grille grilleCombi in grilleTemps)
                        {
                            grilleCombi.bCombineBresilien = true;
                        }


                        objet.transform.GetChild(0).transform.localPosition = posButBr;
                    }

                    profondeurButMax = Mathf.Max(Mathf.FloorToInt(int.Parse(Global.profondeurObjets[tabConstruction[i]].ToString())), profondeurButMax);

                }
                else if (tabConstruction[i].Contains("Angle"))    // rotation des angles
                {
                    // Corner objects are turned according to line and end. At cell 1, the lower
                    // line turns −90° and shifts back by the corner size, while the upper line
                    // turns 180° and shifts along local y. At the far end, the corner turns 180°
                    // on the lower line and 270° on the upper line.
                    bDestroy = false;
                    int angleTempProfondeur = 0;
                    float correctifPiedAngle = correctifPiedPoteau;

                    if (ligneActu == 1)   // les lignes du bas
                    {
                        if (i == 1)
                        {
                            objet.transform.Rotate(0, 0, -90 + angleTempProfondeur);
                            objet.transform.Translate(-correctifPiedAngle, 0, 0);


                        }
                        else
                        {
                            objet.transform.Rotate(0, 0, 180 + angleTempProfondeur);
                        }
                    }
                    else if (ligneActu == 0)
                    {

                        if (Global.angleType == 2)
                        {
                            objet.transform.GetChild(2).localPosition = new Vector3(0.015f, 0, 0);
                            objet.transform.GetChild(2).Rotate(new Vector3(0, 0, 180));
                        }

                        if (i == 1)
                        {
                            objet.transform.Rotate(0, 0, 180 + 0);
                            objet.transform.Translate(0, correctifPiedPoteau, 0);

                        }
                        else
                        {
                            objet.transform.Rotate(0, 0, 270);
                        }
                    }
                }
                else if ((tabConstruction[i].Contains("Volley") && ligneActu == 1) || (tabConstruction[i].Contains("poteau1") && ligneActu == 1) || (tabConstruction[i].Contains("poteauBasket") && ligneActu == 0))   // retournement du poteau central du volley pour toutes les palissades du bas et du poteau1
                {
                    // Lower-line poteauVolley and poteau1 objects, and upper-line poteauBasket
                    // objects, get a half-turn about z.
                    objet.transform.Rotate(0, 0, 180);
                }


                // Posts stand on the boundary between objects and do not advance posObjets; every
                // other object advances it by its size.
                if (tabConstruction[i].Contains("poteau"))
                {

                }
                else
                {
                    posObjets += correctifPiedPoteau;
                    // The build stops as soon as posObjets passes the rounded length plus 50 cm;
                    // with longueurArrondie 2600 the limit is 26.5 m. This return also skips
                    // grille initialisation, sensor creation and the fronton refresh at the end.
                    if (posObjets > (longueurArrondie + 50) / 100f)
                    {
                        return;
                    }

                }

                #endregion

                #region boucleScriptsPost

                if (!tabConstruction[i].Contains("poteau"))
                {

                }
                else
                {
                    // Plain posts only; volley and hoop posts are handled further down and are
                    // never destroyed here.
                    if (!tabConstruction[i].Contains("Volley") && !tabConstruction[i].Contains("Basket"))
                    {
                        bool bInstantiatePoteauAngle = true;
                        if (bDestroy)
                        {                            
                            Destroy(objet);
                            bInstantiatePoteauAngle = false;
                        }

                        // A post directly before a butBresilien1m2 cell is removed too, so both
                        // posts around that goal give way to the goal's own poteau components.
                        if (tabConstruction.Length > (i + 1))
                        {
                            if (tabConstruction[i + 1].Contains("butBresilien1m2"))
                            {
                                Destroy(objet);
                                bInstantiatePoteauAngle = false;
                            }
                        }




                        if (bInstantiatePoteauAngle)
                        {
                            objet.GetComponent<poteau>().indice = i;
                            objet.GetComponent<poteau>().palissadeFronton = ligneActu;


                            // End posts are cell 1 and the last cell and, when corners are kept
                            // out of the line, also cells 5 and Length − 5. Only the true first
                            // and last cells get iDernierPremier (−1 and 1) and, with square ends,
                            // a quarter-turn whose sign depends on the line.
                            if (i == 1 || (!Global.bAnglesDansPalissade && i == 5 && Global.angleType > 0))        // poteaux angles premier
                            {
                                if (i == 1)
                                {
                                    objet.GetComponent<poteau>().iDernierPremier = -1;
                                    if (Global.angleType == 0)
                                    {
                                        if (ligneActu == 1)
                                        {
                                            objet.transform.Rotate(0, 0, 90);
                                        }
                                        else
                                        {
                                            objet.transform.Rotate(0, 0, -90);
                                        }
                                    }
                                }


                                if (!Global.bAnglesDansPalissade)
                                {
                                    Global.ChangeLayers(objet, "Frontons");
                                }
                            }
                            else if (i == (tabBase.Length - 1) || (!Global.bAnglesDansPalissade && i == (tabBase.Length - 5) && Global.angleType > 0))    // poteaux angles dernier
                            {
                                if (i == (tabBase.Length - 1))
                                {
                                    objet.GetComponent<poteau>().iDernierPremier = 1;

                                    if (Global.angleType == 0)
                                    {
                                        if (ligneActu == 1)
                                        {
                                            objet.transform.Rotate(0, 0, -90);
                                        }
                                        else
                                        {
                                            objet.transform.Rotate(0, 0, 90);
                                        }
                                    }
                                }


                                if (!Global.bAnglesDansPalissade)
                                {
                                    Global.ChangeLayers(objet, "Frontons");
                                }

                            }


                            if (caseAvant.Contains("accessoire") || caseAvant.Contains("Bresilien"))
                            {
                                if (poteauAccessoire == 1)
                                {
                                    objet.GetComponent<poteau>().bPoteauCoteAccessoire1m = true;
                                }
                                else if (poteauAccessoire == 2)
                                {
                                    objet.GetComponent<poteau>().bPoteauCoteAccessoire2m = true;
                                }
                                else if (poteauAccessoire == 3)
                                {
                                    objet.GetComponent<poteau>().bPoteauCoteAccessoire3m = true;
                                }

                            }
                            // Reset after every kept plain post, so an accessoire or goal height
                            // only reaches the post met just before it through derniereRef.
                            poteauAccessoire = 0;

                            if (i == (tabBase.Length - 1))
                            {



                                derniereGrille = laGrille;    // mise à jour du dernier fronton
                            }
                        }

                    }
                    else if (tabConstruction[i].Contains("Volley"))
                    {
                        objet.GetComponent<poteau>().palissadeFronton = ligneActu;
                        objet.GetComponent<poteau>().indice = i;
                    }
                    // Hoop posts left of case50 use the Gauche hoop height as the index of the
                    // child to show, the others use the Droite height. Attachment masks are shown
                    // when this line's hauteurPareBallonDefaut is above 0.
                    if (tabConstruction[i].Contains("Basket"))
                    {
                        if (i < case50)
                        {
                            objet.transform.GetChild(Global.hauteurPanierBasketLateralGauche).gameObject.SetActive(true);
                        }
                        else
                        {
                            objet.transform.GetChild(Global.hauteurPanierBasketLateralDroite).gameObject.SetActive(true);
                        }

                        objet.GetComponent<poteaBasket>().palissadeFronton = ligneActu;
                        objet.GetComponent<poteaBasket>().indice = i;

                        int hauteurPareB = Global.hauteurPareBallonDefaut0;
                        if (ligneActu == 1)
                        {
                            hauteurPareB = Global.hauteurPareBallonDefaut1;
                        }


                        if (hauteurPareB > 0)
                        {
                            objet.GetComponent<poteaBasket>().affMasqueAttaches(true, this);
                        }
                        else
                        {
                            objet.GetComponent<poteaBasket>().affMasqueAttaches(false, this);
                        }
                    }
                    // derniereRef is the last poteau object met; the next accessoire or goal sets
                    // its bPoteauCoteAccessoire flag.
                    derniereRef = objet.GetComponent<poteau>();
                    bDestroy = false;
                }
            }
        }


        // initGrille(true, 0) runs only after all objects exist, and only on level-1 grilles.
        foreach (grille grilleTemp in gameObject.GetComponentsInChildren<grille>())
        {
            if (grilleTemp.niveau == 1)
            {
                grilleTemp.initGrille(true, 0);
            }
        }

        #endregion


        // Sensors are placed using posObjets, so they can only be created once the loop has set
        // the final length.
        creerBlocsCapteurs();


        // The lower line refreshes both frontons after every completed build; the upper line does
        // so only when bInsertAccessoire was set by an accessory insertion or removal.
        if (ligneActu == 1 || bInsertAccessoire)
        {
            bInsertAccessoire = false;
            frontonRef.majLigne();
            frontonRefGauche.majLigne();
        }
    }

    /// <summary>
    /// Places the line relative to frontonRef. The upper line goes to the fronton's z plus a corner
    /// correction, the lower line to that z minus the fronton's posObjets and the correction. x =
    /// −posObjets / 2 centres the line on 0. Both this line and the fronton must have been built
    /// first, since both posObjets values are read.
    /// </summary>
    public void deplacePalissade()
    {

        float largeurFronton = frontonRef.posObjets;
        Vector3 posFronton = frontonRef.transform.position;

        bDeplacee = true;


        float posPoteauxObjetZ;


        float correctifASupprimerSiAnglesDansPalissade = 0;
        // Corner correction in metres: 1 for rounded corners, 1.1 for angle type 2, 0 without
        // corners. Example: a fronton at z = 5 with posObjets 20 and rounded corners puts the
        // upper line at 6 and the lower line at 5 − 20 − 1 = −16.
        if (Global.angleType > 0)
        {
            if (Global.angleType == 1)
            {
                correctifASupprimerSiAnglesDansPalissade = 1;
            }
            else
            {
                correctifASupprimerSiAnglesDansPalissade = 1.1f;
            }
            
        }



        if (ligneActu == 0)
        {
            posPoteauxObjetZ = posFronton.z + correctifASupprimerSiAnglesDansPalissade;

        }
        else
        {
            posPoteauxObjetZ = posFronton.z - largeurFronton - correctifASupprimerSiAnglesDansPalissade;
            majInfos();


        }
        gameObject.transform.position = new Vector3(-((posObjets / 2f)), gameObject.transform.position.y, posPoteauxObjetZ);

        majInfos();

        
        // The sensor containers are separate objects, so they are moved to the same z on their
        // own.
        deplaceBlocsCapteurs(posPoteauxObjetZ);

    }

    /// <summary>
    /// Skipped while Global.bRechargeUI is set. Otherwise it shows the length as posObjets plus 2 m
    /// plus 0.4 m for each goal with a side fill of 4. When the piste has PFLibre set, it also adds
    /// track and safety margins, writes the result to the UI and calls changerLongueurTerrain in
    /// centimetres. Without PFLibre, it only copies inputlLongueurPF into the labels.
    /// </summary>
    public void majInfos()
    {
        if (!Global.bRechargeUI)
        {
            float corectifGrilleAngle = 0;

            if (Global.butGaucheRemplissageCoteGauche == 4 || Global.butGaucheRemplissageCoteDroite == 4)
            {
                corectifGrilleAngle += 0.4f;
            }
            if (Global.butDroiteRemplissageCoteGauche == 4 || Global.butDroiteRemplissageCoteDroite == 4)
            {
                corectifGrilleAngle += 0.4f;
            }

            // Example: posObjets 26 with the Gauche goal filled on one side gives 26 + 2 + 0.4 =
            // 28.4 m.
            float LongueurFinale = posObjets + 2f + corectifGrilleAngle;
            

            GameObject.Find("ValueLongueur").GetComponent<Text>().text = LongueurFinale.ToString() + " m";
            GameObject.Find("CartoucheLongueurTerrain").GetComponent<Text>().text = "- " + LongueurFinale.ToString() + " m";

            piste scriptDePiste = FindObjectOfType(typeof(piste)) as piste;

            if (scriptDePiste.PFLibre)
            {
                if (scriptDePiste.nbCouloirs > 0)
                {
                    // Margins are stored in centimetres and divided by 100. With lanes and
                    // QuartOuDemi false, twice RayonPisteInfo is added. With QuartOuDemi true,
                    // twice the total lane width and twice the inner safety margin are added.
                    LongueurFinale += scriptDePiste.securiteAutourPiste * 2 / 100f;
                    if (!scriptDePiste.QuartOuDemi)
                    {
                        LongueurFinale += 2 * piste.RayonPisteInfo / 100f;
                    }
                    else
                    {
                        LongueurFinale += 2 * (scriptDePiste.nbCouloirs * scriptDePiste.largeurCouloirs / 100f);
                        LongueurFinale += 2 * (scriptDePiste.securiteInterieurPiste / 100f);

                    }
                }
                else
                {
                    LongueurFinale += scriptDePiste.securiteAutourPiste * 2 / 100f;
                }
                // Each active end hoop adds Global.espaceBasket once.
                if (Global.bPanierBasketDroite)
                {
                    LongueurFinale += Global.espaceBasket / 100f;
                }
                if (Global.bPanierBasketGauche)
                {
                    LongueurFinale += Global.espaceBasket / 100f;
                }
                GameObject.Find("inputlLongueurPF").GetComponent<InputField>().text = LongueurFinale.ToString();

                GameObject boite = GameObject.Find("ValueLongueurPF");
                if (boite != null)
                {
                    boite.GetComponent<Text>().text = LongueurFinale.ToString() + " m";
                }

                GameObject boite2 = GameObject.Find("CartoucheLongueurPF");
                if (boite2 != null)
                {
                    boite2.GetComponent<Text>().text = "- " + LongueurFinale.ToString() + " m";
                }


                // Metres are rounded to whole centimetres. With 28 m shown, no lanes and
                // securiteAutourPiste 200, the result is 28 + 4 = 32 m and changerLongueurTerrain
                // receives 3200.
                scriptDePiste.changerLongueurTerrain(int.Parse(Mathf.RoundToInt(LongueurFinale * 100f).ToString()));
            }
            else
            {
                // Without PFLibre, the labels mirror the text of the inputlLongueurPF InputField.
                string longueurPFString = GameObject.Find("inputlLongueurPF").GetComponent<InputField>().text;

               GameObject boite = GameObject.Find("ValueLongueurPF");
                if (boite != null)
                {
                    boite.GetComponent<Text>().text = longueurPFString + " m";
                }

                GameObject boite2 = GameObject.Find("CartoucheLongueurPF");
                if (boite2 != null)
                {
                    boite2.GetComponent<Text>().text = "- " + longueurPFString + " m";
                }
                
            }
        }

    }

    /// <summary>
    /// Linear search starting at index 1, matching the unused slot 0 of the cell arrays. Returns −1
    /// when the value is absent or present only at index 0.
    /// </summary>
    int IndexOfString(string[] arr, string value)
    {
        for (int i = 1; i < arr.Length; i++)
        {
            if (arr[i] == value)
                return i;
        }
        return -1;
    }



    //  modifications dynamiques
    // *************************


    public void switchBVolley(bool valeur)
    {
        // Each switch stores its setting in Global and rebuilds this line and then palissadeBas,
        // since both lines read the same flags.
        Global.bVolley = valeur;
        majLigne();
        palissadeBas.majLigne();

    }

    public void switchBButBresilienDroite(bool bEtat)
    {
        // Turning a Droite goal on also switches toggleHauteurPanierBasketButBrDroite0 on and
        // clears the Droite hoop and combine flags before the rebuild.
        if (bEtat)
        {
            toggleHauteurPanierBasketButBrDroite0.isOn = true;
            Global.bPanierBasketLateralDroite = false;
            Global.bCombineBresilienDroite = false;
        }

        Global.bButBresilienDroite = bEtat;


        
        majLigne();
        palissadeBas.majLigne();
    }

    public void switchBButBresilienGauche(bool bEtat)
    {
        if (bEtat)
        {
            toggleHauteurPanierBasketButBrGauche0.isOn = true;
            Global.bPanierBasketLateralGauche = false;
            Global.bCombineBresilienGauche = false;
        }

        Global.bButBresilienGauche = bEtat;
        majLigne();
        palissadeBas.majLigne();
    }

    public void switchBPanierBasketLateralGauche(bool bEtat)
    {
        Global.bPanierBasketLateralGauche = bEtat;
        Global.bCombineBresilienGauche = false;
        // Turning the hoop on restores the goal flag from the goal toggle: the goal is on when
        // toggleButBrGauche0 is off.
        if (bEtat)
        {
            Global.bButBresilienGauche = isButBrAffiche(toggleButBrGauche0);
        }

        majLigne();
        palissadeBas.majLigne();
    }

    public void switchBCombineLateralGauche(bool bEtat)
    {
        // Only clears the hoop flag when combine is switched on. Nothing is rebuilt here, so the
        // change appears at the next majLigne.
        if (bEtat)
        {
            Global.bPanierBasketLateralGauche = !bEtat;
        }
    }

    /// <summary>
    /// Acts only when bEtat is true: hoop and combine flags go off, the goal flag is read from the
    /// goal toggle, and both lines are rebuilt.
    /// </summary>
    public void razBPanierBasketLateralGauche(bool bEtat)
    {
        if (bEtat)
        {
            Global.bPanierBasketLateralGauche = !bEtat;
            Global.bCombineBresilienGauche = false;
            Global.bButBresilienGauche = isButBrAffiche(toggleButBrGauche0);

            majLigne();
            palissadeBas.majLigne();
        }
    }

    /// <summary>
    /// Returns true exactly when toggleTest is off.
    /// </summary>
    bool isButBrAffiche(Toggle toggleTest)   // si le toggle csh = 0 (vrai : en cas peut être de problème -ici seul probleme serait global.hauteurpanier defaut), bdroit : le retour est faux
    {

        if (!toggleTest.isOn)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void switchBPanierBasketLateralDroite(bool bEtat)
    {
        // Droite counterpart of switchBPanierBasketLateralGauche.
        Global.bPanierBasketLateralDroite = bEtat;
        Global.bCombineBresilienDroite = false;
        if (bEtat)
        {
            Global.bButBresilienDroite = isButBrAffiche(toggleButBrDroite0);
        }

        majLigne();
        palissadeBas.majLigne();
    }

    public void switchBCombineLateralDroite(bool bEtat)
    {
        if (bEtat)
        {
            Global.bPanierBasketLateralDroite = !bEtat;
        }
    }

    public void razBPanierBasketLateralDroite(bool bEtat)
    {
        if (bEtat)
        {
            Global.bPanierBasketLateralDroite = !bEtat;
            Global.bCombineBresilienDroite = false;
            Global.bButBresilienDroite = isButBrAffiche(toggleButBrDroite0);
            majLigne();
            palissadeBas.majLigne();
        }
    }

    /// <summary>
    /// The stored height is later used as a child index when hoop posts and goals are instantiated,
    /// and it is appended to butBresilien1m2 names.
    /// </summary>
    public void changeHauteurBPanierBasketLateralDroite(int iHauteur)
    {
        Global.hauteurPanierBasketLateralDroite = iHauteur;
        majLigne();
        palissadeBas.majLigne();
    }

    public void changeHauteurBPanierBasketLateralGauche(int iHauteur)
    {
        Global.hauteurPanierBasketLateralGauche = iHauteur;
        majLigne();
        palissadeBas.majLigne();
    }

    public void changeLargeurButBresilienDroite(int valeur)    // sur les deux palissades
    {
        // The width selects the goal prefab name and span size in setButsBresiliens and
        // setCasesButsBresiliens. 100, 101 and 200 have their own names; any other value gives a
        // 1m2 goal.
        Global.largeurButBresilienDroite = valeur;
        majLigne();
        palissadeBas.majLigne();
    }

    public void changeLargeurButBresilienGauche(int valeur)    // sur les deux palissades
    {
        Global.largeurButBresilienGauche = valeur;
        majLigne();
        palissadeBas.majLigne();
    }

    public void changeTypeGrilleGlobal(int typeG)  // sur les deux palissades
    {
        // Types 3 and above put the inox colour on matGrille only. Lower types give both materials
        // the palette colour selected in scriptCouleur.
        Global.typeGrille = typeG;


        if (typeG >= 3)
        {
            matGrille.color = Global.couleurInox;
            
        }
        else
        {
            matGrille.color = Global.tabCouleur[scriptCouleur.indiceCouleurGrilles];
            matGrilleHautBut.color = Global.tabCouleur[scriptCouleur.indiceCouleurGrilles];
        }






        // FindObjectsOfType returns active grille components across the whole scene, not just this
        // line's. Types 1, 2 and above 3 only swap meshes on level-1 non-rounded grilles. Types 0
        // and 3 swap meshes the same way and then call lancerChangeMateriau on every level-1
        // grille, rounded ones included.
        grille[] tabGrilles = FindObjectsOfType(typeof(grille)) as grille[];

        if ((Global.typeGrille > 0 && Global.typeGrille < 3) || (Global.typeGrille > 3))
        {
            foreach (grille elt in tabGrilles)
            {
                if (elt.niveau == 1)
                {
                    if (!elt.bAngleRond)
                    {
                        elt.changeMesh(-1);
                    }
                }
            }
        }
        else
        {
            foreach (grille elt in tabGrilles)
            {
                if (elt.niveau == 1)
                {
                    if (!elt.bAngleRond)
                    {
                        elt.changeMesh(-1);
                    }
                }

                if (elt.niveau == 1)
                {
                    elt.lancerChangeMateriau(Global.typeGrille);
                }
            }
        }


    }


    /// <summary>
    /// Stores the panel height for this line and re-enables this line's six ToggleHauteurPB
    /// toggles. It then rebuilds and re-places the line and applies the height to every level-1
    /// grille; corner grilles get it only when they belong to the line.
    /// </summary>
    public void changeHauteurGrilles(int iHauteur)
    {
        if (ligneActu == 0)
        {
            Global.hauteurCadresDefaut0 = iHauteur;
        }
        else if (ligneActu == 1)
        {
            Global.hauteurCadresDefaut1 = iHauteur;
        }


        // The toggle names join ligneActu with a suffix, so the upper line uses ToggleHauteurPB00,
        // ToggleHauteurPB00B, ToggleHauteurPB01 and so on up to ToggleHauteurPB04.
        GameObject.Find("ToggleHauteurPB" + ligneActu + "0").GetComponent<UnityEngine.UI.Toggle>().interactable = true;
        GameObject.Find("ToggleHauteurPB" + ligneActu + "0B").GetComponent<UnityEngine.UI.Toggle>().interactable = true;
        GameObject.Find("ToggleHauteurPB" + ligneActu + "1").GetComponent<UnityEngine.UI.Toggle>().interactable = true;
        GameObject.Find("ToggleHauteurPB" + ligneActu + "2").GetComponent<UnityEngine.UI.Toggle>().interactable = true;
        GameObject.Find("ToggleHauteurPB" + ligneActu + "3").GetComponent<UnityEngine.UI.Toggle>().interactable = true;
        GameObject.Find("ToggleHauteurPB" + ligneActu + "4").GetComponent<UnityEngine.UI.Toggle>().interactable = true;

        Toggle toggBasketGaucheGauche = GameObject.Find("ToggleBasketGauche1").GetComponent<UnityEngine.UI.Toggle>();
        Toggle toggBasketGaucheDroite = GameObject.Find("ToggleBasketGauche2").GetComponent<UnityEngine.UI.Toggle>();
        Toggle toggBasketDroiteGauche = GameObject.Find("ToggleBasketDroite1").GetComponent<UnityEngine.UI.Toggle>();
        Toggle toggBasketDroiteDroite = GameObject.Find("ToggleBasketDroite2").GetComponent<UnityEngine.UI.Toggle>();
        // The label colour of ToggleBasketGauche1 is saved and then written to all four hoop-side
        // labels after the optional majUIPanierBasketLateral call, so all four end up with that
        // colour.
        Color couleur = toggBasketGaucheGauche.GetComponentInChildren<Text>().color;

        // Height 3 switches the ToggleBasketDroite0 and ToggleBasketGauche0 toggles on.
        if (iHauteur == 3)
        {
            majUIPanierBasketLateral(true);
        }


        toggBasketGaucheGauche.GetComponentInChildren<Text>().color = couleur;
        toggBasketGaucheDroite.GetComponentInChildren<Text>().color = couleur;
        toggBasketDroiteGauche.GetComponentInChildren<Text>().color = couleur;
        toggBasketDroiteDroite.GetComponentInChildren<Text>().color = couleur;


        // The order matters: majLigne recreates the grilles, deplacePalissade re-centres the line,
        // and only then is the height applied to the children.
        majLigne();
        deplacePalissade();


        grille[] tabGrilles = gameObject.transform.GetComponentsInChildren<grille>();

        foreach (grille elt in tabGrilles)
        {

            if (elt.niveau == 1)
            {
                if (elt.bAngle)
                {
                    if (Global.bAnglesDansPalissade)
                    {
                        elt.changeHauteur(iHauteur, true);
                    }
                }
                else
                {
                    elt.changeHauteur(iHauteur, true);
                }
            }
        }
    }

    void majUIPanierBasketLateral(bool bEffacer)
    {
        Toggle nonPanier1 = GameObject.Find("ToggleBasketDroite0").GetComponent<UnityEngine.UI.Toggle>();
        Toggle nonPanier2 = GameObject.Find("ToggleBasketGauche0").GetComponent<UnityEngine.UI.Toggle>();
        nonPanier1.isOn = bEffacer;
        nonPanier2.isOn = bEffacer;
    }

    /// <summary>
    /// Applies a new corner type only if the displayed length, read back from ValueLongueur,
    /// reaches scriptPiste.checkLongueurMinButBr for that type. Otherwise it switches the toggle of
    /// the current type back on; indices 0, 1 and 2 match types 0, 1 and 2. Nothing happens when
    /// ValueLongueur is missing.
    /// </summary>
    public void changeTypeAngle(int valeur)
    {

        Toggle[] tb_toggle = new Toggle[3];


        tb_toggle[0] = GameObject.Find("ToggleDroit").GetComponent<UnityEngine.UI.Toggle>();
        tb_toggle[1] = GameObject.Find("ToggleArrondi").GetComponent<UnityEngine.UI.Toggle>();
        tb_toggle[2] = GameObject.Find("Toggle45").GetComponent<UnityEngine.UI.Toggle>();


        GameObject boite = GameObject.Find("ValueLongueur");

        if (boite != null)
        {
            // Drops the last two characters, the " m" suffix appended by majInfos, so "28.4 m"
            // becomes 28.4.
            float temporaireVerifParametre = float.Parse(boite.GetComponent<Text>().text.Substring(0, boite.GetComponent<Text>().text.Length - 2));


            if (temporaireVerifParametre / 1f >= scriptPiste.checkLongueurMinButBr(valeur))
            {
                Global.angleType = valeur;

                majLigne();

                palissadeBas.majLigne();
            }
            else
            {
                tb_toggle[Global.angleType].isOn = true;
            }
        }


    }


    void calculeAccessoires(bool bReconstruitLigne)  // calcule les emplacements possibles pour les accessoires et enregistre le résultat dans trois tableaux de position 1, 2, 3
    {
        // Panels are filled first, because the slot tests read the final grille names in
        // tabConstruction.
        remplirIntervalles();
        // a two-case gap has cleared the line (remplirIntervalles): nothing to place or build
        if (tabBase[1] == null)
        {
            return;
        }

        // Candidate centres are the odd cells from 3 up to below nbCases − 2, that is the poteau
        // grid; each one is tested for all three widths.
        for (int i = 3; i < nbCases - 2; i += 2)
        {
            setTabObjetsBase(i, tabAccessoires1m, 1);
            setTabObjetsBase(i, tabAccessoires2m, 2);
            setTabObjetsBase(i, tabAccessoires3m, 3);
        }          // étape de transfert de données


        // Only setCasesAngles passes true. The overlay path in creerTableaux passes false, so no
        // second set of objects is created.
        if (bReconstruitLigne)
        {
            construireLigne();
        }
            

    }

    /// <summary>
    /// Writes "OK" into tableau[cle] when an accessory of largeurAccessoire metres may be centred
    /// on cell cle; any failed test returns without a mark. Generic tests on tabObjetsBase come
    /// first: the cells under the accessory must be free, there must be no neighbouring object
    /// other than a corner, and no goal may be close. Width-specific tests on tabConstruction
    /// follow.
    /// </summary>
    void setTabObjetsBase(int cle, string[] tableau, int largeurAccessoire)   // utilisée pour calculer les emplacements de chaque accessoires
    {

        // conditions sur les intervalles de part et d'autre sur une valeur nulle
        // la largeur de la palissade est prise en compte


        if ((cle + (2 * largeurAccessoire - 1)) <= (nbCases - 1) && (cle - (2 * largeurAccessoire - 1)) >= 1)
        {

            // The accessory covers cells cle − (2w − 1) up to cle + (2w − 1), with the upper end
            // excluded. For w = 1 and cle = 11 these are cells 10 and 11; for w = 3 around 21 they
            // are cells 16 to 25. All of them must be empty in tabObjetsBase.
            for (int i = (cle - (2 * largeurAccessoire - 1)); i < (cle + (2 * largeurAccessoire - 1)); i++)
            {

                if (tabObjetsBase[i] != null)
                {
                    return;
                }
            }
        }
        else
        {
            return;
        }




        // The cells 2w + 2 away on each side (15 and 7 for w = 1, cle = 11) must be empty or hold
        // a corner entry.
        if ((cle + (2 * largeurAccessoire + 2)) <= nbCases)
        {
            if (tabObjetsBase[(cle + (2 * largeurAccessoire + 2))] != null)
            {
                if (!tabObjetsBase[(cle + (2 * largeurAccessoire + 2))].Contains("Angle"))
                {
                    return;
                }
            }
        }
        if ((cle - (2 * largeurAccessoire + 2)) >= 1)
        {
            if (tabObjetsBase[(cle - (2 * largeurAccessoire + 2))] != null)
            {
                if (!tabObjetsBase[(cle - (2 * largeurAccessoire + 2))].Contains("Angle"))
                {
                    return;
                }
            }
        }


        if (cle < 3 || cle > nbCases - 3)
        {
            return;
        }




        // The goal check scans even cells from cle − (2w + 3) to cle − 3 and from cle + 3 to cle +
        // (2w + 3). For w = 1 and cle = 11 these are 6, 8, 14 and 16; any name containing butBr
        // there rejects the slot.
        for (int i = cle - (2 * largeurAccessoire + 3); i <= cle - 3; i += 2)
        {

            if (i >= 1)
            {
                if (tabObjetsBase[i] != null)
                {
                    if (tabObjetsBase[i].Contains("butBr"))
                    {
                        return;
                    }
                }
            }
        }


        for (int i = cle + 3; i <= cle + (2 * largeurAccessoire + 3); i += 2)
        {

            if (i <= nbCases - 1)
            {
                if (tabObjetsBase[i] != null)
                {
                    if (tabObjetsBase[i].Contains("butBr"))
                    {
                        return;
                    }
                }
            }
        }


        //air de jeu en 1m
        if (largeurAccessoire == 1)
        {
            if (tabConstruction[cle] == null)
            {
                return;
            }

            string objetPF;

            // For cle = 3, the cell four to the left would be out of range, so cell 1 is used in
            // its place.
            if (cle == 3)
            {
                objetPF = tabConstruction[1];
            }
            else
            {
                objetPF = tabConstruction[cle - (2 * largeurAccessoire + 2)];
            }

            if (cle + 4 > tabConstruction.Length)
            {
                return;
            }


            if (Global.angleType == 0)
            {
                if (cle + 3 > tabConstruction.Length)
                {
                    return;
                }

                if (cle == 3)
                {
                    return;
                }
            }


            // The grille1m55 test has to be separate, because "grille1m55" also contains
            // "grille1m".
            if (!tabConstruction[cle].Contains("grille1m") && !tabConstruction[cle].Contains("grille2m"))
            {
                return;
            }




            if (tabConstruction[cle].Contains("grille1m55"))
            {
                return;
            }
            // Inside a 2 m panel, a 1 m accessory may not sit at the centre. With posts at 5 and
            // 13, cle = 9 sees poteau cells at both 5 and 13 and is rejected, while 7 and 11 pass
            // this test.
            if (tabConstruction[cle].Contains("grille2m"))
            {
                if (objetPF.Contains("poteau") || objetPF.Contains("Angle"))
                {
                    if (tabConstruction[cle + (2 * largeurAccessoire + 2)].Contains("poteau") || tabConstruction[cle + 4].Contains("Angle"))
                    {
                        return;
                    }
                }
            }

            //air de jeu en 2m    
        }

        // A 2 m accessory must sit exactly at the centre of a 2 m panel, where cle − 4 and cle + 4
        // are both poteau cells, for example cle = 9 between posts 5 and 13. With square ends, cle
        // = 5 is excluded.
        if (largeurAccessoire == 2)
        {
            if (tabConstruction[cle] == null)
            {
                return;
            }
            if (!tabConstruction[cle].Contains("grille2m"))
            {
                return;
            }

            if (Global.angleType == 0)
            {
                if (cle + 6 > tabConstruction.Length)
                {
                    return;
                }

                if (cle == 5)
                {
                    return;
                }
            }


            if (tabConstruction[cle].Contains("grille2m"))
            {
                if (!tabConstruction[cle - 4].Contains("poteau") || !tabConstruction[cle + 4].Contains("poteau"))
                {
                    return;
                }
            }


            // air de jeu en 3m
        }

        // A 3 m accessory must straddle the post between two 2 m panels, off-centre. With grille2m
        // at 6–12 and 14–20 and a post at 13, cle = 11 passes: cells 7 and 15 are grille2m, and
        // beyond the post at 13 lies grille2m at 15. cle = 9 fails because 5 and 13 are both
        // posts.
        if (largeurAccessoire == 3)  // 1m90
        {
            if (tabConstruction[cle] == null)
            {
                return;
            }

            if ((cle - 4) < 1)
            {
                return;
            }




            if ((cle + 4) > tabConstruction.Length)
            {
                return;
            }

            if (!tabConstruction[cle].Contains("grille2m"))
            {
                return;
            }
            if (tabConstruction[cle].Contains("grille2m"))
            {
                if ((tabConstruction[cle - 4].Contains("poteau")) && (tabConstruction[cle + 4].Contains("poteau")))
                {
                    return;
                }
            }
            if (tabConstruction[cle + (2)].Contains("poteau") && (!tabConstruction[cle + 4].Contains("grille2m")))
            {
                return;
            }


            if (Global.angleType == 0)
            {
                if (cle + 9 > tabConstruction.Length)
                {
                    return;
                }
                if (cle == 7)
                {
                    return;
                }
            }



            if (tabConstruction[cle - (2)].Contains("poteau") && (!tabConstruction[cle - 4].Contains("grille2m")))
            {
                return;
            }

        }

        tableau[cle] = "OK";
    }

    /// <summary>
    /// Two paths. Poubelle, Velo and Banc objects are placed freely at the cell position without
    /// touching tabConstruction. Any other name becomes an overlay of cells plus two end posts,
    /// which goes through RazLigne and creerTableaux to setAccessoire, where the panels are
    /// swapped.
    /// </summary>
    public void ajoutAccessoire(string nomAccessoire, int position)
    {
        if (ligneActu == 0)
        {
            // Only the upper line sets this flag, which construireLigne reads at its end.
            bInsertAccessoire = true;
        }

        if (nomAccessoire.Contains("Poubelle") || nomAccessoire.Contains("Velo") || nomAccessoire.Contains("Banc"))
        {
            int nb = 0;
            // Counts grille1m55 panels left of the position and skips the rest of each panel's
            // cells, because the object is shifted by 0.05 m per such panel further down.
            for (int i = 1; i < position - 1; i++)
            {
                if (tabConstruction[i].Contains("grille1m55"))
                {
                    i += 5;
                    nb += 1;
                }
            }



            if (ligneActu == 0)
            {
                // The line keeps the larger of its current depth and the accessoirePoubelle depth;
                // that depth is used for all three kinds.
                Global.accessoireDepassePisteHaut = Mathf.Max(Global.accessoireDepassePisteHaut, int.Parse(Global.profondeurObjets["accessoirePoubelle"].ToString()));
            }
            else
            {
                Global.accessoireDepassePisteBas = Mathf.Max(Global.accessoireDepassePisteBas, int.Parse(Global.profondeurObjets["accessoirePoubelle"].ToString()));
            }
            countNbPoubelles += 1;



            // Converts the cell to metres: cell 41 lies (41 − 1) / 4 = 10 m from the line start.
            // With two grille1m55 panels before it and angle type 2, it ends at 10 + 0.1 + 0.1 =
            // 10.2 m.
            float endroitPalissade = (position - 1) / 4f;
            int linversion;
            if (nomAccessoire.Contains("Poubelle"))
            {
                linversion = -90;
            }
            else
            {
                linversion = 0;
            }





            GameObject objet;
            objet = (GameObject)Instantiate(Resources.Load("objets/" + nomAccessoire), new Vector3(endroitPalissade, 0, 0), Quaternion.Euler(linversion, 0, 0));


            objet.transform.parent = gameObject.transform;
            Global.ChangeLayers(objet, "Palissades");



            float correctifPossilbeDansAngleRond = 0;


            if(Global.angleType == 2)
            {
                correctifPossilbeDansAngleRond = 0.1f;
            }

            // z is 0.8 on the upper line and 0.8 − 1.6 = −0.8 on the lower line, so the object
            // stands on opposite sides for the two lines.
            objet.transform.localPosition = new Vector3(endroitPalissade + ((float)nb * 0.05f) + correctifPossilbeDansAngleRond, 0, 0.8f - ((float)ligneActu * 1.6f));


            if (ligneActu == 1)
            {
                if (nomAccessoire.Contains("Banc"))
                {
                    objet.transform.localRotation = Quaternion.Euler(0, 180, 0);
                }

            }



            objet.GetComponent<accessoires>().indicePos = position;  // inidice de la grille parente accessoire
            objet.GetComponent<accessoires>().nomAccessoire = nomAccessoire;
            // These objects are recorded only in tabAccessoiresAssisDebout, by their position.
            tabAccessoiresAssisDebout[position] = nomAccessoire;

            // Without PFLibre, both frontons are rebuilt before the piste; with it, only the
            // piste.
            if (!scriptPiste.PFLibre)
            {
                frontonRef.majLigne();
                frontonRefGauche.majLigne();
                scriptPiste.construirePiste();
            }
            else
            {
                scriptPiste.construirePiste();
            }




        }
        else
        {
            // The PMR depth replaces the line's value instead of taking the maximum.
            if (nomAccessoire.Contains("PMR"))
            {
                if (ligneActu == 0)
                {
                    Global.accessoireDepassePisteHaut = int.Parse(Global.profondeurObjets["accessoirePMR"].ToString());
                }
                else
                {
                    Global.accessoireDepassePisteBas = int.Parse(Global.profondeurObjets["accessoirePMR"].ToString());
                }
                countNbPMR += 1;
            }


            string[] tempTabAccessoiresConstruction = new string[nbCases + 1];
            // Size in whole metres: 100 → 1, 300 → 3.
            int lieCorectifXObjet = int.Parse(Global.tailleObjets[nomAccessoire].ToString()) / 100;

            // Cells position − (2m − 1) to position + (2m − 1) take the name: 10 to 12 for a 1 m
            // accessory at 11, and 16 to 26 for a 3 m one at 21.
            for (int i = position - (2 * lieCorectifXObjet - 1); i < position + (2 * lieCorectifXObjet); i++)
            {
                tempTabAccessoiresConstruction[i] = nomAccessoire;
            }

            positionInterAccessoire = position;
            // The end posts at position ∓ 2m (9 and 13 in the 1 m example) become poteauBasket
            // when they fall on the cell of an active hoop, and poteau1 otherwise.
            if ((position - (2 * lieCorectifXObjet)) != case25 && (position - (2 * lieCorectifXObjet)) != case75)
            {
                tempTabAccessoiresConstruction[position - (2 * lieCorectifXObjet)] = "poteau1";
            }
            else
            {
                if (Global.bPanierBasketLateralGauche && (position - (2 * lieCorectifXObjet)) == case25)
                {
                    tempTabAccessoiresConstruction[position - (2 * lieCorectifXObjet)] = "poteauBasket";
                }
                else
                {
                    tempTabAccessoiresConstruction[position - (2 * lieCorectifXObjet)] = "poteau1";
                }


                if (Global.bPanierBasketLateralDroite && (position - (2 * lieCorectifXObjet)) == case75)
                {
                    tempTabAccessoiresConstruction[position - (2 * lieCorectifXObjet)] = "poteauBasket";
                }
                else if ((position - (2 * lieCorectifXObjet)) == case75)
                {
                    tempTabAccessoiresConstruction[position - (2 * lieCorectifXObjet)] = "poteau1";
                }
            }


            if ((position + (2 * lieCorectifXObjet)) != case25 && (position + (2 * lieCorectifXObjet)) != case75)
            {
                tempTabAccessoiresConstruction[position + (2 * lieCorectifXObjet)] = "poteau1";
            }
            else
            {
                if (Global.bPanierBasketLateralGauche && (position + (2 * lieCorectifXObjet)) == case25)
                {
                    tempTabAccessoiresConstruction[position + (2 * lieCorectifXObjet)] = "poteauBasket";
                }
                else
                {
                    tempTabAccessoiresConstruction[position + (2 * lieCorectifXObjet)] = "poteau1";
                }

                if (Global.bPanierBasketLateralDroite && (position + (2 * lieCorectifXObjet)) == case75)
                {
                    tempTabAccessoiresConstruction[position + (2 * lieCorectifXObjet)] = "poteauBasket";
                }
                else if ((position + (2 * lieCorectifXObjet)) == case75)
                {
                    tempTabAccessoiresConstruction[position + (2 * lieCorectifXObjet)] = "poteau1";
                }
            }

            // nomInterAccessoire has to be set before RazLigne, so that creerTableaux takes the
            // setAccessoire branch.
            positionInterAccessoire = position;
            nomInterAccessoire = nomAccessoire;

            RazLigne(tempTabAccessoiresConstruction);
        }
    }

    /// <summary>
    /// Uses the previous layout, still in tabConstruction, to find the grille object(s) under the
    /// new accessory, and lets supprimerGrille replace them. It then copies every overlay cell into
    /// tabConstruction and tabObjetsBase. grilleNext tells insererAccessoire where a leftover 1 m
    /// panel goes: 1 for towards higher cells, −1 for towards lower cells, 0 for none.
    /// </summary>
    void setAccessoire()
    {
            if (nomInterAccessoire != "")
            {
                int iLargAcc = 1;

                // The width comes from the name: 3m gives 3, otherwise 2m gives 2, otherwise 1.
                if (nomInterAccessoire.Contains("3m"))
                {
                    iLargAcc = 3;
                }
                else if (nomInterAccessoire.Contains("2m"))
                {
                    iLargAcc = 2;
                }

                int indiceGrilleSuppr = 0;
                int indice2eGrilleSuppr = -1;
                int grilleNext = 0;


                // Panels are found by their first cell; a 1 m panel holding the accessory starts
                // at position − 1. In a 2 m panel between posts 5 and 13, position 7 (post at
                // position − 2) removes the panel starting at 6 and adds a 1 m panel after the
                // accessory. Position 11 (post at 13) removes the same panel, found as 11 − 5 = 6,
                // and adds the 1 m panel before it.
                if (iLargAcc == 1)
                {
                    if (!tabConstruction[positionInterAccessoire].Contains("2m"))
                    {
                        indiceGrilleSuppr = positionInterAccessoire - 1;

                    }
                    else
                    {
                        if (tabConstruction[positionInterAccessoire + 2].Contains("poteau"))
                        {
                            indiceGrilleSuppr = positionInterAccessoire - 5;
                            grilleNext = -1;
                        }
                        else if (tabConstruction[positionInterAccessoire - 2].Contains("poteau"))
                        {
                            indiceGrilleSuppr = positionInterAccessoire - 1;
                            grilleNext = 1;
                        }
                    }
                    supprimerGrille(indiceGrilleSuppr, grilleNext, indice2eGrilleSuppr);
                }
                else if (iLargAcc == 2)
                {
                    // A 2 m accessory at the centre of a 2 m panel: position 9 removes the panel
                    // at 6 and adds nothing back.
                    if (tabConstruction[positionInterAccessoire].Contains("2m"))
                    {
                        indiceGrilleSuppr = positionInterAccessoire - 3;
                        grilleNext = 0;
                    }
                    supprimerGrille(indiceGrilleSuppr, grilleNext, indice2eGrilleSuppr);
                }
                else if (iLargAcc == 3)
                {
                    // A 3 m accessory across two 2 m panels (6–12 and 14–20, post at 13): position
                    // 11 removes 6 and 14 and adds a 1 m panel after the accessory; position 15
                    // removes 14 and 6 and adds it before.
                    if (tabConstruction[positionInterAccessoire].Contains("2m"))
                    {
                        if (tabConstruction[positionInterAccessoire + 2].Contains("poteau"))
                        {
                            indiceGrilleSuppr = positionInterAccessoire - 5;
                            indice2eGrilleSuppr = positionInterAccessoire + 3;
                            grilleNext = 1;
                        }
                        else if (tabConstruction[positionInterAccessoire - 2].Contains("poteau"))
                        {
                            indiceGrilleSuppr = positionInterAccessoire - 1;
                            indice2eGrilleSuppr = positionInterAccessoire - 9;
                            grilleNext = -1;
                        }
                    }
                    supprimerGrille(indiceGrilleSuppr, grilleNext, indice2eGrilleSuppr);
                }



            }

            // This copy runs even when no accessory is pending, so an overlay always lands in
            // tabConstruction. The last slot is skipped, as in creerTableaux.
            for (int i = 1; i < (tabAccessoiresConstruction.Length-1); i++)
            {
                if (tabAccessoiresConstruction[i] != null)
                {
                    tabConstruction[i] = tabAccessoiresConstruction[i];
                    tabObjetsBase[i] = tabAccessoiresConstruction[i];

                }
            }
    }

    void insererPoteauExtremiteAccessoires1mEt3m(int indicePot)
    {
        poteau potParent = new poteau();
    }

    /// <summary>
    /// Looks among this line's grille components for the panel whose indice equals indice and, if
    /// given, the one matching indice2eGrille. Once all are found, it destroys their parent objects
    /// (with two panels, also the post between them) and calls insererAccessoire at the first
    /// panel's position. If a panel is never found, nothing is removed or inserted.
    /// </summary>
    void supprimerGrille(int indice, int grilleNext, int indice2eGrille)
    {


        int iTemp = 0;
        int nbGrillesATrouver = 1;
        bool bGrille1 = false;
        bool bGrille2 = false;

        Vector3 posGrille = new Vector3(0, 0, 0);
        Vector3 posGrille2 = new Vector3(0, 0, 0);
        
        GameObject objetGrille = null;
        GameObject objetGrille2 = null;

        // nbGrillesATrouver is the number of panels that have to be found before anything is destroyed: two
        // for a 3 m accessory that spans two panels, one otherwise.
        if(indice2eGrille != -1){
            nbGrillesATrouver = 2;
       }






        foreach (grille laGrille in gameObject.GetComponentsInChildren<grille>())
        {
            if (laGrille.indice == indice)
            {

                if (!bGrille1)
                {
                    posGrille = laGrille.transform.parent.position;
                    iTemp += 1;
                    bGrille1 = true;


                    if (indice2eGrille != -1)
                    {

                        // When the first panel found is the higher one (14, with 6 as the second),
                        // the stored position moves 2 m back, so posGrille refers to the lower
                        // panel.
                        if ((indice - indice2eGrille) < 0)
                        {

                            posGrille.x += 0;
                        }
                        else
                        {
                            posGrille.x -= 2;
                        }
                    }

                    if (iTemp < nbGrillesATrouver)
                    {
                        objetGrille = laGrille.transform.parent.gameObject;
                    }
                    else
                    {
                        Destroy(laGrille.transform.parent.gameObject);
                        if (objetGrille2 != null)
                        {
                            Destroy(objetGrille2);
                            // The shared post sits one cell before the higher panel: panels 6 and
                            // 14 give post 13.
                            int indicePot = Mathf.Max(indice, indice2eGrille)-1;
                            supprimerPoteauAccessoire3m(indicePot);
                        }
                        insererAccessoire(posGrille, grilleNext, indice);
                        return; // on ajoute aussi le reste du bazar


                    }
                }
            }
            else if (laGrille.indice == indice2eGrille)
            {

                if (!bGrille2)
                {
                    posGrille2 = laGrille.transform.parent.position;
                    iTemp += 1;
                    bGrille2 = true;

                    if (iTemp < nbGrillesATrouver)
                    {
                        objetGrille2 = laGrille.transform.parent.gameObject;
                    }
                    else
                    {
                        Destroy(laGrille.transform.parent.gameObject);
                        if (objetGrille != null)
                        {
                            Destroy(objetGrille);
                            

                        }
                        
                            
                        int indicePot = Mathf.Max(indice, indice2eGrille) - 1;
                        supprimerPoteauAccessoire3m(indicePot);

                        insererAccessoire(posGrille, grilleNext, indice);
                        return; // on ajoute aussi le reste du bazar
                    }
                }
            }
        }
    }

    /// <summary>
    /// Destroys the first poteau child with the given indice and stops; nothing happens when none
    /// matches.
    /// </summary>
    void supprimerPoteauAccessoire3m(int indice)
    {

        foreach (poteau lePoteau in gameObject.GetComponentsInChildren<poteau>())
        {
            if (lePoteau.indice == indice)
            {
                Destroy(lePoteau.gameObject);
                return;

            }
        }

    }


    /// <summary>
    /// Instantiates the pending accessory at the removed panel's position, shifted 1 m along x when
    /// the leftover panel goes before it. It sets the cell index, pare-filet and mask state,
    /// per-line orientation and the children shown for the frame height. A leftover panel is added
    /// through inserererGrilleAccessoire, then the pending state is cleared and both frontons are
    /// rebuilt.
    /// </summary>
    void insererAccessoire(Vector3 posGrille, int grilleNext, int indice)
    {
        int changeEspace = 0;
        if (grilleNext == -1)
        {
            changeEspace = 1;
        }

        GameObject objet;
        objet = (GameObject)Instantiate(Resources.Load("objets/" + nomInterAccessoire), new Vector3(posGrille.x + changeEspace, 0, posGrille.z), Quaternion.Euler(-90, 180, 0));
        objet.transform.parent = gameObject.transform;
        Global.ChangeLayers(objet, "Palissades");

        // Width in centimetres; 300 marks the variant that keeps child 1 hidden at heights of 3 or
        // more.
        int largeurAccessoire = int.Parse(Global.tailleObjets[nomInterAccessoire].ToString());
        float correctifEntreAccessoires = largeurAccessoire * 0.01f;


        objet.GetComponent<accessoires>().indicePos = positionInterAccessoire;  // inidice de la grille parente accessoire
        objet.GetComponent<accessoires>().nomAccessoire = nomInterAccessoire;




        objet.GetComponent<accessoires>().majPareFilet();
        int hauteurPareB = Global.hauteurPareBallonDefaut0;
        if (ligneActu == 1)
        {
            hauteurPareB = Global.hauteurPareBallonDefaut1;
        }


        if (hauteurPareB > 0)
        {
            objet.GetComponent<accessoires>().affMasqueAttaches(true);
        }
        else
        {
            objet.GetComponent<accessoires>().affMasqueAttaches(false);
        }




        if (!nomInterAccessoire.Contains("PMR"))  // accessoires qui ne sont pas des PMR
        {
            if (ligneActu == 0)
            {
                // Upper-line non-PMR accessories are mirrored through a negative y scale rather
                // than turned.
                objet.transform.localScale = new Vector3(1, -1, 1);
            }



            if (nomInterAccessoire.Contains("Portail"))
            {


                if (ligneActu == 0)
                {
                    // The frame grille under child 2 gets the line index and the same grille-type
                    // split as in changeTypeGrilleGlobal: a mesh swap for types 1, 2 and above 3,
                    // lancerChangeMateriau otherwise.
                    grille parentCadre = objet.transform.GetChild(2).GetChild(0).GetComponent<grille>();

                    if (parentCadre != null)
                    {
                        parentCadre.palissadeFronton = ligneActu;

                        if ((Global.typeGrille > 0 && Global.typeGrille < 3) || (Global.typeGrille > 3))             // ajout métal jeté 2
                        {
                            parentCadre.changeMesh(-1);
                        }
                        else
                        {
                            parentCadre.lancerChangeMateriau(Global.typeGrille);

                        }
                    }


                    // Height 2 shows only child 1. Height 3 or more hides child 0 and shows child
                    // 2, plus child 1 unless the accessory is 300 cm wide. Height 1 keeps the
                    // prefab's defaults.
                    if (Global.hauteurCadresDefaut0 == 2)
                    {

                        objet.transform.GetChild(0).gameObject.SetActive(false);
                        objet.transform.GetChild(1).gameObject.SetActive(true);
                        objet.transform.GetChild(2).gameObject.SetActive(false);

                    }
                    else if (Global.hauteurCadresDefaut0 >= 3)
                    {

                        objet.transform.GetChild(0).gameObject.SetActive(false);

                        if (largeurAccessoire == 300)
                        {
                            objet.transform.GetChild(1).gameObject.SetActive(false);
                            objet.transform.GetChild(2).gameObject.SetActive(true);
                        }
                        else
                        {

                            objet.transform.GetChild(1).gameObject.SetActive(true);
                            objet.transform.GetChild(2).gameObject.SetActive(true);
                        }
                    }
                }
                else   // ligneActu == 1
                {
                    grille parentCadre = objet.transform.GetChild(2).GetComponentInChildren<grille>();

                    if (parentCadre != null)
                    {
                        parentCadre.palissadeFronton = ligneActu;

                        if ((Global.typeGrille > 0 && Global.typeGrille < 3) || (Global.typeGrille > 3))             // ajout métal jeté 2
                        {
                            parentCadre.changeMesh(-1);
                        }
                        else
                        {
                            parentCadre.lancerChangeMateriau(Global.typeGrille);
                        }
                    }

                    if (Global.hauteurCadresDefaut1 == 2)
                    {
                        objet.transform.GetChild(0).gameObject.SetActive(false);
                        objet.transform.GetChild(1).gameObject.SetActive(true);
                        objet.transform.GetChild(2).gameObject.SetActive(false);
                    }
                    else if (Global.hauteurCadresDefaut1 >= 3)
                    {

                        objet.transform.GetChild(0).gameObject.SetActive(false);

                        if (largeurAccessoire == 300)
                        {
                            objet.transform.GetChild(1).gameObject.SetActive(false);
                            objet.transform.GetChild(2).gameObject.SetActive(true);
                        }
                        else
                        {

                            objet.transform.GetChild(1).gameObject.SetActive(true);
                            objet.transform.GetChild(2).gameObject.SetActive(true);
                        }
                    }
                }

            }



        }
        else           // les accessoires PMR
        {
            grille parentCadre = objet.transform.GetChild(2).transform.GetChild(0).GetComponent<grille>();

            if (parentCadre != null)
            {
                parentCadre.palissadeFronton = ligneActu;

                if ((Global.typeGrille > 0 && Global.typeGrille < 3) || (Global.typeGrille > 3))             // ajout métal jeté 2
                {
                    parentCadre.changeMesh(-1);
                }
                else
                {
                    parentCadre.lancerChangeMateriau(Global.typeGrille);
                }
            }

            // Lower-line PMR objects get the local rotation (−90, 0, 0). PMR22 on the lower line,
            // and other PMR names on the upper line, are also moved by their own size from the
            // panel position.
            if (ligneActu == 1)
            {
                if(nomInterAccessoire.Contains("PMR22"))
                {
                    objet.transform.position = new Vector3(posGrille.x + (correctifEntreAccessoires), 0, posGrille.z);
                    objet.transform.localRotation = Quaternion.Euler(-90, 0, 0);
                }
                else
                {
                    objet.transform.localRotation = Quaternion.Euler(-90, 0, 0);
                }



                if(Global.hauteurCadresDefaut1 == 2)
                {
                    objet.transform.GetChild(2).gameObject.SetActive(false);
                }
                else if(Global.hauteurCadresDefaut1 >= 3)
                {
                    objet.transform.GetChild(2).gameObject.SetActive(true);

                }

            }
            else   // (ligneActu == 0)
            {
                if (!nomInterAccessoire.Contains("PMR22"))
                {
                    objet.transform.position = new Vector3(posGrille.x + (correctifEntreAccessoires), 0, posGrille.z);
                }
                if (Global.hauteurCadresDefaut0 == 2)
                {
                    objet.transform.GetChild(2).gameObject.SetActive(false);
                }
                else if (Global.hauteurCadresDefaut0 >= 3)
                {
                    objet.transform.GetChild(2).gameObject.SetActive(true);

                }
            }

        }









        // grilleNext 0 means the accessory took up the removed panels exactly.
        if (grilleNext != 0)
        {
            inserererGrilleAccessoire(posGrille, grilleNext, indice, largeurAccessoire, objet.GetComponent<accessoires>());
        }

        // With the pending name cleared, the next overlay rebuild goes through majLigne again.
        nomInterAccessoire = "";
        positionInterAccessoire = 0;
        frontonRef.majLigne();
        frontonRefGauche.majLigne();
    }

    /// <summary>
    /// Adds a grille1m panel and a poteau1 post next to an accessory that took only part of the
    /// removed space, and gives each its cell index. With nextGrille 1 they follow the accessory:
    /// from panel 6, a 1 m accessory gets post 9 and panel 10, and a 3 m one gets post 17 and panel
    /// 18. Otherwise they come first: panel at 6, post at 9, accessory from 10.
    /// </summary>
    void inserererGrilleAccessoire(Vector3 posGrille, int nextGrille, int indice, int largeurAccessoire, accessoires AccessoireInsere)
    {
        int changementPos = 0;
        int indiceGrille = indice;
        int indicePoteau = indice;
        int indicePoteauAcc = indice;   // pour définir quel poteau supprimer dans le cas d'une grille à supprimer



        if (nextGrille == 1)
        {
            if (largeurAccessoire == 100)
            {
                changementPos = 1;
                indiceGrille = indiceGrille + 4;
                indicePoteauAcc = indicePoteauAcc + 3;
            }
            else if (largeurAccessoire == 300)
            {
                changementPos = 3;
                indiceGrille = indiceGrille + 3 + 8 + 1;
                indicePoteauAcc = indicePoteauAcc + 11;
            }
        }
        else
        {
            if (largeurAccessoire == 100)
            {

                indicePoteau = indicePoteau + 4;
                indicePoteauAcc = indicePoteauAcc + 3;
            }
            else if (largeurAccessoire == 300)
            {
                indiceGrille = indiceGrille - 8;
                indicePoteau = indicePoteau - 4;
                indicePoteauAcc = indicePoteauAcc - 5;
            }
        }


        // The accessory's indicePos is replaced by its own first cell: 6 when the panel follows
        // it, 10 when the panel comes before it in the examples above.
        AccessoireInsere.indicePos = indicePoteau;

        GameObject objet;
        objet = (GameObject)Instantiate(Resources.Load("objets/" + "grille1m"), new Vector3(posGrille.x + changementPos, 0, posGrille.z), Quaternion.Euler(-90, 180, 0));
        objet.transform.parent = gameObject.transform;
        Global.ChangeLayers(objet, "Palissades");

        grille laGrille = objet.GetComponentInChildren<grille>();
        laGrille.indice = indiceGrille;
        laGrille.palissadeFronton = ligneActu;
        laGrille.initGrille(true, 0);
        laGrille.majPareFilet();








        if((Global.typeGrille > 0 && Global.typeGrille < 3) || (Global.typeGrille > 3))             // ajout métal jeté 2
        {
            laGrille.changeMesh(-1);
        }
        else
        { 
            laGrille.lancerChangeMateriau(Global.typeGrille);
        }


        // The post stands 1 m after a leading panel, or right at the accessory's end (x +
        // changementPos) when the panel follows.
        float largCorrectifX;
        if (nextGrille != 1)
        {
            largCorrectifX = 1;
        }
        else
        {
            largCorrectifX = 0;
        }

        objet = (GameObject)Instantiate(Resources.Load("objets/" + "poteau1"), new Vector3(posGrille.x + changementPos + largCorrectifX, 0, posGrille.z), Quaternion.Euler(-90, 180, 0));
        objet.transform.parent = gameObject.transform;
        Global.ChangeLayers(objet, "Palissades");

        poteau lePoteau = objet.GetComponentInChildren<poteau>();
        lePoteau.indice = indicePoteauAcc;
        lePoteau.palissadeFronton = ligneActu;





        // Posts taller than 1 get a quarter-turn whose sign depends on the line.
        if (lePoteau.taille > 1)
        {
            if (ligneActu == 1)
            {
                objet.transform.Rotate(0, 0, 90);
            }
            else
            {
                objet.transform.Rotate(0, 0, -90);
            }

        }
        lePoteau.iDernierPremier = 0;

    }

    // suppression d'un accessoire avec bouton suppr.
    public void suppressionAccessoire(string nomAccessoire, int position)
    {
        // tempTabAccessoiresConstruction refers to the same array as the field, not a copy, so the
        // cells nulled below are what RazLigne passes on; with no pending name, creerTableaux then
        // rebuilds the line through majLigne.
        string[] tempTabAccessoiresConstruction = tabAccessoiresConstruction;

        if (nomAccessoire.Contains("PMR"))
        {
            countNbPMR -= 1;
            // When the last PMR object goes, the line's depth falls back to the accessoirePoubelle
            // depth if Poubelle-type objects remain, or to 0. Only the upper line sets
            // bInsertAccessoire.
            if (countNbPMR == 0)
            {
                if (ligneActu == 0)
                {
                    bInsertAccessoire = true;
                    if (countNbPoubelles > 0)
                    {
                        Global.accessoireDepassePisteHaut = int.Parse(Global.profondeurObjets["accessoirePoubelle"].ToString());
                    }
                    else
                        Global.accessoireDepassePisteHaut = 0;
                }
                else
                        if (countNbPoubelles > 0)
                {
                    Global.accessoireDepassePisteBas = int.Parse(Global.profondeurObjets["accessoirePoubelle"].ToString());
                }
                else
                    Global.accessoireDepassePisteBas = 0;
            }

            // Clears the accessory's cells and both end posts: position 11 with size 100 clears
            // cells 9 to 13.
            int lieCorectifXObjet = int.Parse(Global.tailleObjets[nomAccessoire].ToString()) / 100;

            for (int i = position - (2 * lieCorectifXObjet); i < position + (2 * lieCorectifXObjet) + 1; i++)  // attention position correspond à la position de l'objet, pas son coin
            {
                tabAccessoiresConstruction[i] = null;
            }




            RazLigne(tempTabAccessoiresConstruction);

        }
        else
        {
            if (nomAccessoire.Contains("Poubelle") || nomAccessoire.Contains("Velo") || nomAccessoire.Contains("Banc"))
            {
                countNbPoubelles -= 1;
                if (countNbPoubelles == 0)
                {
                    if (ligneActu == 0)
                    {
                        bInsertAccessoire = true;
                        if (countNbPMR > 0)
                        {
                            Global.accessoireDepassePisteHaut = int.Parse(Global.profondeurObjets["accessoirePMR"].ToString());
                        }
                        else
                            Global.accessoireDepassePisteHaut = 0;
                    }
                    else
                               if (countNbPMR > 0)
                    {
                        Global.accessoireDepassePisteBas = int.Parse(Global.profondeurObjets["accessoirePMR"].ToString());
                    }
                    else
                        Global.accessoireDepassePisteBas = 0;
                }
            }

            if (tempTabAccessoiresConstruction != null)
            {
                RazLigne(tempTabAccessoiresConstruction);
            }
            else
            {
                RazLigne(tabAccessoiresConstruction);
            }
            
        }

        // Sensors are rebuilt once more after the rebuild started by RazLigne.
        creerBlocsCapteurs();

    }


    /// <summary>
    /// Empties and re-enables this line's five sensor containers, then instantiates one blocCapteur
    /// per allowed slot. Slots are the odd cells marked in the 1m, 2m and 3m arrays; plain posts
    /// with no accessoire or goal on either side, for Poubelle-type objects; and the centre of each
    /// grille2m panel, for assis-debout objects. Each sensor stores its cell in indiceBloc and gets
    /// x = i × 0.25 − 0.25 − posObjets / 2, the same centring that deplacePalissade applies to the
    /// line.
    /// </summary>
    void creerBlocsCapteurs()    // créé des tableaux capteurs d'accessoires
    {

        int iCountGrille55 = 0;
        string nomgrilleAccessoireAv = "";

        ArrayList indexPoubellePoteaux = new ArrayList();



        foreach (Transform child in conteneurCapteurs1mPalissade.transform)
        {
            Destroy(child.gameObject);
        }

        foreach (Transform child in conteneurCapteurs2mPalissade.transform)
        {
            Destroy(child.gameObject);
        }

        foreach (Transform child in conteneurCapteurs3mPalissade.transform)
        {
            Destroy(child.gameObject);
        }

        foreach (Transform child in ConteneurCapteursPoubellePalissade.transform)
        {
            Destroy(child.gameObject);
        }

        foreach (Transform child in ConteneurCapteursAssisDeboutPalissade.transform)
        {
            Destroy(child.gameObject);
        }


        conteneurCapteurs1mPalissade.SetActive(true);
        conteneurCapteurs2mPalissade.SetActive(true);
        conteneurCapteurs3mPalissade.SetActive(true);
        ConteneurCapteursPoubellePalissade.SetActive(true);
        ConteneurCapteursAssisDeboutPalissade.SetActive(true);



        for (int i = 1; i < tabAccessoires1m.Length; i += 2)
        {
            // A grille1m55 run ending before cell i adds 0.05 m to later 1 m and Poubelle sensors.
            // Example: cell 11 with posObjets 26 and one such run gives 2.5 − 13 + 0.05 = −10.45.
            if (nomgrilleAccessoireAv == "grille1m55" && !tabConstruction[i].ToString().Contains("grille1m55"))
            {
                iCountGrille55 += 1;
                indexPoubellePoteaux.Add(i + 2);
            }


            nomgrilleAccessoireAv = tabConstruction[i].ToString();
            if (tabAccessoires1m[i] != null)
            {
                GameObject objetCapteur;
                objetCapteur = (GameObject)Instantiate(Resources.Load("objets/blocCapteur"), new Vector3(i * 0.25f - 0.25f - posObjets / 2f + iCountGrille55 * 0.05f, 0, 0), Quaternion.Euler(0, 180, 0));
                objetCapteur.GetComponentInChildren<capteurAccessoire>().indiceBloc = i;
                objetCapteur.transform.parent = conteneurCapteurs1mPalissade.transform;
                objetCapteur.transform.localPosition = new Vector3(i * 0.25f - 0.25f - posObjets / 2f + iCountGrille55 * 0.05f, 0, 0);
                Global.ChangeLayers(objetCapteur, "Palissades");
            }

        }




        for (int i = 1; i < tabAccessoires2m.Length; i += 2)
        {
            if (tabAccessoires2m[i] != null)
            {
                GameObject objetCapteur;
                objetCapteur = (GameObject)Instantiate(Resources.Load("objets/blocCapteur"), new Vector3(i * 0.25f - 0.25f - posObjets / 2f, 0, 0), Quaternion.Euler(0, 180, 0));
                objetCapteur.GetComponentInChildren<capteurAccessoire>().indiceBloc = i;
                objetCapteur.transform.parent = conteneurCapteurs2mPalissade.transform;
                objetCapteur.transform.localPosition = new Vector3(i * 0.25f - 0.25f - posObjets / 2f, 0, 0);
                Global.ChangeLayers(objetCapteur, "Palissades");

            }
        }

        for (int i = 1; i < tabAccessoires3m.Length; i += 2)
        {
            if (tabAccessoires3m[i] != null)
            {
                GameObject objetCapteur;
                objetCapteur = (GameObject)Instantiate(Resources.Load("objets/blocCapteur"), new Vector3(i * 0.25f - 0.25f - posObjets / 2f, 0, 0), Quaternion.Euler(0, 180, 0));
                objetCapteur.GetComponentInChildren<capteurAccessoire>().indiceBloc = i;
                objetCapteur.transform.parent = conteneurCapteurs3mPalissade.transform;
                objetCapteur.transform.localPosition = new Vector3(i * 0.25f - 0.25f - posObjets / 2f, 0, 0);
                Global.ChangeLayers(objetCapteur, "Palissades");
            }
        }


        for (int i = 1; i < tabAccessoiresPoubelle.Length - 1; i += 2)
        {
            if (tabConstruction[i] != null)
            {
                if (tabConstruction[i].Contains("poteau"))
                {
                    if (tabConstruction[i - 1] != null)
                    {
                        if (!tabConstruction[i - 1].Contains("accessoire") && !tabConstruction[i - 1].Contains("Bresilien"))
                        {
                            if (!tabConstruction[i + 1].Contains("accessoire") && !tabConstruction[i + 1].Contains("Bresilien"))
                            {
                                // The local z ends at +0.8 on the upper line and −0.8 on the lower
                                // line, where ajoutAccessoire places these objects; localPosition
                                // overrides the position given to Instantiate.
                                float valeurCorrectifZ = -0.8f;
                                if (ligneActu == 1)
                                {
                                    valeurCorrectifZ = 0.8f;
                                }

                                GameObject objetCapteur;
                                objetCapteur = (GameObject)Instantiate(Resources.Load("objets/blocCapteur"), new Vector3(i * 0.25f - 0.25f - posObjets / 2f + iCountGrille55 * 0.05f, 0, 0 + valeurCorrectifZ), Quaternion.Euler(0, 180, 0));
                                objetCapteur.GetComponentInChildren<capteurAccessoire>().indiceBloc = i;
                                objetCapteur.transform.parent = ConteneurCapteursPoubellePalissade.transform;
                                objetCapteur.transform.localPosition = new Vector3(i * 0.25f - 0.25f - posObjets / 2f + iCountGrille55 * 0.05f, 0, 0 - valeurCorrectifZ);
                                Global.ChangeLayers(objetCapteur, "Palissades");
                            }
                        }
                    }
                }
            }
        }

        nomgrilleAccessoireAv = "";
        int iCountGrille55debout = 0;

        for (int i = 2; i < tabAccessoiresAssisDebout.Length - 1; i += 2)
        {
            if(tabConstruction[i] != null){
            if (nomgrilleAccessoireAv == "grille1m55" && !tabConstruction[i].ToString().Contains("grille1m55"))
                   {
                iCountGrille55debout += 1;
            }


            nomgrilleAccessoireAv = tabConstruction[i].ToString();
            // Only even cells are scanned. At the first cell of a grille2m run, the sensor goes 3
            // cells further, at the panel centre (6 → 9), and i += 6 plus the loop's 2 jumps to
            // the next panel's first cell (14). The z offset is +0.8 on the upper line and −0.8 on
            // the lower line.
            if (tabConstruction[i].Contains("grille2m"))
            {
                    float valeurCorrectifZ = 0.8f;
                    if (ligneActu == 1)
                    {
                        valeurCorrectifZ = -0.8f;
                    }
                    int lIndice = i + 3;

                    GameObject objetCapteur;
                    objetCapteur = (GameObject)Instantiate(Resources.Load("objets/blocCapteur"), new Vector3(lIndice * 0.25f - 0.25f - posObjets / 2f + iCountGrille55 * 0.05f, 0, 0 + valeurCorrectifZ), Quaternion.Euler(0, 180, 0));
                    objetCapteur.GetComponentInChildren<capteurAccessoire>().indiceBloc = lIndice;
                    objetCapteur.transform.parent = ConteneurCapteursAssisDeboutPalissade.transform;
                    objetCapteur.transform.localPosition = new Vector3(lIndice * 0.25f - 0.25f - posObjets / 2f + iCountGrille55debout * 0.05f, 0, 0 + valeurCorrectifZ);
                    Global.ChangeLayers(objetCapteur, "Palissades");

                    i += 6;
                }
                
            }
        }    

    }


    /// <summary>
    /// Moves the sensor containers to the line's z. The 1m, 2m and 3m containers are set in local
    /// space; the Poubelle and assis-debout containers are set in world space.
    /// </summary>
    void deplaceBlocsCapteurs(float positionZ)
    {
        conteneurCapteurs1mPalissade.transform.localPosition = new Vector3(0, 0, positionZ);
        conteneurCapteurs2mPalissade.transform.localPosition = new Vector3(0, 0, positionZ);
        conteneurCapteurs3mPalissade.transform.localPosition = new Vector3(0, 0, positionZ);
        ConteneurCapteursAssisDeboutPalissade.transform.position = new Vector3(0, 0, positionZ);
        ConteneurCapteursPoubellePalissade.transform.position = new Vector3(0, 0, positionZ);
    }





    /// <summary>
    /// Restores one saved panel from grillePerso. [4] is the panel's indice, [2] its height and [5]
    /// == 1 the pare-filet flag. [3] chooses the mesh target (2 → grille2m child, above 2 →
    /// grille3m child, otherwise the panel itself), and [0] is the mesh passed to changeMesh. Only
    /// the first matching panel is changed.
    /// </summary>
    public void rafficheGrillePerso(int[] grillePerso)
    {
        foreach (grille elt in gameObject.transform.GetComponentsInChildren<grille>())
        {

            if (elt.indice == grillePerso[4])
            {
                elt.changeHauteur(grillePerso[2], false);
                elt.initGrille(false, 0);

                bool bValeurFiletTemp = false;
                if (grillePerso[5] == 1)
                {
                    bValeurFiletTemp = true;
                }
                elt.bPareFiletSet = bValeurFiletTemp;


                if (grillePerso[3] > 1)
                {
                    if (grillePerso[3] == 2)
                    {
                        elt.grille2m.GetComponent<grille>().changeMesh(grillePerso[0]);

                    }
                    else
                    {
                        elt.grille3m.GetComponent<grille>().changeMesh(grillePerso[0]);
                    }
                }
                else
                {
                    elt.changeMesh(grillePerso[0]);
                }
                return;
            }
        }
    }

    /// <summary>
    /// Restores one saved post. [1] is its indice, [0] == 1 turns on the double post, and [3] == 1
    /// sets bPareBallon to false before calling switchPareBallon. Posts are searched only when one
    /// of the two flags is set, and only the first match is changed.
    /// </summary>
    public void raffichePoteauPerso(int[] poteauPerso)
    {
        if (poteauPerso[0] == 1 || poteauPerso[3] == 1)
        {
            foreach (poteau elt in gameObject.transform.GetComponentsInChildren<poteau>())
            {
                if (elt.indice == poteauPerso[1])
                {

                    if (poteauPerso[0] == 1)
                    {
                        elt.changeDoublePoteau(true);
                    }

                    if (poteauPerso[3] == 1)
                    {
                        elt.bPareBallon = false;
                        elt.switchPareBallon();
                    }
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Searches outward from case50. A negative sens returns the level-1, non-Portail grille with
    /// the highest indice above case50; a positive sens returns the one with the lowest indice
    /// below it. Returns null when sens is 0 or no panel lies on that side.
    /// </summary>
    public Transform getFirstLastGrille(int sens)
    {
        int indiceParcoursBoucle = case50;
        Transform objRecup = null;
        foreach (grille elt in gameObject.GetComponentsInChildren<grille>())
        {
            if (elt.niveau == 1)
            {
                if (!elt.bPortail)
                {
                    if (sens < 0)
                    {
                        if (indiceParcoursBoucle < elt.indice)    // indice dans tabConstruction
                        {
                            objRecup = elt.transform;
                            indiceParcoursBoucle = elt.indice;
                        }
                    }
                    else if (sens > 0)
                    {
                        if (indiceParcoursBoucle > elt.indice)
                        {
                            objRecup = elt.transform;
                            indiceParcoursBoucle = elt.indice;
                        }
                    }
                }
            }
        }

        return objRecup;
    }

    /// <summary>
    /// Same search over every poteau component, without the level or Portail filter.
    /// </summary>
    public Transform getFirstLastPoteau(int sens)
    {
        int indiceParcoursBoucle = case50;
        Transform objRecup = null;
        foreach (poteau elt in gameObject.GetComponentsInChildren<poteau>())
        {
            if (sens < 0)
            {
                if (indiceParcoursBoucle < elt.indice)    // indice dans tabConstruction
                {
                    objRecup = elt.transform;
                    indiceParcoursBoucle = elt.indice;
                }
            }
            else if (sens > 0)
            {
                if (indiceParcoursBoucle > elt.indice)
                {
                    objRecup = elt.transform;
                    indiceParcoursBoucle = elt.indice;
                }
            }
        }

        return objRecup;



    }

    /// <summary>
    /// Returns the taille of the level-1 grille nearest to indicePoteau on one side: a negative
    /// sens looks below it, any other value looks above it. Returns 1 when there is none. With
    /// panels at 6 and 14 and indicePoteau 13, sens −1 gives panel 6 and sens 1 gives panel 14.
    /// </summary>
    public int getHauteurPrecNextGrille(int indicePoteau, int sens)
    {
        int indice = 0;
        grille grilleTemp = null;

        grille[] lesGrilles = gameObject.GetComponentsInChildren<grille>();

        if (sens > 0)
        {
            indice = tabBase.Length - 1;
        }

        foreach (grille elt in lesGrilles)
        {
            if (elt.niveau == 1)
            {
                if (sens < 0)
                {
                    if (elt.indice < indicePoteau)
                    {

                        if (elt.indice > indice)
                        {
                            grilleTemp = elt;
                            indice = elt.indice;
                        }
                    }
                }
                else
                {
                    if (elt.indice > indicePoteau)
                    {

                        if (elt.indice < indice)
                        {
                            grilleTemp = elt;
                            indice = elt.indice;
                        }
                    }
                }
            }
        }
        if (grilleTemp != null)
        {
            return grilleTemp.taille;
        }
        else
        {
            return 1;
        }
    }



    /// <summary>
    /// Acts only when Global.bModePareBallon is set. It stores the height for this line, and at
    /// height 2 disables and greys out ToggleHauteurGrilles02 (ToggleHauteurGrilles12 on the lower
    /// line). It then refreshes the pare-filet of level-1 grilles, corner grilles only when they
    /// belong to the line, and sets the attachment masks of accessoires, poteaux and hoop posts,
    /// which are shown when the height is above 0.
    /// </summary>
    public void switchPareBallon(int hauteurPareBallon)
    {
        if (Global.bModePareBallon)
        {
            if (ligneActu == 0)
            {

                Global.hauteurPareBallonDefaut0 = hauteurPareBallon;

                Toggle toggleHauteur02 = GameObject.Find("ToggleHauteurGrilles02").GetComponent<UnityEngine.UI.Toggle>();

                if (hauteurPareBallon == 2)
                {
                    toggleHauteur02.interactable = false;
                    toggleHauteur02.GetComponentInChildren<Text>().color = new Color(0.706f, 0.706f, 0.706f);

                }
                else
                {
                    toggleHauteur02.interactable = true;
                    toggleHauteur02.GetComponentInChildren<Text>().color = new Color(1, 1, 1);
                }
            }
            else
            {



                Global.hauteurPareBallonDefaut1 = hauteurPareBallon;

                Toggle toggleHauteur02 = GameObject.Find("ToggleHauteurGrilles12").GetComponent<UnityEngine.UI.Toggle>();

                if (hauteurPareBallon == 2)
                {
                    toggleHauteur02.interactable = false;
                    toggleHauteur02.GetComponentInChildren<Text>().color = new Color(0.706f, 0.706f, 0.706f);

                }
                else
                {
                    toggleHauteur02.interactable = true;
                    toggleHauteur02.GetComponentInChildren<Text>().color = new Color(1, 1, 1);
                }
            }






            foreach (grille elt in gameObject.GetComponentsInChildren<grille>())
            {
                if (elt.niveau == 1)
                {
                    if (elt.bAngle)
                    {
                        if (Global.bAnglesDansPalissade)
                        {
                            elt.majPareFilet();
                        }
                    }
                    else
                    {
                        elt.majPareFilet();
                    }
                }

            }

            foreach (accessoires elt in gameObject.GetComponentsInChildren<accessoires>())
            {
                elt.majPareFilet();

                if (hauteurPareBallon > 0)
                {
                    elt.affMasqueAttaches(true);
                }
                else
                {
                    elt.affMasqueAttaches(false);
                }

            }

            foreach (poteau elt in gameObject.GetComponentsInChildren<poteau>())
            {
                if (hauteurPareBallon > 0)
                {
                    elt.affMasqueAttaches(true);
                }
                else
                {
                    elt.affMasqueAttaches(false);
                }
            }

            foreach (poteaBasket elt in gameObject.GetComponentsInChildren<poteaBasket>())
            {
                if (hauteurPareBallon > 0)
                {
                    elt.affMasqueAttaches(true, this);
                }
                else
                {
                    elt.affMasqueAttaches(false, this);
                }
            }


        }
    }


}
