/*
 * Builds one end line of the enclosure from prefabs and keeps the scene and UI in step with it.
 * majLigne turns the current field width into a count of quarter-metre slots. creerTableaux,
 * setButs, setCasesAngles and remplirIntervalles then fill tabConstruction with a goal at the
 * centre slot case50, optional corner pieces, and panels between posts. construireLigne
 * instantiates one object per run of identical slot names along -Z. Slot indices, posObjets and
 * the left/right flag ligneActu are shared by all later methods, which find children through their
 * stored indice. When the left line is built, construireLigne also moves the side palisades, sizes
 * the ground, redraws markings and writes widths to the UI; each build ends by recreating the
 * accessory sensor blocks.
 */
using System.Collections;
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Each instance owns one line: its child objects are everything the line builds, and RazLigne
/// destroys them all before a rebuild.
/// </summary>
public class fronton : MonoBehaviour
{
    /// <summary>
    /// Usable width in cm: field width minus the corner pieces' extra length and a 10 cm margin; it
    /// is the input to the 50 cm rounding.
    /// </summary>
    private int largeur;
    /// <summary>
    /// largeur rounded down to a multiple of 50 cm, possibly reduced by a further 50 cm so the slot
    /// count suits a centred goal; it also bounds posObjets in construireLigne.
    /// </summary>
    private int largeurArrondie;
    /// <summary>
    /// Number of 0.25 m slots; slot 1 is the first post position and slot nbCases the last, so the
    /// arrays hold nbCases + 1 entries.
    /// </summary>
    private int nbCases;

    /// <summary>
    /// Copies of the track dimensions in cm, read at field initialisation and refreshed at each
    /// majLigne; majLignesTerrain compares them against its size thresholds.
    /// </summary>
    public int longueurTerrain = piste.longueurTerrain;
    public int largeurTerrain = piste.largeurTerrain;

    /// <summary>
    /// Index of the centre slot that receives the goal; it is odd by construction (see majLigne),
    /// so it falls on a post position of the poteau1/intervalle pattern.
    /// </summary>
    public int case50;
    private int deltaButsBresilien = 0;

    /// <summary>
    /// 2 for the left line, 3 when the GameObject name contains "Droite"; it chooses rotations, UI
    /// object names, per-line defaults in Global and which palisade end panel is updated.
    /// </summary>
    private int ligneActu = 2;

    /// <summary>
    /// Slot-indexed arrays sized nbCases + 1 in creerTableaux: tabBase holds the plain post/gap
    /// pattern, tabConstruction the final name per slot, and the accessory arrays the name placed
    /// at a post slot.
    /// </summary>
    public string[] tabBase = new string[10];
    public string[] tabConstruction = new string[10];
    public string[] tabAccessoiresPoubelle= new string[10];
    public string[] tabAccessoiresVelo= new string[10];

    /// <summary>
    /// Side palisades: their posObjets length sets this line's x offset and the ground size, and
    /// their first or last panel is kept in step with this line's corners.
    /// </summary>
    public GameObject palissadeRef;
    public GameObject palissadeRefBas;

    /// <summary>
    /// Running length in metres of all non-post objects laid so far; after construction it is the
    /// line's total length, used to centre it and to size the ground, centre line and widths.
    /// </summary>
    public float posObjets;

    //reference sur l'objet de but
    public GameObject butFronton;

    /// <summary>
    /// Both end lines, read by majLignesTerrain to reach each goal; their butFronton must be built
    /// before the markings are redrawn.
    /// </summary>
    public GameObject frontonGauche;
    public GameObject frontonDroite;
    public GameObject cercleCentreTerrain;
    public GameObject Terrain0;
    public majUIcouleurs scriptCouleurs;

    /// <summary>
    /// Parents for the sensor blocks; creerBlocsCapteurs empties both containers and refills each
    /// with one block per eligible post.
    /// </summary>
    public GameObject ConteneurCapteursPoubelle;
    public GameObject ConteneurCapteursVelo;


    //Les grilles les plus aux bords ont un marquage sur le sol au sol
    public grille premiereGrille;
    /// <summary>
    /// Last panel of the line: with no corners it is the last panel instantiated; with corners it
    /// is the panel seen when the post at tabBase.Length - 5 is reached.
    /// </summary>
    public grille derniereGrille;

    /// <summary>
    /// Shown only when Global.bVolley is set, at the end of building the left line.
    /// </summary>
    public GameObject FiletVolley;

    // Start is called before the first frame update
    void Start()
    {
        // Runs before any build, so majLigne sees the right ligneActu; any other name keeps 2.
        if(gameObject.name.Contains("Droite"))
            ligneActu = 3;
    }

    public int getLigneActu()
    {
        return ligneActu;
    }

    /// <summary>
    /// Rebuilds the whole line from the current piste dimensions; every other builder method is
    /// reached from here through creerTableaux, making this the single entry point for a rebuild.
    /// </summary>
    public void majLigne()
    {
        // Clears children and arrays first so stale slots from the previous width cannot carry
        // into the new arrays.
        RazLigne();
        longueurTerrain = piste.longueurTerrain;
        largeurTerrain = piste.largeurTerrain;

        largeur = largeurTerrain;
        if (Global.angleType > 0)
        {
            string nomGrilleAngle = "grilleAngleDroit";
            if (Global.angleType == 1)
                nomGrilleAngle = "grilleAngleRond";
            // Corner piece length in cm from the size table; only the part beyond 100 cm is
            // removed from each end, e.g. a 150 cm piece removes 50 cm per end, 100 cm in all.
            Int32 longueurGrille = Int32.Parse(Global.tailleObjets[nomGrilleAngle].ToString());
            largeur = largeur - 2 * (longueurGrille - 100);//on retire du centimétrage les deux boutées particulières d'angle         
        }
        largeur -= 10; // on recule les derniers objet de 10 cm pour éviter les bugs de superposition...
        //arrondi au 50 inférieur le plus proche
        if (((float)largeur / 100) - Mathf.Floor((float)largeur / 100) < 0.5)
        {
            // Fraction below 0.5 m: round down to the metre, e.g. 1940 becomes 1900.
            largeurArrondie = Mathf.FloorToInt(Mathf.Floor((float)largeur / 100) * 100);

        }
        else
        {
            // Fraction of 0.5 m or more: keep the half metre, e.g. 1990 becomes 1950; together the
            // two branches round down to a multiple of 50 cm.
            largeurArrondie = Mathf.FloorToInt((Mathf.Floor((float)largeur / 100) + 0.5f) * 100);
        }



        // découpe en case de 0.25 m 
        nbCases = (largeurArrondie * 4 / 100) + 1;//+1 pour la case zéro à gauche
        // nbCases / 2 is integer division, so Floor has no effect; when that half is odd, two
        // slots and 50 cm are dropped. E.g. 1950 cm gives 79 slots, and 79 / 2 = 39 is odd, so 77
        // slots and 1900 cm remain. This leaves nbCases in the form 4m + 1.
        if (Mathf.Floor(nbCases / 2) % 2 != 0)
        {
            nbCases = nbCases - 2;
            largeurArrondie = largeurArrondie - 50;
        }

        // With nbCases = 4m + 1 this is 2m + 1, which is odd, so the second test holds (Ceil of an
        // int changes nothing) and case50 equals it: 77 slots give case50 = 39, the exact middle
        // of slots 1..77.
        Int32 case50Theo = (nbCases + 1) / 2;
        if (case50Theo % 2 == 0)
            case50 = case50Theo - 1;
        else if (case50Theo - Mathf.Ceil(case50Theo) == 0)
            case50 = case50Theo;
        else
            case50 = case50Theo - 2;

        // Fills the slot arrays and continues the chain down to construireLigne.
        creerTableaux();
    }

    /// <summary>
    /// Resets the line to empty: all children are destroyed, slot arrays nulled, the goal reference
    /// dropped and the object moved back to the origin. Destroy only takes effect at the end of the
    /// frame, so the old children still exist for the rest of the current call. It is also used to
    /// abandon a build that cannot fit (a 2-slot span, or posObjets overflowing).
    /// </summary>
    private void RazLigne()
    {
        deltaButsBresilien = 0;
        foreach (Transform child in gameObject.transform)
        {
            Destroy(child.gameObject);
        }
        foreach (Transform child in gameObject.transform)
        {
            Destroy(child.gameObject);
        }
        // Array.Clear nulls the entries but keeps the lengths; creerTableaux resizes afterwards.
        Array.Clear(tabBase, 0, tabBase.Length);
        Array.Clear(tabConstruction, 0, tabConstruction.Length);
        Array.Clear(tabAccessoiresPoubelle, 0, tabAccessoiresPoubelle.Length);
        Array.Clear(tabAccessoiresVelo, 0, tabAccessoiresPoubelle.Length);
        butFronton = null;


        // Objects are instantiated at world positions and then parented, so the parent must sit at
        // the origin for each child's local z to equal -posObjets.
        gameObject.transform.position = new Vector3(0, 0, 0);
        gameObject.transform.Rotate(new Vector3(0, 0, 0));
    }

    /// <summary>
    /// Sizes the four slot arrays to nbCases + 1 and lays the alternating pattern in tabBase: odd
    /// slots are posts and even slots are gaps. E.g. 77 slots give posts at 1, 3, ..., 77.
    /// tabConstruction starts all null and only gains entries from setButs onward.
    /// </summary>
    private void creerTableaux()
    {
        // les tableaux commencent à l'indice 1. Le petit poteau d'angle est à l'indice 0 des tableaux, il doit être traité à part
        System.Array.Resize(ref tabBase, nbCases + 1);
        System.Array.Resize(ref tabConstruction, nbCases + 1);
        System.Array.Resize(ref tabAccessoiresPoubelle, nbCases + 1);
        System.Array.Resize(ref tabAccessoiresVelo, nbCases + 1);



        // les 2 premiers indices ne seront jamais rempli, car dédié aux angles

        for (int i = 1; i < tabBase.Length; i++)
        {
            if (i % 2 == 0)
                tabBase[i] = "intervalle";
            else
                tabBase[i] = "poteau1";
        }
        // Goal first, then corners; remplirIntervalles, called from setCasesAngles, needs both in
        // place to find the spans left to fill.
        setButs();
        setCasesAngles();
    }

    /// <summary>
    /// Marks case50 as the goal in both arrays; tabBase keeps that single goal entry, which
    /// setCasesButs copies across the goal's width.
    /// </summary>
    private void setButs()
    {
        string nomBut = "but";

        tabBase[case50] = nomBut;

        tabConstruction[case50] = tabBase[case50];
        setCasesButs();
    }

    private void setCasesButs()
    {
        // The goal covers 11 slots centred on case50 (case50 - 5 to case50 + 5), with a poteauBut
        // on each side at case50 - 6 and case50 + 6, both odd like all posts. For case50 = 39 that
        // gives goal slots 34..44 and goal posts 33 and 45. case50 must be at least 7 for these
        // indices to exist.
        int departBut = case50 - 5;
        int finBut = case50 + 6;
        for (int i = departBut; i < finBut; i++)
        {
            tabConstruction[i] = tabBase[case50];
        }
        tabConstruction[departBut - 1] = "poteauBut";
        tabConstruction[finBut] = "poteauBut";
    }

    /// <summary>
    /// met le premier poteau en fonction des angles en bout de palissade haute
    /// </summary>
    private void setCasesAngles()
    {
        // Writes back to Global: any angleType above 3 becomes 0 for the whole program, not just
        // for this line.
        if (Global.angleType > 3)
            Global.angleType = 0;
        switch (Global.angleType)
        {
            // No corners: slot 1 and the last slot are plain posts, and corner names in slots 2..5
            // and Length-5..Length-3 are cleared.
            case 0:
                tabConstruction[1] = "poteau1";
                for (int i = 2; i < 6; i++)
                {
                    if (tabConstruction[i] != null && tabConstruction[i].Contains("Angle"))
                        tabConstruction[i] = null;
                }
                tabConstruction[tabConstruction.Length - 1] = "poteau1";
                for (int i = tabConstruction.Length - 5; i < tabConstruction.Length - 2; i++)
                {
                    if (tabConstruction[i] != null && tabConstruction[i].Contains("Angle"))
                        tabConstruction[i] = null;
                }
                break;
            // Round corners: slots 1..4 and the last four slots take the corner piece name, and
            // the first usable posts move in to slot 5 and slot Length - 5 (odd, since Length - 1
            // is odd). E.g. with 77 slots the corners are 1..4 and 74..77, and the posts are 5 and
            // 73.
            case 1:
                string grilleAngle = "grilleAngleRond";
                for (int i = 1; i < 5; i++)
                {
                    tabConstruction[i] = grilleAngle;
                }
                tabConstruction[5] = "poteau1";
                for (int i = tabConstruction.Length - 4; i < tabConstruction.Length; i++)
                {
                    tabConstruction[i] = grilleAngle;
                }
                tabConstruction[tabConstruction.Length - 5] = "poteau1";
                break;
            // Same layout as case 1, using the square corner piece name.
            case 2:
                for (int i = 1; i < 5; i++)
                {
                    tabConstruction[i] = "grilleAngleDroit";
                }
                tabConstruction[5] = "poteau1";
                for (int i = tabConstruction.Length - 4; i < tabConstruction.Length; i++)
                {
                    tabConstruction[i] = "grilleAngleDroit";
                }
                tabConstruction[tabConstruction.Length - 5] = "poteau1";
                break;
            // Sets no end posts, so remplirIntervalles finds the first goal post at list position
            // 0 and returns before anything is built.
            case 3:
                break;

        }


        // Fills the spans between posts and, when they all fit, instantiates the line.
        remplirIntervalles();
    }

    /// <summary>
    /// Collects post slots in ascending order into two lists. It then fills the left side outward
    /// from the left goal post over a reversed copy, and the right side outward from the right goal
    /// post. indicesPoteauBut holds the list positions of the two poteauBut entries. E.g. posts 1,
    /// 33, 45, 77 give positions 1 and 2, and the reversed list 77, 45, 33, 1 puts post 33 at
    /// position 2.
    /// </summary>
    private void remplirIntervalles()
    {
        ArrayList tabPoteauxIntervalles = new ArrayList();
        ArrayList tabPoteauxInterVoulus = new ArrayList();
        //l'indice du tableau tabPoteauxIntervalles du but dans les cas cadres passés par les joueurs
        int[] indicesPoteauBut = new int[2];
        int iIndicePoteauBut = 0;


        //constitution d'un tableau tabPoteauxIntervalles des positions des poteaux dans le tableau global des elements
        for (int i = 1; i < tabConstruction.Length; i++)
        {
            if (tabConstruction[i] == "poteau1" || tabConstruction[i] == "poteauBut")
            {
                tabPoteauxIntervalles.Add(i);
                tabPoteauxInterVoulus.Add(i);
                if (tabConstruction[i] == "poteauBut")
                {
                    indicesPoteauBut[iIndicePoteauBut] = tabPoteauxIntervalles.Count - 1;
                    iIndicePoteauBut++;
                }
            }
        }

        //on retourne la partie gauche en cas continu, ou on la rert en cas bressilien, ou on laisse le tableau intact
        int topFronton = 0;
        // Position 0 means either that no post lies left of the goal or that no poteauBut was
        // found; in both cases nothing is built.
        if (indicesPoteauBut[0] != 0)
        {
            // Reversing makes the indices descend, so the left side is walked from the goal
            // towards slot 1 while CreerGrille inserts new posts into the list as it goes.
            tabPoteauxInterVoulus.Reverse();
            topFronton = tabPoteauxInterVoulus.IndexOf(tabPoteauxIntervalles[indicesPoteauBut[0]]);
            remplirFronton(tabPoteauxInterVoulus, topFronton, 0);
        }
        else
            return;
        // The right side uses the ascending list directly, starting at the right goal post's
        // position.
        if (indicesPoteauBut[1] != 0)
            remplirFronton(tabPoteauxIntervalles, indicesPoteauBut[1], 1);

        else
            return;
        // a 0.5 m span has cleared the line (CreerGrille): nothing to build
        if (tabBase[1] == null)
            return;

        // Reached only after both sides have been filled.
        construireLigne();
    }

    /// <summary>
    /// Runs CreerGrille over each pair of neighbouring posts from indicePoteau to the end of the
    /// list. The bound Count - 1 is reread on every pass, so posts inserted by CreerGrille extend
    /// the loop, and the remainder of a long span is handled as the next pair. poteauButRef only
    /// chooses the sens that is passed on.
    /// </summary>
    private void remplirFronton(ArrayList tabPoteauxInter, int indicePoteau, int poteauButRef)
    {
        if (poteauButRef == 0)
        {
            for (int j = indicePoteau; j < tabPoteauxInter.Count - 1; j++)
            {
                CreerGrille(tabPoteauxInter, j, 0);
            }
        }
        else
        {
            for (int j = indicePoteau; j < tabPoteauxInter.Count - 1; j++)
            {
                CreerGrille(tabPoteauxInter, j, 1);
            }
        }
    }

    /// <summary>
    ///     Remplie la ligne de grilles de balai
    /// </summary>
    /// <param name="tabPoteauxInter"> tableau des postitions du tableau global des poteaux</param>
    /// <param name="indiceTableau">el'indice du poteau où démarre la construction </param>
    /// <param name="sens">0 pour la construction de la ligne de gauche, 1 pour celle de droite </param>
    private void CreerGrille(ArrayList tabPoteauxInter, int indiceTableau, int sens)
    {
        int i1;
        int i2;
        int iPosGrille;
        // Orders the pair so that i1 < i2 in both directions: on the left the list descends, so
        // the current entry is the upper post; on the right the list ascends. E.g. the left pair
        // (33, 1) gives i2 = 33, i1 = 1, and the right pair (45, 77) gives i1 = 45, i2 = 77. i2 -
        // i1 is the span in 0.25 m slots.
        if (sens == 0)
        {
            i2 = (int)tabPoteauxInter[indiceTableau];
            i1 = (int)tabPoteauxInter[indiceTableau + 1];
            iPosGrille = i2 - 1;
        }
        else
        {
            i1 = (int)tabPoteauxInter[indiceTableau];
            i2 = (int)tabPoteauxInter[indiceTableau + 1];
            iPosGrille = i2 - 1;
        }


        // Only a span whose slot just below i2 is still empty is filled, so a span already holding
        // panels or corner pieces is left alone.
        if (tabConstruction[iPosGrille] == null || tabConstruction[iPosGrille] == "")
        {
            // Spans are even because posts sit on odd slots. A 2-slot span (0.5 m) aborts. Spans
            // of 4, 6 and 8 slots are filled with one panel. Spans of 10 and 12 get a new post 6
            // slots in; spans of 14, 16 and more get one 8 slots in. The remainder becomes the
            // next pair in the list.
            switch (i2 - i1)
            {
                case 0:
                    break;
                case 2:
                    RazLigne();
                    return;
                case 4:
                    // The panel name fills the three gap slots between the posts, counted up from
                    // i1 on the right and down from i2 on the left, so each side grows outward
                    // from the goal.
                    if (sens == 1)
                    {
                        for (int m = i1 + 1; m < i1 + 4; m++)
                        {
                            tabConstruction[m] = "grille1m";
                        }
                        return;
                    }
                    for (int m = i2 - 1; m > i2 - 4; m--)
                    {
                        tabConstruction[m] = "grille1m";
                    }
                    return;
                case 6:
                case 10:
                case 12:
                    // Longer spans get a new post 6 slots from the post nearer the goal. It is
                    // inserted right after the current entry, so it becomes the far end of this
                    // pair and the start of the next. A slot already holding poteauBut keeps that
                    // name.
                    if (i2 - i1 > 6)
                    {
                        if (sens == 1)
                        {
                            tabPoteauxInter.Insert(indiceTableau + 1, i1 + 6);
                            if (tabConstruction[i1 + 6] != "poteauBut")
                                tabConstruction[i1 + 6] = "poteau1";
                        }
                        else
                        {
                            tabPoteauxInter.Insert(indiceTableau + 1, i2 - 6);
                            if (tabConstruction[i2 - 6] != "poteauBut")
                                tabConstruction[i2 - 6] = "poteau1";
                        }
                    }
                    // Fills five slots, going from the goal-side post towards the new or far post.
                    if (sens == 1)
                    {
                        for (int m = i1 + 1; m < i1 + 6; m++)
                        {
                            tabConstruction[m] = "grille1m55";
                        }
                        return;
                    }
                    for (int m = i2 - 1; m > i2 - 6; m--)
                    {
                        tabConstruction[m] = "grille1m55";
                    }
                    return;
                case 8:
                case 14:
                case 16:
                    // Same split at 8 slots: 14 leaves 6 slots and 16 leaves 8 slots for the next
                    // pair.
                    if (i2 - i1 > 8)
                    {
                        if (sens == 1)
                        {
                            tabPoteauxInter.Insert(indiceTableau + 1, i1 + 8);
                            if (tabConstruction[i1 + 8] != "poteauBut")
                                tabConstruction[i1 + 8] = "poteau1";
                        }
                        else
                        {
                            tabPoteauxInter.Insert(indiceTableau + 1, i2 - 8);
                            if (tabConstruction[i2 - 8] != "poteauBut")
                                tabConstruction[i2 - 8] = "poteau1";
                        }
                    }
                    if (sens == 1)
                    {
                        for (int m = i1 + 1; m < i1 + 8; m++)
                        {
                            tabConstruction[m] = "grille2m";
                        }
                        return;
                    }
                    for (int m = i2 - 1; m > i2 - 8; m--)
                    {
                        tabConstruction[m] = "grille2m";
                    }
                    return;
                // Spans above 16 slots are split 8 slots in and filled with grille2m. E.g. the
                // left span 33 to 1 (32 slots) gives posts 25, 17 and 9 over the following passes,
                // with panels in 32..26, 24..18 and 16..10, then the 8-slot pair 9 to 1 takes the
                // last panel in 8..2.
                default:
                    if (sens == 1)
                    {
                        tabPoteauxInter.Insert(indiceTableau + 1, i1 + 8);
                        if (tabConstruction[i1 + 8] != "poteauBut")
                            tabConstruction[i1 + 8] = "poteau1";
                    }
                    else
                    {
                        tabPoteauxInter.Insert(indiceTableau + 1, i2 - 8);
                        if (tabConstruction[i2 - 8] != "poteauBut")
                            tabConstruction[i2 - 8] = "poteau1";
                    }
                    if (sens == 1)
                    {
                        for (int m = i1 + 1; m < i1 + 8; m++)
                        {
                            tabConstruction[m] = "grille2m";
                        }
                        return;
                    }
                    for (int m = i2 - 1; m > i2 - 8; m--)
                    {
                        tabConstruction[m] = "grille2m";
                    }

                    break;



            }
        }

    }


    /// <summary>
    /// Walks slots 2 to Length - 2 and instantiates one prefab from Resources/objets for each run
    /// of identical names, so seven grille2m slots become one panel and the eleven goal slots
    /// become one goal. Each object sits at z = -posObjets. Only non-post objects advance
    /// posObjets, by their size-table length in cm times 0.01, so a post shares the position where
    /// the next piece starts. Every slot in that range must be non-null here.
    /// </summary>
    private void construireLigne()
    {
        string typeChargement = "";
        posObjets = 0;
        // Half the side palisade's length becomes this line's x offset, negated further down for
        // the left line.
        float tailleDefautPalissade = palissadeRef.GetComponent<palissade>().posObjets;
        float deltaXpalissadeorigine = palissadeRef.transform.position.x;
        float deltaXorigine = tailleDefautPalissade / 2;
        int deltaLargeurBut = 0;
        int compteurGrille = 0;
        int dernierePosGrille = 0;
        int longuChargementLigne = largeurArrondie;
        bool bPremiereGrille = false;
        bool bDerniereGrille = false;

       
        grille grilleRecup = null;

        if (Global.angleType > 0)
        {
            deltaLargeurBut = deltaLargeurBut + Mathf.FloorToInt(deltaXpalissadeorigine * 100);
            if (Global.angleType == 1)
            {
                longuChargementLigne = largeur;
                Int32 longueurGrille = Int32.Parse(Global.tailleObjets["grilleAngleRond"].ToString());
            }
            else
            {
                longuChargementLigne = largeur;
                Int32 longueurGrille = Int32.Parse(Global.tailleObjets["grilleAngleDroit"].ToString());
            }          
        }

        //première boucle. On pose le premier poteau et les grilles les une après les autres
        for (int i = 2; i < tabConstruction.Length-1; i++)
        {
            // Corner slots are not instantiated here; they only trigger the palisade update at the
            // end of this loop.
            if (!tabConstruction[i].Contains("Angle"))
            {
                // A new object is made only when the name differs from that of the previous
                // non-corner slot.
                if (typeChargement != tabConstruction[i])
                {
                    typeChargement = tabConstruction[i];
                    float longueurObjet = (Int32.Parse(Global.tailleObjets[tabConstruction[i]].ToString())) * 0.01f;
                    GameObject temp = (GameObject)Instantiate(Resources.Load("objets/" + tabConstruction[i]), new Vector3(0, 0, -posObjets), Quaternion.Euler(-90, -90, 0));
                    temp.transform.parent = gameObject.transform;

                    // Contains("but") is case-sensitive, so it matches the goal but not poteauBut.
                    if (tabConstruction[i].Contains("but"))
                    {
                        butFronton = temp;
                        temp.GetComponentInChildren<but>().majPareFilet();
                    }
                    else
                    {
                        Global.ChangeLayers(temp, "Frontons");
                        if (tabConstruction[i].Contains("grille"))
                        {
                            grille tempgrille = temp.GetComponentInChildren<grille>();
                            tempgrille.indice = i;
                            tempgrille.palissadeFronton = ligneActu;
                            tempgrille.majPareFilet();
                            grilleRecup = tempgrille;

                            // premiereGrille is set once, by the first panel; derniereGrille is
                            // taken by the first panel after the post that set bDerniereGrille.
                            if(!bPremiereGrille)
                            {
                                premiereGrille = tempgrille;
                                bPremiereGrille = true;
                            }
                            if(bDerniereGrille)
                            {
                                derniereGrille = tempgrille;
                            }


                            // A nonzero Global.typeGrille selects the mesh path; otherwise the
                            // material is applied with argument 0.
                            if (Global.typeGrille != 0)
                            {
                                tempgrille.changeMesh(-1);
                            }
                            else
                            {
                                tempgrille.lancerChangeMateriau(0);
                            }
                        }
                    }
                    // The left line turns the goal's first child by 180 degrees and overrides its
                    // camera's starting angle.
                    if (ligneActu == 2 && tabConstruction[i].Contains("but"))
                    {
                        temp.transform.GetChild(0).transform.Rotate((new Vector3(0, 180, 0)));
                        temp.GetComponent<but>().cameraBut.initialAngleX = 250; // pb d'orientation
                    }


                    if (!tabConstruction[i].Contains("poteau"))
                    {
                        posObjets = posObjets + longueurObjet;

                        // Stops the line from running past the rounded width plus 50 cm, e.g. 19.5
                        // m for largeurArrondie 1900; the line is cleared and nothing further is
                        // built, including terrain and sensors.
                        if (posObjets > (float)(largeurArrondie + 50) / 100)
                        {
                            RazLigne();
                            return;
                        }


                    }

                    else
                    {

                        // Goal posts are moved to the Default layer, flagged as pare-ballon and
                        // linked back to this line; a stored default height below 4 is replaced by
                        // 3.
                        if (tabConstruction[i].Contains("But"))
                        {
                            Global.ChangeLayers(temp, "Default");
                            poteau tempPoteau = temp.GetComponentInChildren<poteau>();
                            tempPoteau.bPareBallon = true;
                            tempPoteau.indice = i;
                            tempPoteau.palissadeFronton = ligneActu;
                            tempPoteau.paliFrontonObjet = this.gameObject;
                            tempPoteau.bPareBallon = true;

                            if (ligneActu == 2)
                            {
                                if (Global.hauteurPareBallonDefaut2 < 4)
                                    tempPoteau.changeHauteur(3);
                                else
                                    tempPoteau.changeHauteur(Global.hauteurPareBallonDefaut2);
                                // On the left line the goal post's local rotation is set outright,
                                // unlike the relative Rotate used for plain posts.
                                temp.transform.localRotation = Quaternion.Euler(-90, 90, 0);
                            }
                            else
                            {
                                if (Global.hauteurPareBallonDefaut3 < 4)
                                    tempPoteau.changeHauteur(3);
                                else
                                    tempPoteau.changeHauteur(Global.hauteurPareBallonDefaut3);
                            }
                        }
                        if (tabConstruction[i].Contains("poteau1"))
                        {
                            temp.GetComponent<poteau>().indice = i;
                            temp.GetComponent<poteau>().palissadeFronton = ligneActu;
                            // iDernierPremier marks the outermost plain posts: -1 at the start
                            // (slot 5 with corners) and 1 at the end (slot Length - 5 with
                            // corners); other posts keep their default.
                            if (i == 1 || (Global.angleType > 0 && i == 5)) // le poteau suivant est le premier de tous 
                            {
                                temp.GetComponent<poteau>().iDernierPremier = -1;
                            }
                            else if (i == tabBase.Length - 1 || (Global.angleType > 0 && i == tabBase.Length - 5)) // le poteau precedent est le dernier de tous 
                            {
                                temp.GetComponent<poteau>().iDernierPremier = 1;
                            }

                            // Without corners, the post at Length - 3 sets bDerniereGrille; with
                            // corners, the post at Length - 5 takes the most recent panel as
                            // derniereGrille directly.
                            if (Global.angleType == 0 && i == tabBase.Length - 3)
                            {
                                bDerniereGrille = true;
                            }
                            else if(Global.angleType > 0 && i == tabBase.Length - 5)
                            {
                                derniereGrille = grilleRecup;
                            }

                            if (ligneActu == 2)
                            {
                                temp.transform.Rotate(0f, 0f, 180f);
                            }

                            // bCreationProjet is set on plain posts while a new project is being
                            // built; the flag is cleared at the end of the left line's build.
                            if (ligneActu > 1 && Global.bNouveauProjet)
                            {
                                temp.GetComponent<poteau>().bCreationProjet = true;
                            }
                        }

                    }
                }
            }
            else if (Global.angleType == 2 && !Global.bAnglesDansPalissade)
            {
                // Square corners kept outside the palisades: the corner slots refresh the
                // palisades' first (left line) or last (right line) panel instead, once per corner
                // slot, so those panels must already exist.
                if (ligneActu == 2)
                {
                    palissadeRef.GetComponent<palissade>().premiereGrille.majPareFilet();
                    palissadeRefBas.GetComponent<palissade>().premiereGrille.majPareFilet();
                }
                else
                {
                    palissadeRef.GetComponent<palissade>().derniereGrille.majPareFilet();
                    palissadeRefBas.GetComponent<palissade>().derniereGrille.majPareFilet();
                }
            }

        }

        //si pas d'angle, la dernière grille de la ligne est l'avant dernier objet, le dernier étant un poteau
        if(Global.angleType == 0)
        {
            // Replaces any derniereGrille set earlier through bDerniereGrille.
            derniereGrille = grilleRecup;
        }

        // 2eme boucle, on rajoute les grilles du dessus. Dans la même boucle on recalcule la longueu des intervalles
        foreach (grille grilleTemp in gameObject.GetComponentsInChildren<grille>())
        {
            // Second pass over all level-1 panels; in a new project the panels at slot 12 or 32
            // get size 3 before initGrille.
            if (grilleTemp.niveau == 1)
            {
                int iTailleGrilleDernMetre = 0;
                if (Global.bNouveauProjet)
                {
                    if(grilleTemp.indice == 12 || grilleTemp.indice == 32)
                    {
                        grilleTemp.taille = 3;
                        iTailleGrilleDernMetre = 3;
                    }
                        
                }
                grilleTemp.initGrille(true, iTailleGrilleDernMetre);
            }
        }

        // The left line sits at negative x and the right line at positive x.
        if (ligneActu == 2)
        {
            deltaXorigine = -deltaXorigine;

        }

        // The run was laid from local z = 0 towards -posObjets, so moving the parent by half that
        // length places it from about +posObjets/2 to -posObjets/2.
        float deltaPoseObjets = posObjets / 2;

        gameObject.transform.position = new Vector3(deltaXorigine, 0, deltaPoseObjets);

        // Left line only: palisades, ground, widths and the volley net follow this line's length.
        // Because bNouveauProjet is cleared here, any line built after this one sees it false.
        if (ligneActu == 2)
        {
            palissadeRef.GetComponent<palissade>().deplacePalissade();
            palissadeRefBas.GetComponent<palissade>().deplacePalissade();
            creerTerrain();
            majInfos();
            FiletVolley.SetActive(Global.bVolley);
            float scalez = FiletVolley.transform.parent.localScale.z;
            // The net texture repeats 10 times per unit of its parent's z scale, e.g. a scale of 2
            // gives 20 repeats.
            FiletVolley.GetComponent<MeshRenderer>().material.SetTextureScale("_MainTex", new Vector2(scalez * 10, 1));
            Global.bNouveauProjet = false;
        }

        //Creation des capteurs pour interagir avec l'objet depuis le pied
        creerBlocsCapteurs(deltaXorigine);
    }

    /// <summary>
    /// Computes the line's playing width and the overall footprint with accessories, shows them in
    /// the UI and pushes them to piste. Skipped while Global.bRechargeUI is set. All widths are
    /// built from posObjets, so this must run after construireLigne.
    /// </summary>
    public void majInfos()
    {
        if(!Global.bRechargeUI)
        {
            float largeurPalissade = 0;
            // Both corner pieces count at their full length in metres, e.g. 150 cm each adds 3 m.
            if (Global.angleType == 1)
                largeurPalissade = (float)(int.Parse(Global.tailleObjets["grilleAngleRond"].ToString())) * 2 / 100;
            else if (Global.angleType == 2)
                largeurPalissade = (float)(int.Parse(Global.tailleObjets["grilleAngleDroit"].ToString())) * 2 / 100;

            // calcul des dépassement de l'aire de jeu par l'ensemble des accessoire, y compris les buts au sol, afin de calculé le terrain délimité.

            int iprofondeurButBresilien = 0;
            // Picks the depth of each side's Brazilian goal by its width (100, 200 or any other
            // value); the deeper of the two is kept for both sides.
            if (Global.bButBresilienDroite)
            {
                if(Global.largeurButBresilienDroite == 100)
                    iprofondeurButBresilien = Int32.Parse(Global.profondeurObjets["butBresilien1m"].ToString());
                else if(Global.largeurButBresilienDroite == 200)
                    iprofondeurButBresilien = Int32.Parse(Global.profondeurObjets["butBresilien2m"].ToString());
                else
                    iprofondeurButBresilien = Int32.Parse(Global.profondeurObjets["butBresilien1m1"].ToString());
            }
                
            if (Global.bButBresilienGauche)
            {
                if (Global.largeurButBresilienGauche == 100)
                    iprofondeurButBresilien = Mathf.Max(iprofondeurButBresilien, Int32.Parse(Global.profondeurObjets["butBresilien1m"].ToString()));
                else if (Global.largeurButBresilienGauche == 200)
                    iprofondeurButBresilien = Mathf.Max(iprofondeurButBresilien, Int32.Parse(Global.profondeurObjets["butBresilien2m"].ToString()));
                else
                    iprofondeurButBresilien = Mathf.Max(iprofondeurButBresilien, Int32.Parse(Global.profondeurObjets["butBresilien1m1"].ToString()));
            }

            // Each side overhangs by the larger of its accessory overhang and the goal depth.
            int iDepasseMaximumHaut = Mathf.Max(Global.accessoireDepassePisteHaut, iprofondeurButBresilien);
            int iDepasseMaximumBas = Mathf.Max(Global.accessoireDepassePisteBas, iprofondeurButBresilien);

            // E.g. posObjets 19 m, no corners and overhangs of 50 and 30 cm give 19.8 m.
            float largeurAccessoires = posObjets + largeurPalissade + (iDepasseMaximumHaut + iDepasseMaximumBas) / 100f;

            
            float largeurDelimite = posObjets + largeurPalissade;
            // Playing width in cm, rounded, e.g. 19.004 m gives 1900; twice the goal depth is then
            // added to give the delimited width passed to piste.
            int largeurDelimiteInt = Mathf.RoundToInt((posObjets + largeurPalissade) * 100);
            // On envert la figure en centimètre et on lui rajoute les depassement des but bressiliens
            int largeurDelimiteIntcm = Int32.Parse(largeurDelimiteInt.ToString());
            largeurDelimiteIntcm += iprofondeurButBresilien * 2;
            //-----------------------------
            GameObject.Find("ValueLargeur").GetComponent<Text>().text = largeurDelimite.ToString() + " m";
            GameObject.Find("CartoucheLargeurTerrain").GetComponent<Text>().text = "- " + largeurDelimite.ToString() + " m";

            // Requires a piste in the scene; otherwise maPiste is null and the next line fails.
            piste maPiste = FindObjectOfType(typeof(piste)) as piste;

            // With PFLibre the footprint is computed here: safety margins on both sides, plus both
            // lane strips when there are lanes (e.g. 2 lanes of 122 cm add 4.88 m). The result is
            // written to the input field and labels and sent to piste in cm.
            if (maPiste.PFLibre)
            {
                if(maPiste.nbCouloirs>0)
                {
                    largeurAccessoires = largeurAccessoires +(maPiste.securiteAutourPiste * 2f ) / 100+ (maPiste.securiteInterieurPiste * 2f) / 100;
                    largeurAccessoires = largeurAccessoires + (2 * maPiste.nbCouloirs * maPiste.largeurCouloirs)/ 100f;
                }
                else
                    largeurAccessoires = largeurAccessoires + (maPiste.securiteAutourPiste * 2f) / 100;

                GameObject.Find("inputlLargeurPF").GetComponent<InputField>().text = largeurAccessoires.ToString();

                GameObject ValueLargeurPF = GameObject.Find("ValueLargeurPF");
                if (ValueLargeurPF != null)
                    ValueLargeurPF.GetComponent<Text>().text = largeurAccessoires.ToString() + " m";
                GameObject CartoucheLargeurPF = GameObject.Find("CartoucheLargeurPF");
                if (CartoucheLargeurPF != null)
                    CartoucheLargeurPF.GetComponent<Text>().text = "- " + largeurAccessoires.ToString() + " m";
                maPiste.changerLargeurTerrain(int.Parse((Mathf.RoundToInt(largeurAccessoires * 100)).ToString()), largeurDelimiteIntcm);
            }
            else
            {
                // Otherwise the width already typed in the input field is shown unchanged, and
                // only the delimited width is stored on piste.
                string largeurAccessoiresbis = GameObject.Find("inputlLargeurPF").GetComponent<InputField>().text;
                //Montant accessoires
                GameObject ValueLargeurPF = GameObject.Find("ValueLargeurPF");
                if (ValueLargeurPF != null)
                    ValueLargeurPF.GetComponent<Text>().text = largeurAccessoiresbis + " m";
                // montant terrain de jeu
                GameObject CartoucheLargeurPF = GameObject.Find("CartoucheLargeurPF");
                if (CartoucheLargeurPF != null)
                    CartoucheLargeurPF.GetComponent<Text>().text = "- " + largeurAccessoiresbis + " m";
                (FindObjectOfType(typeof(piste)) as piste).largeurTerrainVraie = largeurDelimiteIntcm;
            }
        }
    }

    /// <summary>
    /// Searches a slot array from index 1 upward (sens false) or from the end down to 1 (sens
    /// true), skipping slot 0; returns -1 when the value is absent.
    /// </summary>
    private int IndexOfString(string[] arr, string value, bool sens)
    {
        if (!sens)
        {
            for (int i = 1; i < arr.Length; i++)
            {
                if (arr[i] == value)
                    return i;
            }
        }
        else
        {
            for (int i = arr.Length - 1; i > 0; i--)
            {
                if (arr[i] == value)
                    return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Same search over an ArrayList of boxed ints, also starting at position 1; returns -1 when
    /// the value is absent.
    /// </summary>
    private int IndexOfInt(ArrayList arr, int value)
    {
        for (int i = 1; i < arr.Count; i++)
        {
            if ((int)arr[i] == value)
                return i;
        }
        return -1;
    }



    /// <summary>
    /// Stores the new panel height as this line's default, re-enables this line's six height
    /// toggles and applies the height to every level-1 panel. GameObject.Find returns null for a
    /// missing toggle, so all six must exist in the scene.
    /// </summary>
    public void changeHauteurGrilles(int iHauteur)
    {
        if (ligneActu == 2)
        {
            Global.hauteurCadresDefaut2 = iHauteur;
        }
        else if (ligneActu == 3)
        {
            Global.hauteurCadresDefaut3 = iHauteur;
        }

 
        GameObject.Find("ToggleHauteurPB" + ligneActu + "0").GetComponent<Toggle>().interactable = true;
        GameObject.Find("ToggleHauteurPB" + ligneActu + "0B").GetComponent<Toggle>().interactable = true;
        GameObject.Find("ToggleHauteurPB" + ligneActu + "1").GetComponent<Toggle>().interactable = true;
        GameObject.Find("ToggleHauteurPB" + ligneActu + "2").GetComponent<Toggle>().interactable = true;
        GameObject.Find("ToggleHauteurPB" + ligneActu + "3").GetComponent<Toggle>().interactable = true;
        GameObject.Find("ToggleHauteurPB" + ligneActu + "4").GetComponent<Toggle>().interactable = true;
       

        foreach (grille grilleTemp in gameObject.transform.GetComponentsInChildren<grille>())
        {
            if (grilleTemp.niveau == 1 && grilleTemp.niveau == 1)
                grilleTemp.changeHauteur(iHauteur, true);
        }



        // Corners kept outside the palisades: the adjoining palisade panels at this end get the
        // same height.
        if (Global.angleType > 0)
        {
            
            if ( Global.bAnglesDansPalissade==false )
            {
                if (ligneActu == 2)
                {
                    grille tempgrille = palissadeRef.GetComponent<palissade>().premiereGrille;
                    tempgrille.changeHauteur(iHauteur, true);
                    grille tempgrilleBas = palissadeRefBas.GetComponent<palissade>().premiereGrille;
                    tempgrilleBas.changeHauteur(iHauteur, true);
                }
                else
                {  
                    grille tempgrille = palissadeRef.GetComponent<palissade>().derniereGrille;
                    tempgrille.changeHauteur(iHauteur, true);
                    grille tempgrilleBas = palissadeRefBas.GetComponent<palissade>().derniereGrille;
                    tempgrilleBas.changeHauteur(iHauteur, true);
                }
            }
        }
    }

    /// <summary>
    /// Restores one saved panel, using the array layout described in the comments below: index 1
    /// must match this line and index 4 picks the panel by slot. Only the first match is changed.
    /// </summary>
    public void rafficheGrillePerso(int[] grillePerso)
    {


        //la valeur 0 = meshgrille
        //la valeur 1 = palissade ref
        //la valeur 2 = hauteur knot
        //la valeur 3 = taille grille
        //la valeur 4 = positionGrille
        //la valeur 5 = pareFilet

        if (grillePerso[1] == ligneActu)
        {

            foreach (grille grilleTemp in gameObject.transform.GetComponentsInChildren<grille>())
            {
                if (grilleTemp.indice == grillePerso[4])
                {
                    grilleTemp.changeHauteur(grillePerso[2], false);
                    grilleTemp.initGrille(false, 0);
                    bool bPFSet = false;
                    if (grillePerso[5] == 1)
                        bPFSet = true;
                    grilleTemp.bPareFiletSet = bPFSet;

                    // Size 2 applies the mesh to the grille2m child, other sizes above 1 to the
                    // grille3m child, and size 1 or less to the panel itself.
                    if (grillePerso[3] > 1)
                    {
                        if (grillePerso[3] == 2)
                        {
                            grilleTemp.grille2m.GetComponent<grille>().changeMesh(grillePerso[0]);
                        }
                        else
                        {
                            grilleTemp.grille3m.GetComponent<grille>().changeMesh(grillePerso[0]);
                        }
                    }
                    else
                    {
                        grilleTemp.changeMesh(grillePerso[0]);
                    }
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Restores one saved post by slot index; nothing is done unless the post is double or carries
    /// a pare-ballon. Only the first post with that index is changed.
    /// </summary>
    public void raffichePoteauPerso(int[] poteauPerso)
    {
        //la position 0 contient la info sur le poteau double
        // la position 1 celle de lindice
        //la position 2 si le poteau a un filet
        //la position 3 si le poteau a un parballon

        if (poteauPerso[0] == 1 || poteauPerso[3] == 1)
        {

            foreach (poteau poteauTemp in gameObject.transform.GetComponentsInChildren<poteau>())
            {
                if (poteauTemp.indice == poteauPerso[1])
                {
                    if (poteauPerso[0] == 1)
                    {
                        poteauTemp.changeDoublePoteau(true);
                    }
                    if(poteauPerso[3] == 1)
                    {
                        // bPareBallon is set false first, so switchPareBallon starts from the
                        // false state.
                        poteauTemp.bPareBallon = false; //bue de pb
                        poteauTemp.switchPareBallon();
                    }
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Sizes the three ground pieces under Terrain0 (children 0 and 2 are side strips, child 1 the
    /// main area) from the palisade length and posObjets, then redraws the markings. Without
    /// corners only child 1 is shown. With corners the side strips are shown, scaled along z to
    /// posObjets, and placed at ±(palisade length - deltaFaceTerrain)/2 with local z reset to 0.
    /// </summary>
    private void creerTerrain()
    {
        if(ligneActu==2)
        {
            Debug.Log("posobjet " + posObjets.ToString());
            if (Global.angleType == 0)
            {
                Terrain0.transform.GetChild(0).gameObject.SetActive(false);
                Terrain0.transform.GetChild(2).gameObject.SetActive(false);
                Terrain0.transform.GetChild(1).localScale = new Vector3(10 * palissadeRef.GetComponent<palissade>().posObjets, 0.1f, 10 * posObjets);
            }
            else
            {
                float deltaParCote = 0;
                float deltaAvecCentimetre = 0;
                float deltaFaceTerrain = 1.1f;
                float deltaAvecCentimetreLateral = 0;
            

                // Per-corner offsets: square corners shorten the main area by a further 0.1 m and
                // lengthen it by 2.2 m instead of 2 m; round corners use +0.1 m. Both apply on top
                // of the fixed 2.1 m reduction below.
                if (Global.angleType == 2)
                {
                    deltaParCote = -0.1f;
                    deltaAvecCentimetre = 0.01f;
                    deltaFaceTerrain = 1.1f;
                    deltaAvecCentimetreLateral = 0;
                }
                else if (Global.angleType == 1)
                {
                    deltaParCote = 0.1f;
                    deltaAvecCentimetre = -0.01f;
                    deltaFaceTerrain = 1;
                    deltaAvecCentimetreLateral = 0.01f;
                }
                Terrain0.transform.GetChild(0).gameObject.SetActive(true);
                Terrain0.transform.GetChild(2).gameObject.SetActive(true);
                // The side strip x scale is 100 × (0.1 + two small offsets): 11 for square corners
                // and 10 for round ones.
                Terrain0.transform.GetChild(0).localScale = new Vector3(100f * (0.1f + deltaAvecCentimetre + deltaAvecCentimetreLateral), 0.1f, 10 * posObjets);
                Terrain0.transform.GetChild(0).position = new Vector3(-(palissadeRef.GetComponent<palissade>().posObjets - deltaFaceTerrain) / 2, 0, 0);
                Vector3 tempPos = Terrain0.transform.GetChild(0).localPosition;
                Terrain0.transform.GetChild(0).localPosition = new Vector3( tempPos.x, tempPos.y, 0);

                float deltaLongueurGauche = 2;
                if(Global.angleType == 2)
                    deltaLongueurGauche = 2.2f;
                Terrain0.transform.GetChild(1).localScale = new Vector3(10 * (palissadeRef.GetComponent<palissade>().posObjets - 2.1f + deltaParCote) , 0.1f, 10 * (posObjets + deltaLongueurGauche));
                Terrain0.transform.GetChild(2).localScale = new Vector3(100f * (0.1f + deltaAvecCentimetre + deltaAvecCentimetreLateral), 0.1f, 10 * posObjets);
                Terrain0.transform.GetChild(2).position = new Vector3((palissadeRef.GetComponent<palissade>().posObjets - deltaFaceTerrain) / 2, 0, 0);
                tempPos = Terrain0.transform.GetChild(2).localPosition;
                Terrain0.transform.GetChild(2).localPosition = new Vector3(tempPos.x, tempPos.y, 0);
            }

            majLignesTerrain();
        }
    }

    /// <summary>
    /// Shows field circles and the centre line by field size. When longueurTerrain is above 1700
    /// and largeurTerrain above 699 (cm), it redraws both lines' goal circles by colour and moves
    /// the centre circle next to this goal's line mask. Under 1500 they are hidden; otherwise the
    /// current state is kept. Both lines need butFronton built.
    /// </summary>
    public void majLignesTerrain()
    {
        if (longueurTerrain > 1700 && largeurTerrain > 699)
        {
            cercleCentreTerrain.transform.GetChild(0).gameObject.SetActive(false);
            cercleCentreTerrain.transform.GetChild(1).gameObject.SetActive(false);
            // Clearing both variants first means majLignesCercles only has to switch on the
            // variant that fits the colour.
            razLignesCercles(frontonGauche.GetComponent<fronton>().butFronton.GetComponentInChildren<but>());
            razLignesCercles(frontonDroite.GetComponent<fronton>().butFronton.GetComponentInChildren<but>());
            majLignesCercles(frontonGauche.GetComponent<fronton>().butFronton.GetComponentInChildren<but>());
            majLignesCercles(frontonDroite.GetComponent<fronton>().butFronton.GetComponentInChildren<but>());

            Transform masqueLigne = butFronton.transform.GetChild(0).GetChild(8).GetChild(0);
            if (masqueLigne)
            {
                Vector3 tempPos = masqueLigne.position;
                // Places the centre circle 1.5 cm above the ground, 0.1 m beyond the mask's z.
                cercleCentreTerrain.transform.position = new Vector3(0, 0.015f, tempPos.z + 0.1f);
            }
        }
        else
        {
            if (longueurTerrain < 1500)
            {
                cercleCentreTerrain.transform.GetChild(0).gameObject.SetActive(false);
                cercleCentreTerrain.transform.GetChild(1).gameObject.SetActive(false);
                razLignesCercles(frontonGauche.GetComponent<fronton>().butFronton.GetComponentInChildren<but>());
                razLignesCercles(frontonDroite.GetComponent<fronton>().butFronton.GetComponentInChildren<but>());
            }
        }
        float deltaAngle = 0f;
        if (Global.angleType > 0)
            deltaAngle = 2;
        // The centre line length follows the line: (posObjets, plus 2 with corners) / 10 as z
        // scale, e.g. 19 m with corners gives 2.1.
        cercleCentreTerrain.transform.GetChild(2).localScale = new Vector3(0.005f, 1f, (posObjets+deltaAngle) / 10);
    }

    /// <summary>
    /// Colour index 0 shows variant 0 of the goal marking and circle, and an index above 1 shows
    /// variant 1; index 1 shows circle variant 0 only and leaves the goal markings hidden.
    /// </summary>
    private void majLignesCercles(but monbut)
    {
        if (scriptCouleurs.indiceCouleurTerrain == 0)
        {
            monbut.transform.GetChild(0).GetChild(8).GetChild(0).gameObject.SetActive(true);
            cercleCentreTerrain.transform.GetChild(0).gameObject.SetActive(true);
        }
        else if (scriptCouleurs.indiceCouleurTerrain > 1)
        {
            monbut.transform.GetChild(0).GetChild(8).GetChild(1).gameObject.SetActive(true);
            cercleCentreTerrain.transform.GetChild(1).gameObject.SetActive(true);
        }
        else
            cercleCentreTerrain.transform.GetChild(0).gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides both marking variants under child 8 of the goal's first child; that hierarchy path
    /// must exist.
    /// </summary>
    private void razLignesCercles(but monbut)
    {
        monbut.transform.GetChild(0).GetChild(8).GetChild(0).gameObject.SetActive(false);
        monbut.transform.GetChild(0).GetChild(8).GetChild(1).gameObject.SetActive(false);
    }




    public void ajoutAccessoire(string nomAccessoire, int position)
    {
        Debug.Log("AJOUT ACCESSOIRE " + nomAccessoire);
        float positionZpoteau = 0;
        foreach (poteau poteautemp in gameObject.GetComponentsInChildren<poteau>())
        {
            if (poteautemp.indice == position)
                positionZpoteau = poteautemp.transform.localPosition.z;
        }
        int deltaOrientationObj = -90;
        if (ligneActu == 2)
            deltaOrientationObj = 90;


        GameObject temp = (GameObject)Instantiate(Resources.Load("objets/" + nomAccessoire), new Vector3(0, 0, -positionZpoteau), Quaternion.Euler(-90, (deltaOrientationObj), 0));


        Global.ChangeLayers(temp, "Frontons");
        temp.transform.parent = gameObject.transform;
        temp.transform.localPosition = new Vector3(-0.8f + ((ligneActu - 2) * 1.6f), 0, positionZpoteau);
        temp.GetComponent<accessoires>().indicePos = position;
        temp.GetComponent<accessoires>().nomAccessoire = nomAccessoire;


        // on met à jour le tableau des accessoires

        tabAccessoiresVelo[position] = nomAccessoire;
    }

    /// <summary>
    /// Frees the slot and rebuilds every sensor block, so the freed post gets one again.
    /// </summary>
    public void suppressionAccessoire(string nomAccessoire, int position)
    {

        tabAccessoiresVelo[position] = null;

        //on reparcours le fonton en creant les capteurs, car il s'agit d'un nouvel emplacement libre

        creerBlocsCapteurs(transform.position.x);
    }

    /// <summary>
    /// Deletes all sensor blocks and creates a pair, one per container, for each odd slot from 1 to
    /// Length - 2 that is a post, has no accessory in tabAccessoiresVelo and is not next to a goal
    /// slot. Slot 0 is never filled, so slot 1 never gets a block; poteauBut slots sit next to goal
    /// slots, so goal posts get none.
    /// </summary>
    public void creerBlocsCapteurs(float positionX)
    {
        // On supprime toutes les capteurs existant pour repartir à neuf.
        foreach (Transform child in ConteneurCapteursPoubelle.transform)
        {
            // Destroy is deferred to the end of the frame, so the old blocks are removed only
            // after the new ones exist.
            Destroy(child.gameObject);
        }

        foreach (Transform child in ConteneurCapteursVelo.transform)
        {
            Destroy(child.gameObject);
        }


        ConteneurCapteursPoubelle.SetActive(true);
        ConteneurCapteursVelo.SetActive(true);

        // Steps by 2 so that only post slots are visited.
        for (int i = 1; i < tabAccessoiresPoubelle.Length - 1; i=i+2)        {
            if (tabAccessoiresVelo[i] == null || tabAccessoiresVelo[i] == "")
            { 

                if (tabConstruction[i] != null && tabConstruction[i].Contains("poteau")  && tabConstruction[i - 1] != null && !tabConstruction[i - 1].Contains("but") && !tabConstruction[i + 1].Contains("but"))
                {

                    //on calcuke l'ecartement du bloc par rapport a l'axe de la ligne du fonton
                    
                    float ecartementXBlocCapteur = 0.8f;
                    
                    // The two lines put their blocks 0.8 m off the line on opposite sides.
                    if (ligneActu == 3)
                    {
                        ecartementXBlocCapteur = -0.8f;
                    }

                    //on calcule le recul du bloc pour les angles arrondis
                    float recul = 0f;
                    if(Global.angleType > 0)                    
                    { 
                        recul = 1;                            
                    }
                    if (Global.angleType == 2)
                    {
                        recul = 1.1f;                      
                    }
                    

                    // Starting z comes from the slot index: 0.25 m per slot, less 0.25, the corner
                    // recul and half the line. E.g. slot 9 with no corners and posObjets 19 gives
                    // -7.5. This position is replaced below by the post's position.
                    GameObject temp = (GameObject)Instantiate(Resources.Load("objets/blocCapteur"), new Vector3(positionX - ecartementXBlocCapteur, 0, (i * 0.25f) - 0.25f - recul - posObjets/2), Quaternion.Euler(0, 90, 0));
                    temp.GetComponentInChildren<capteurAccessoire>().indiceBloc = i;
                    temp.transform.parent = ConteneurCapteursPoubelle.transform;
                    Global.ChangeLayers(temp, "Frontons");

                    GameObject temp2 = (GameObject)Instantiate(Resources.Load("objets/blocCapteur"), new Vector3(positionX - ecartementXBlocCapteur, 0, (i * 0.25f) - 0.25f - recul - posObjets / 2), Quaternion.Euler(0, 90, 0));
                    temp2.GetComponentInChildren<capteurAccessoire>().indiceBloc = i;
                    temp2.transform.parent = ConteneurCapteursVelo.transform;
                    Global.ChangeLayers(temp2, "Frontons");

                    // on recupère la position du poteau pour determiner l'ecartement en X du bloc' et on supprime le recul ajouté pour les angles arrondis

                    poteau[] tabPoteautemp = gameObject.GetComponentsInChildren<poteau>();

                    Vector3 posInterm = new Vector3(0, 0, 0);

                    foreach (poteau poteauTemp in tabPoteautemp)
                    {
                        if (poteauTemp.indice == i)
                        {
                            posInterm = poteauTemp.transform.position;
                        }
                    }

                    // Final placement comes from the matching post's world position (the origin if
                    // none matches), with the same x offset, written as a local position within
                    // the containers.
                    temp.transform.localPosition = new Vector3(posInterm.x - ecartementXBlocCapteur, 0, posInterm.z);
                    temp2.transform.localPosition = new Vector3(posInterm.x - ecartementXBlocCapteur, 0, posInterm.z );
                    

                }
            }
        }

    }
    /// <summary>
    /// Recupère le première ou dderniere grille qui s'avère noon null
    /// </summary>
    /// <param name="sens"></param>
    /// <returns></returns>
    public Transform getFirstLastGrille(int sens)
    {
        // Starts at case50 and keeps the level-1 panel farthest from it: the highest index for
        // sens < 0 and the lowest for sens > 0. Returns null if none qualifies or if sens is 0.
        int prochaineindice = case50;
        Transform infoLastgrille = null;

        foreach (grille grilleTemp in gameObject.GetComponentsInChildren<grille>())
        {
            if (grilleTemp.niveau == 1)
            {
                if (sens < 0 && prochaineindice < grilleTemp.indice)
                {
                    infoLastgrille = grilleTemp.transform;
                    prochaineindice = grilleTemp.indice;
                }
                else if (sens > 0 && prochaineindice > grilleTemp.indice)
                {
                    infoLastgrille = grilleTemp.transform;
                    prochaineindice = grilleTemp.indice;
                }

            }
        }
        return infoLastgrille;
    }

    /// <summary>
    /// Keeps the first-level panel nearest to indicePoteau before it (sens &lt; 0) or after it
    /// (sens &gt; 0), and returns its height. Returns 1 if no panel is found.
    /// </summary>
    public int getHauteurPrecNextGrille(int indicePoteau, int sens)

    {
        // The start bound of 0 or tabBase.Length lets the first qualifying panel win, after which
        // only panels closer to indicePoteau replace it.
        int prochaineindice = sens < 0 ? 0 : tabBase.Length;
        grille grilleRecup = null;

        foreach (grille grilleTemp in gameObject.GetComponentsInChildren<grille>())
        {
            if (grilleTemp.niveau == 1)
            {
                if (sens < 0 && grilleTemp.indice < indicePoteau && prochaineindice < grilleTemp.indice)
                {
                    grilleRecup = grilleTemp;
                    prochaineindice = grilleTemp.indice;
                }
                else if (sens > 0 && grilleTemp.indice > indicePoteau && prochaineindice > grilleTemp.indice)
                {
                    grilleRecup = grilleTemp;
                    prochaineindice = grilleTemp.indice;
                }
            }
        }
        if (grilleRecup != null)
            return grilleRecup.taille;
        else
            return 1;

    }

    /// <summary>
    /// Recupère le premier ou le dernier poteau du fronton
    /// </summary>
    /// <param name="sens"></param>
    /// <returns></returns>
    public Transform getFirstLastPoteau(int sens)
    {
        // Same search as getFirstLastGrille, but over every post regardless of level, starting at
        // case50; returns null if none qualifies.
        int prochaineindice = case50;
        Transform infoLastPoteau = null;

        foreach (poteau poteauTemp in gameObject.GetComponentsInChildren<poteau>())
        {
            if (sens < 0 && prochaineindice < poteauTemp.indice)

            {
                infoLastPoteau = poteauTemp.transform;
                prochaineindice = poteauTemp.indice;
            }
            else if (sens > 0 && prochaineindice > poteauTemp.indice)
            {
                infoLastPoteau = poteauTemp.transform;
                prochaineindice = poteauTemp.indice;
            }
        }
        return infoLastPoteau;
    }

    /// <summary>
    /// Prend les paramètres génrau  appliqué au mode pare ballon et les applique aux objets du des frontons
    /// </summary>
    /// <param name="hauteurPareBallon"></param>
    public void switchPareBallon(int hauteurPareBallon)
    {
        // Does nothing outside Global.bModePareBallon. Stores the height as this line's default
        // and greys out this line's second panel-height toggle when the height is 2. It then
        // pushes the mode to the panels, to the adjoining palisade panels when corners sit outside
        // the palisades, to the goal and to the posts.
        if (Global.bModePareBallon)
        {

            // on gère les cases à cocher pour les general par defaut
            if (ligneActu == 2)
            {
                Global.hauteurPareBallonDefaut2 = hauteurPareBallon;
                Toggle paniersGrilles1 = GameObject.Find("ToggleHauteurGrilles22").GetComponent<Toggle>();
                if (hauteurPareBallon == 2)
                {
                    paniersGrilles1.interactable = false;
                    paniersGrilles1.GetComponentInChildren<Text>().color = new Color(0.706f, 0.706f, 0.706f);
                }
                else
                {
                    paniersGrilles1.interactable = true;
                    paniersGrilles1.GetComponentInChildren<Text>().color = new Color(1, 1, 1);
                }
            }
            else
            {
                Global.hauteurPareBallonDefaut3 = hauteurPareBallon;
                Toggle paniersGrilles2 = GameObject.Find("ToggleHauteurGrilles32").GetComponent<Toggle>();
                if (hauteurPareBallon == 2)
                {
                    paniersGrilles2.interactable = false;
                    paniersGrilles2.GetComponentInChildren<Text>().color = new Color(0.706f, 0.706f, 0.706f);
                }
                else
                {
                    paniersGrilles2.interactable = true;
                    paniersGrilles2.GetComponentInChildren<Text>().color = new Color(1, 1, 1);
                }
            }


            // On envois l'info pour changer l'affichage des grilles pour chaque grilles
            foreach (grille grilleTemp in gameObject.GetComponentsInChildren<grille>())
            {
                if (grilleTemp.niveau == 1)
                {
                    grilleTemp.majPareFilet();
                }
            }

            if (Global.angleType > 0)
            {

                if(Global.bAnglesDansPalissade == false)
                {
                    if (ligneActu == 2)
                    {
                        grille tempgrille = palissadeRef.GetComponent<palissade>().premiereGrille;
                        tempgrille.majPareFilet();
                        grille tempgrilleBas = palissadeRefBas.GetComponent<palissade>().premiereGrille;
                        tempgrilleBas.majPareFilet();
                    }
                    else
                    {
                        grille tempgrille = palissadeRef.GetComponent<palissade>().derniereGrille;
                        tempgrille.majPareFilet();
                        grille tempgrilleBas = palissadeRefBas.GetComponent<palissade>().derniereGrille;
                        tempgrilleBas.majPareFilet();
                    }
                }

            }
            // on envois l'info au but


            but bututil = gameObject.GetComponentInChildren<but>();
            if (bututil != null)
                bututil.majPareFilet();

            // on rend les poteaux debout
            foreach (poteau poteauTemp in gameObject.GetComponentsInChildren<poteau>())
            {

                // Goal posts take this line's stored default height; other posts show their
                // attachment masks when the height is above 0.
                if (poteauTemp.name.Contains("But"))
                {
                    poteauTemp.bPareBallon = true;
                    // On regle les hauteurs de chaque niveau de filet
                    if (ligneActu == 2)
                    {
                        poteauTemp.changeHauteur(Global.hauteurPareBallonDefaut2);
                    }
                    else
                    {
                        poteauTemp.changeHauteur(Global.hauteurPareBallonDefaut3);

                    }
                }
                else if (hauteurPareBallon > 0)
                    poteauTemp.affMasqueAttaches(true);
                else
                    poteauTemp.affMasqueAttaches(false); ;
            }



        }
    }

    /// <summary>
    /// Requires a goal among the children; otherwise GetComponentInChildren returns null and the
    /// call fails.
    /// </summary>
    public void majGrillesPanneauBut()
    {
        but butRecup = gameObject.GetComponentInChildren<but>();
        butRecup.affichePaniersButPrincipal();
    }
}
