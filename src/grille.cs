/*
 * Manages one fence panel in a row of panels and posts: its height of 1, 2 or 3 built from a base
 * panel and two stacked children, its frame and infill materials, its selection mark and the
 * editing panels opened when it is clicked. A base panel (niveau 1) owns the height and shows or
 * hides its two stacked children, while stacked panels forward height changes to it and read the
 * height back from it. After a height change, a base panel rebuilds the ordered list of its row
 * from paliFrontonObjet, finds the neighbouring posts by indice, and raises each post to the
 * taller of the two panels it separates, crossing into the adjacent row at corners. Start or
 * initGrille must assign paliFrontonObjet before a base panel's height changes. Global.grilleSelec
 * holds the single selected panel shared by all instances.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class grille : MonoBehaviour
{
    /// <summary>
    /// Set to true once this panel gets a height or material of its own: through changeHauteur with
    /// bGlobal false, through changeMesh with an explicit material, or when a stacked child
    /// forwards a height. Nothing here sets it back to false.
    /// </summary>
    public bool bPersonnalisee = false;

    /// <summary>
    /// Material code 0 to 5, used both as the index into nouvelleMesh and by changeMateriau: 0 to 2
    /// take the steel frame and 3 to 5 the stainless frame, while the pairs 0 and 3, 1 and 4, 2 and
    /// 5 share the textureCacheVis, wood and plastic infills.
    /// </summary>
    public int perso;
    public bool bPareFiletSet = false;

    /// <summary>
    /// Stacked panels copy palissadeFronton and indice from the base grille on their parent in
    /// Start, and delegate their height to it.
    /// </summary>
    public int niveau = 1; // 1 = grille de base (1m), 2 = grille superposée
    /// <summary>
    /// On a stacked panel this holds the last requested value, but getHauteur reads the base
    /// panel's taille instead.
    /// </summary>
    public int taille = 1; // 1 = 1m, 2 = 2m, 3 = 3m
    public Color couleur;

    /// <summary>
    /// In the row numbering searched by GetNextPrevious, odd values are posts and even values are
    /// panels. A neighbour is the nearest odd or even value above or below this one.
    /// </summary>
    public int indice = -1; // identifiant unique de cette grille
    public bool bCompter = true;

    /// <summary>
    /// Values other than 0, 1 and 2 make creerMeshes leave nouvelleMesh unchanged.
    /// </summary>
    public int largeurGrille = 0; // 0 = 1m, 1 = 1.55, 2 = 2m

    public Mesh meshAcier1m;
    public Mesh meshAcier1m55;
    public Mesh meshAcier2m;
    public Mesh meshBois1m;
    public Mesh meshBois1m55;
    public Mesh meshBois2m;
    public Mesh meshPlastique1m;
    public Mesh meshPlastique1m55;
    public Mesh meshPlastique2m;
    /// <summary>
    /// Six mesh slots indexed by perso. creerMeshes fills slots 3 to 5 with the same meshes as 0 to
    /// 2, so the stainless variants differ only by the materials that changeMateriau assigns.
    /// </summary>
    Mesh[] nouvelleMesh = new Mesh[6];

    public Material textureBois;
    public Material texturePlastique;
    public Material textureCacheVis;

    /// <summary>
    /// While true, changeHauteur and changeMesh do nothing. OnClick holds it true while it opens
    /// the panel and sets the UI toggles through majUIGrille, then clears it.
    /// </summary>
    public bool bEmpecherNotificationToggle = false;
    /// <summary>
    /// Makes activerGrille hand the mark of a base panel to the butBr component on its parent.
    /// </summary>
    public bool bButBresilien = false;

    /// <summary>
    /// Panel belonging to an accessory. Start takes its indice and row from the accessory
    /// hierarchy, changeHauteur ignores it, changeMesh leaves its stacked children alone, and
    /// OnClick dims the height panel.
    /// </summary>
    public bool bPortail = false;

    public GameObject grille2m;
    public GameObject grille3m;

    public bool bAngle = false; // false= grille normale, true= grille angle (à ajouter chaque cote d'un angle qui n'est pas un angle rond !!)
    public bool bAngleRond = false; // false= grille normale ou grille angle normale, true= grille angle rond
    /// <summary>
    /// initGrille looks up paliFrontonObjet by a fixed object name for each value; values outside 0
    /// to 3 leave it as it was.
    /// </summary>
    public int palissadeFronton = 0; // 0 = palissadeHaut, 1 = palissadeBas, 2 = frontonGauche, 3 = frontonDroite
    public GameObject paliFrontonObjet = null;
    /// <summary>
    /// Parallel arrays rebuilt by setListesGrilles: listeIndices holds the indice of every
    /// grillesPoteaux entry in the current row, and listeGrilles holds its transform at the same
    /// position.
    /// </summary>
    public int[] listeIndices = new int[1];
    public Transform[] listeGrilles = new Transform[1];
    /// <summary>
    /// Chooses whose default height initGrille and majPareFilet apply to an angle panel; any value
    /// other than -1 takes the second branch.
    /// </summary>
    public int iDernierPremier; // -1 = dernier, 1 = premier

    // Materiaux pour grilles
    public Material matInox;
    /// <summary>
    /// changeMateriau puts matAcier or matInox into material slot 0, and the infill material into
    /// slot 2.
    /// </summary>
    public Material matAcier;

    /// <summary>
    /// Makes initGrille start its default height at 2, makes changeHauteur and changeMesh ignore
    /// the panel, and makes OnClick dim the height panel. changeMateriau still applies codes 0 and
    /// 3 to it.
    /// </summary>
    public bool bCombineBresilien = false; // pour grillage sur after du combiné tekies

    // Use this for initialization
    void Start()
    {
        // A one-time copy taken at start; later changes to Global.bPareFilet do not reach this
        // field.
        bPareFiletSet = Global.bPareFilet;

        // A stacked panel adopts the row and indice of the base grille on its parent, so neighbour
        // searches and height lookups behave as they do for the base.
        if (niveau > 1)
        {
            var parent = transform.parent.GetComponent<grille>();
            palissadeFronton = parent.palissadeFronton;
            indice = parent.indice;
        }

        // The object whose name decides the row is three levels up: a name containing Haut selects
        // the upper palissade, and any other name selects the lower one. indice comes from the
        // accessoires component two levels up.
        if (bPortail)
        {
            indice = gameObject.transform.parent.transform.parent.GetComponent<accessoires>().indicePos;
            if (gameObject.transform.parent.parent.parent.name.Contains("Haut"))
            {
                palissadeFronton = 0;
                paliFrontonObjet = GameObject.Find("PalissadeHaut");
            }
            else
            {
                palissadeFronton = 1;
                paliFrontonObjet = GameObject.Find("palissadeBas");
            }
        }

        // Angle-rond panels never get meshes, and changeMesh and changeMateriau skip them as well.
        if (!bAngleRond) creerMeshes();
    }

    /// <summary>
    /// Chooses the default height for this panel's row and looks up paliFrontonObjet. For a base
    /// panel with bChangeHauteur set, it then applies the larger of that default and hauteurForcee.
    /// Example: a default of 2 with hauteurForcee 3 gives changeHauteur(3, true), while
    /// hauteurForcee 0 keeps the default.
    /// </summary>
    public void initGrille(bool bChangeHauteur, int hauteurForcee)
    {
        int hauteurPersoInit = Global.hauteurCadresDefaut0;

        // A combined panel starts at 2, but the BAS, GAUCHE and DROITE branches below overwrite
        // it. The value therefore survives only in the upper row, and only when the angle rule
        // there does not apply.
        if (bCombineBresilien) hauteurPersoInit = 2;

        if (palissadeFronton == 0) //HAUT
        {
            paliFrontonObjet = GameObject.Find("PalissadeHaut");
            // When angles are not counted inside the palissade, an angle panel at either end takes
            // the default of the fronton it meets: the left one for -1 and the right one
            // otherwise.
            if (bAngle && !Global.bAnglesDansPalissade)
            {
                if (iDernierPremier == -1)
                {
                    hauteurPersoInit = Global.hauteurCadresDefaut2; // gauche
                }
                else
                {
                    hauteurPersoInit = Global.hauteurCadresDefaut3; // droite
                }
            }
        }
        else if (palissadeFronton == 1) // BAS
        {
            paliFrontonObjet = GameObject.Find("palissadeBas");
            hauteurPersoInit = Global.hauteurCadresDefaut1;
            if (bAngle && !Global.bAnglesDansPalissade)
            {
                if (iDernierPremier == -1)
                {
                    hauteurPersoInit = Global.hauteurCadresDefaut2; // gauche
                }
                else
                {
                    hauteurPersoInit = Global.hauteurCadresDefaut3; // droite
                }
            }
        }
        else if (palissadeFronton == 2) // GAUCHE
        {
            // On the side frontons, an angle panel takes the upper row's default for -1 and the
            // lower row's default otherwise.
            paliFrontonObjet = GameObject.Find("FrontonGauche");
            hauteurPersoInit = Global.hauteurCadresDefaut2;
            if (bAngle && !Global.bAnglesDansPalissade)
            {
                if (iDernierPremier == -1)
                {
                    hauteurPersoInit = Global.hauteurCadresDefaut0; // haut
                }
                else
                {
                    hauteurPersoInit = Global.hauteurCadresDefaut1; // bas
                }
            }
        }
        else if (palissadeFronton == 3) // DROITE
        {
            paliFrontonObjet = GameObject.Find("FrontonDroite");
            hauteurPersoInit = Global.hauteurCadresDefaut3;
            if (bAngle && !Global.bAnglesDansPalissade)
            {
                if (iDernierPremier == -1)
                {
                    hauteurPersoInit = Global.hauteurCadresDefaut0; // haut
                }
                else
                {
                    hauteurPersoInit = Global.hauteurCadresDefaut1; // bas
                }
            }
        }

        // Stacked panels are skipped because their height lives on the base panel.
        if (bChangeHauteur)
        {
            if (niveau == 1)
            {
                // Passing bGlobal true leaves bPersonnalisee unchanged, so defaults applied here
                // do not count as a personal choice. paliFrontonObjet has already been set above,
                // which matters because changeHauteur reaches setListesGrilles through
                // changeHauteurPoteauxAutour.
                changeHauteur(Mathf.Max(hauteurPersoInit, hauteurForcee), true);
            }
        }
    }

    /// <summary>
    /// Must run again if largeurGrille changes, since changeMesh only rebuilds the slots when the
    /// slot it needs is null.
    /// </summary>
    void creerMeshes()
    {
        if (largeurGrille == 0) //1mètre pour baby foot
        {
            nouvelleMesh[0] = meshAcier1m;
            nouvelleMesh[1] = meshBois1m;
            nouvelleMesh[2] = meshPlastique1m;
            nouvelleMesh[3] = meshAcier1m;
            nouvelleMesh[4] = meshBois1m;
            nouvelleMesh[5] = meshPlastique1m;
        }
        else if (largeurGrille == 1) // 1.55 pour minigolf
        {
            nouvelleMesh[0] = meshAcier1m55;
            nouvelleMesh[1] = meshBois1m55;
            nouvelleMesh[2] = meshPlastique1m55;
            nouvelleMesh[3] = meshAcier1m55;
            nouvelleMesh[4] = meshBois1m55;
            nouvelleMesh[5] = meshPlastique1m55;
        }
        else if (largeurGrille == 2) // 2m cast
        {
            nouvelleMesh[0] = meshAcier2m;
            nouvelleMesh[1] = meshBois2m;
            nouvelleMesh[2] = meshPlastique2m;
            nouvelleMesh[3] = meshAcier2m;
            nouvelleMesh[4] = meshBois2m;
            nouvelleMesh[5] = meshPlastique2m;
        }
    }

    /// <summary>
    /// Pure white is replaced by the third entry of Global.tabCouleur. The colour is written to the
    /// shared material, so every renderer using that material changes with it.
    /// </summary>
    void changeCouleur(Color coul)
    {
        if (coul == Color.white)
        {
            couleur = Global.tabCouleur[2];
        }
        else
        {
            couleur = coul;
        }

        GetComponent<Renderer>().sharedMaterial.color = couleur;
    }

    /// <summary>
    /// Records a new height and shows the matching stacked panels. A stacked panel forwards the
    /// request to its base grille and, if its own level is no longer shown, passes the selection to
    /// the base. A base panel then updates the posts on either side of it.
    /// </summary>
    public void changeHauteur(int hauteur, bool bGlobal)
    {
        if (!bEmpecherNotificationToggle) // à cause des grilles persos au depart
        {
            if (!bPortail && !bCombineBresilien) // les grillages d'accessoires ne sont pas modifiables
            {
                this.taille = hauteur;
                if (niveau > 1) // transmettre les changements de hauteur à la grille de base
                {
                    grille baseGrille = transform.parent.GetComponent<grille>();
                    baseGrille.changeHauteur(hauteur, bGlobal);
                    // The stacked panel is marked personalised whatever bGlobal says, while the
                    // base panel follows bGlobal in its own call.
                    this.bPersonnalisee = true;

                    // Example: a panel with niveau 2 receives height 1, so its level is hidden.
                    // The mark moves from it, and from any other selected panel, to the base
                    // panel, and the UI shows the base panel's material with height 1.
                    if (niveau > hauteur) // on veut retourner à dessus de base
                    {
                        // desactiver sélection grille actuelle
                        if (Global.grilleSelec != null && Global.grilleSelec != this)
                        {
                            Global.grilleSelec.activerGrille(false);
                        }

                        this.activerGrille(false);
                        baseGrille.activerGrille(true);

                        Global.grilleSelec = baseGrille;
                        baseGrille.majUIGrille(baseGrille.perso, hauteur);
                    }
                }
                else
                {
                    // Child 0 and child 1 of a base panel are its stacked levels. Height 1 hides
                    // both, 2 shows child 0 only, 3 shows both, and any other value hides both, as
                    // height 1 does.
                    if (hauteur == 1) // 1m
                    {
                        gameObject.transform.GetChild(0).gameObject.SetActive(false);
                        gameObject.transform.GetChild(1).gameObject.SetActive(false);
                        if (!bGlobal) this.bPersonnalisee = true;
                    }
                    else if (hauteur == 2) // 2m
                    {
                        gameObject.transform.GetChild(0).gameObject.SetActive(true);
                        gameObject.transform.GetChild(1).gameObject.SetActive(false);
                        if (!bGlobal) this.bPersonnalisee = true;
                    }
                    else if (hauteur == 3) // 3m
                    {
                        gameObject.transform.GetChild(0).gameObject.SetActive(true);
                        gameObject.transform.GetChild(1).gameObject.SetActive(true);
                        if (!bGlobal) this.bPersonnalisee = true;
                    }
                    else
                    {
                        gameObject.transform.GetChild(0).gameObject.SetActive(false);
                        gameObject.transform.GetChild(1).gameObject.SetActive(false);
                        if (!bGlobal) this.bPersonnalisee = true;
                    }

                    // Runs after the children are set, so the neighbouring posts are sized from
                    // this panel's new taille through getHauteur.
                    if (!bPortail && !bCombineBresilien) changeHauteurPoteauxAutour();
                }
            }
        }
    }

    /// <summary>
    /// Height of the stack this panel belongs to: the base panel's taille for a stacked panel, and
    /// its own taille otherwise.
    /// </summary>
    public int getHauteur()
    {
        if (niveau > 1)
        {
            return transform.parent.GetComponent<grille>().taille;
        }
        else
        {
            return taille;
        }
    }

    /// <summary>
    /// Sets the post before this panel and the post after it to the taller of the two panels each
    /// post separates. On each side it looks for the nearest post in this row and the nearest panel
    /// past it. When the row ends after that post, the panel is taken from an end of the adjacent
    /// row. When no post is found on that side, both the post and the panel come from the adjacent
    /// row. Pare-ballon posts keep their height, and volley posts get changeHauteurVolley instead
    /// of changeHauteur.
    /// </summary>
    void changeHauteurPoteauxAutour()
    {
        // trouve les poteaux devant et derrière, et met à jour leur hauteur
        setListesGrilles();

        Transform tempPoteau = GetNextPrevious(-1); // previous (calcul en amont)
        if (tempPoteau != null)
        {
            if (tempPoteau.GetComponentInChildren<poteau>() != null)
            {
                // The search is relative to this panel's indice, not the post's. With this panel
                // at 6 and entries 1 to 8, the post is 5 and the panel found is 4, the one past
                // the post.
                Transform tempGrille2 = GetNextPrevious(-2); // 2eme grille
                if (tempGrille2 != null)
                {
                    if (tempGrille2.GetComponentInChildren<grille>() != null)
                    {
                        // Example: the panel past the post reads 2 and this panel reads 3, so the
                        // post gets 3. Both values come from getHauteur, so stacked panels report
                        // their base height.
                        int hauteurMaxApres = Mathf.Max(tempGrille2.GetChild(0).GetComponent<grille>().getHauteur(), getHauteur());

                        // A post with bPareBallon set keeps its height in every branch of this
                        // method.
                        if (tempPoteau.GetComponentInChildren<poteau>().bPareBallon == false)
                        {
                            if (tempPoteau.GetComponentInChildren<poteau>().bVolley == false)
                            {
                                tempPoteau.GetComponentInChildren<poteau>().changeHauteur(hauteurMaxApres);
                            }
                            else
                            {
                                tempPoteau.GetComponentInChildren<poteau>().changeHauteurVolley(hauteurMaxApres);
                            }
                        }
                    }
                }
                else
                {
                    // The post closes this row on the side of lower indices, so the panel past it
                    // is taken from an end of a neighbouring row. That row is the left fronton for
                    // the two palissades and the upper palissade for the two frontons, and the
                    // sign passed picks which end of it.
                    GameObject paliFrontonAutreBord = null;

                    if (this.palissadeFronton == 0) //HAUT
                    {
                        paliFrontonAutreBord = GameObject.Find("FrontonGauche");

                        tempGrille2 = GetFirstLastAutreBord(paliFrontonAutreBord, 2); // last grillefronton
                    }
                    else if (this.palissadeFronton == 1) // BAS
                    {
                        paliFrontonAutreBord = GameObject.Find("FrontonGauche");

                        tempGrille2 = GetFirstLastAutreBord(paliFrontonAutreBord, -2); // first grillefronton
                    }
                    else if (this.palissadeFronton == 2) // GAUCHE
                    {
                        paliFrontonAutreBord = GameObject.Find("PalissadeHaut");

                        tempGrille2 = GetFirstLastAutreBord(paliFrontonAutreBord, 2); // last grilleautkips
                    }
                    else if (this.palissadeFronton == 3) // DROITE
                    {
                        paliFrontonAutreBord = GameObject.Find("PalissadeHaut");

                        tempGrille2 = GetFirstLastAutreBord(paliFrontonAutreBord, -2); // first grilleautkips
                    }

                    // If the neighbouring row gives no panel at that end, the post keeps its
                    // height.
                    if (tempGrille2 != null && tempGrille2.GetComponentInChildren<grille>() != null)
                    {
                        int hauteurMaxApres = Mathf.Max(tempGrille2.GetChild(0).GetComponent<grille>().getHauteur(), getHauteur());

                        if (tempPoteau.GetComponentInChildren<poteau>().bPareBallon == false)
                        {
                            if (tempPoteau.GetComponentInChildren<poteau>().bVolley == false)
                            {
                                tempPoteau.GetComponentInChildren<poteau>().changeHauteur(hauteurMaxApres);
                            }
                            else
                            {
                                tempPoteau.GetComponentInChildren<poteau>().changeHauteurVolley(hauteurMaxApres);
                            }
                        }
                    }
                }
            }
        }
        else // si previous est null on est tout à gauche de la rangée
        {
            // No post lies below this panel's indice, so the corner post and the panel across the
            // corner both come from the neighbouring row, chosen as in the branch above.
            Transform tempGrilleAngle = null;

            if (this.palissadeFronton == 0) //HAUT
            {
                GameObject frontonGauche = GameObject.Find("FrontonGauche");

                tempPoteau = GetFirstLastAutreBord(frontonGauche, 1); // first poteaufronton
                tempGrilleAngle = GetFirstLastAutreBord(frontonGauche, 2); // last grillefronton
            }
            else if (this.palissadeFronton == 1) // BAS
            {
                GameObject frontonGauche = GameObject.Find("FrontonGauche");

                tempPoteau = GetFirstLastAutreBord(frontonGauche, -1); // last poteaufronton
                tempGrilleAngle = GetFirstLastAutreBord(frontonGauche, -2); // first grillefronton
            }
            else if (this.palissadeFronton == 2) // GAUCHE
            {
                GameObject palissadeH = GameObject.Find("PalissadeHaut");

                tempPoteau = GetFirstLastAutreBord(palissadeH, 1); // first poteauautkips
                tempGrilleAngle = GetFirstLastAutreBord(palissadeH, 2); // last grilleautkips
            }
            else if (this.palissadeFronton == 3) // DROITE
            {
                GameObject palissadeH = GameObject.Find("PalissadeHaut");

                tempPoteau = GetFirstLastAutreBord(palissadeH, -1); // last poteauautkips
                tempGrilleAngle = GetFirstLastAutreBord(palissadeH, -2); // first grilleautkips
            }

            // All four lookups must succeed; otherwise the corner post is left unchanged.
            if (tempPoteau != null && tempPoteau.GetComponentInChildren<poteau>() != null && tempGrilleAngle != null && tempGrilleAngle.GetComponentInChildren<grille>() != null)
            {
                int hauteurMaxApres = Mathf.Max(tempGrilleAngle.GetChild(0).GetComponent<grille>().getHauteur(), getHauteur());

                if (tempPoteau.GetComponentInChildren<poteau>().bPareBallon == false)
                {
                    if (tempPoteau.GetComponentInChildren<poteau>().bVolley == false)
                    {
                        tempPoteau.GetComponentInChildren<poteau>().changeHauteur(hauteurMaxApres);
                    }
                    else
                    {
                        tempPoteau.GetComponentInChildren<poteau>().changeHauteurVolley(hauteurMaxApres);
                    }
                }
            }
        }

        // The same procedure on the side of higher indices. Here the neighbouring rows are the
        // right fronton for the palissades and the lower palissade for the frontons.
        tempPoteau = GetNextPrevious(1); // next (calcul en aval)
        if (tempPoteau != null)
        {
            if (tempPoteau.GetComponentInChildren<poteau>() != null)
            {
                // The lowest even indice above this panel, which is the panel just past the next
                // post.
                Transform tempGrilleAngle = GetNextPrevious(2); // 2eme grille
                if (tempGrilleAngle != null)
                {
                    if (tempGrilleAngle.GetComponentInChildren<grille>() != null)
                    {
                        if (tempGrilleAngle.GetChild(0).GetComponent<grille>() != null)
                        {
                            int hauteurMaxApres = Mathf.Max(tempGrilleAngle.GetChild(0).GetComponent<grille>().getHauteur(), getHauteur());

                            if (tempPoteau.GetComponentInChildren<poteau>().bPareBallon == false)
                            {
                                if (tempPoteau.GetComponentInChildren<poteau>().bVolley == false)
                                {
                                    tempPoteau.GetComponentInChildren<poteau>().changeHauteur(hauteurMaxApres);
                                }
                                else
                                {
                                    tempPoteau.GetComponentInChildren<poteau>().changeHauteurVolley(hauteurMaxApres);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // The next post ends this row, so the panel past it comes from an end of the
                    // right fronton or the lower palissade.
                    GameObject paliFrontonAutreBord = null;

                    if (this.palissadeFronton == 0) //HAUT
                    {
                        paliFrontonAutreBord = GameObject.Find("FrontonDroite");

                        tempGrilleAngle = GetFirstLastAutreBord(paliFrontonAutreBord, 2); // last grillefronton
                    }
                    else if (this.palissadeFronton == 1) // BAS
                    {
                        paliFrontonAutreBord = GameObject.Find("FrontonDroite");

                        tempGrilleAngle = GetFirstLastAutreBord(paliFrontonAutreBord, -2); // first grillefronton
                    }
                    else if (this.palissadeFronton == 2) // GAUCHE
                    {
                        paliFrontonAutreBord = GameObject.Find("palissadeBas");

                        tempGrilleAngle = GetFirstLastAutreBord(paliFrontonAutreBord, 2); // last grilleautkips
                    }
                    else if (this.palissadeFronton == 3) // DROITE
                    {
                        paliFrontonAutreBord = GameObject.Find("palissadeBas");

                        tempGrilleAngle = GetFirstLastAutreBord(paliFrontonAutreBord, -2); // first grilleautkips
                    }

                    if (tempGrilleAngle != null && tempGrilleAngle.GetComponentInChildren<grille>() != null)
                    {
                        int hauteurMaxApres = Mathf.Max(tempGrilleAngle.GetChild(0).GetComponent<grille>().getHauteur(), getHauteur());

                        if (tempPoteau.GetComponentInChildren<poteau>().bPareBallon == false)
                        {
                            if (tempPoteau.GetComponentInChildren<poteau>().bVolley == false)
                            {
                                tempPoteau.GetComponentInChildren<poteau>().changeHauteur(hauteurMaxApres);
                            }
                            else
                            {
                                tempPoteau.GetComponentInChildren<poteau>().changeHauteurVolley(hauteurMaxApres);
                            }
                        }
                    }
                }
            }
        }
        else // si next est null on est tout à droite de la rangée
        {
            // No post lies above this panel's indice, so the corner post and panel come from the
            // right fronton or the lower palissade.
            Transform tempGrilleAngle = null;

            if (this.palissadeFronton == 0) //HAUT
            {
                GameObject frontonDroite = GameObject.Find("FrontonDroite");

                tempPoteau = GetFirstLastAutreBord(frontonDroite, 1); // first poteaufronton
                tempGrilleAngle = GetFirstLastAutreBord(frontonDroite, 2); // last grillefronton
            }
            else if (this.palissadeFronton == 1) // BAS
            {
                GameObject frontonDroite = GameObject.Find("FrontonDroite");

                tempPoteau = GetFirstLastAutreBord(frontonDroite, -1); // last poteaufronton
                tempGrilleAngle = GetFirstLastAutreBord(frontonDroite, -2); // first grillefronton
            }
            else if (this.palissadeFronton == 2) // GAUCHE
            {
                GameObject palissadeB = GameObject.Find("palissadeBas");

                tempPoteau = GetFirstLastAutreBord(palissadeB, 1); // first poteauautkips
                tempGrilleAngle = GetFirstLastAutreBord(palissadeB, 2); // last grilleautkips
            }
            else if (this.palissadeFronton == 3) // DROITE
            {
                GameObject palissadeB = GameObject.Find("palissadeBas");

                tempPoteau = GetFirstLastAutreBord(palissadeB, -1); // last poteauautkips
                tempGrilleAngle = GetFirstLastAutreBord(palissadeB, -2); // first grilleautkips
            }

            if (tempPoteau != null && tempPoteau.GetComponentInChildren<poteau>() != null && tempGrilleAngle != null && tempGrilleAngle.GetComponentInChildren<grille>() != null)
            {
                int hauteurMaxApres = Mathf.Max(tempGrilleAngle.GetChild(0).GetComponent<grille>().getHauteur(), getHauteur());

                if (tempPoteau.GetComponentInChildren<poteau>().bPareBallon == false)
                {
                    if (tempPoteau.GetComponentInChildren<poteau>().bVolley == false)
                    {
                        tempPoteau.GetComponentInChildren<poteau>().changeHauteur(hauteurMaxApres);
                    }
                    else
                    {
                        tempPoteau.GetComponentInChildren<poteau>().changeHauteurVolley(hauteurMaxApres);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds listeIndices and listeGrilles from the grillesPoteaux components under
    /// paliFrontonObjet, in the order GetComponentsInChildren returns them. An entry with a grille
    /// takes that grille's indice, otherwise one with a poteau takes the post's indice, and one
    /// with neither keeps 0 from the clear. If no entry is found the loop body never runs, so the
    /// arrays keep their previous contents.
    /// </summary>
    void setListesGrilles()
    {
        var tabGrillesPoteaux = paliFrontonObjet.transform.GetComponentsInChildren<grillesPoteaux>();
        int iCompte = 0;
        foreach (var f in tabGrillesPoteaux)
        {
            if (iCompte == 0)
            {
                // Resizing and clearing happen on the first entry only, so the arrays end up with
                // exactly one slot per entry.
                System.Array.Resize(ref listeIndices, tabGrillesPoteaux.Length);
                System.Array.Resize(ref listeGrilles, tabGrillesPoteaux.Length);
                System.Array.Clear(listeIndices, 0, tabGrillesPoteaux.Length);
                System.Array.Clear(listeGrilles, 0, tabGrillesPoteaux.Length);
            }
            if (f.GetComponent<grille>() != null)
            {
                listeIndices[iCompte] = f.GetComponent<grille>().indice;
            }
            else if (f.GetComponent<poteau>() != null)
            {
                listeIndices[iCompte] = f.GetComponent<poteau>().indice;
            }

            listeGrilles[iCompte] = f.transform;
            iCompte++;
        }
    }

    /// <summary>
    /// Returns this panel's nearest neighbour in the current lists by indice and parity. sens 1
    /// gives the next post (lowest odd indice above), 2 the next panel (lowest even above), -1 the
    /// previous post (highest odd below) and -2 the previous panel (highest even below). Entries
    /// with the same indice, this panel included, are never candidates. Example: indice 6 with
    /// entries 1, 2, 3, 4, 5, 7, 8 gives 7, 8, 5 and 4 for sens 1, 2, -1 and -2.
    /// </summary>
    Transform GetNextPrevious(int sens)
    {
        int iPoteauSuivant = -1;
        int iGrilleSuivante = -1;
        int iPoteauPrecedent = -1;
        int iGrillePrecedente = -1;
        for (int i = 0; i < listeIndices.Length; i++)
        {
            if (sens > 0)
            {
                // Only entries strictly above this indice take part in the forward search, and the
                // tests below keep the smallest of them.
                if (listeIndices[i] > indice)
                {
                    if ((sens == 1 && listeIndices[i] % 2 != 0) || (sens == 2 && listeIndices[i] % 2 == 0))
                    {
                        if (sens == 1)
                        {
                            if (iPoteauSuivant == -1)
                            {
                                iPoteauSuivant = i;
                            }
                            else
                            {
                                if (listeIndices[iPoteauSuivant] < indice && listeIndices[i] > indice)
                                {
                                    iPoteauSuivant = i;
                                }
                                else if (listeIndices[iPoteauSuivant] > listeIndices[i])
                                {
                                    iPoteauSuivant = i;
                                }
                            }
                        }
                        else
                        {
                            if (iGrilleSuivante == -1)
                            {
                                iGrilleSuivante = i;
                            }
                            else
                            {
                                if (listeIndices[iGrilleSuivante] < indice)
                                {
                                    iGrilleSuivante = i;
                                }
                                else if (listeIndices[iGrilleSuivante] > listeIndices[i])
                                {
                                    iGrilleSuivante = i;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                if (listeIndices[i] < indice)
                {
                    // Odd entries count for -1. For -2, even entries count, and so do odd entries
                    // whose parent name contains Angle.
                    if ((sens == -1 && listeIndices[i] % 2 != 0) || (sens == -2 && listeIndices[i] % 2 == 0) || (sens == -2 && listeIndices[i] % 2 != 0 && listeGrilles[i].parent.name.Contains("Angle")))
                    {
                        if (iPoteauPrecedent != -1)
                        {
                            if (sens == -1 && listeIndices[iPoteauPrecedent] < listeIndices[i])
                            {
                                // For -1, posts under a parent named with Angle are skipped during
                                // the search itself. For sens 1, by contrast, an Angle post found
                                // nearest turns the result into null in the switch below.
                                if (!listeGrilles[i].parent.name.Contains("Angle")) iPoteauPrecedent = i; // angle not allowed
                            }
                            else if (sens == -2 && iGrillePrecedente == -1)
                            {
                                iGrillePrecedente = i;
                            }
                            else if (sens == -2 && listeIndices[iGrillePrecedente] < listeIndices[i])
                            {
                                iGrillePrecedente = i;
                            }
                        }
                        else if (sens == -1 && listeIndices[i] < indice && !listeGrilles[i].parent.name.Contains("Angle")) // angle not allowed
                        {
                            iPoteauPrecedent = i;
                        }

                        // For -2 this keeps the largest indice below this one; for -1 it never
                        // applies.
                        if (iGrillePrecedente == -1)
                        {
                            if (sens == -2 && listeIndices[i] < indice)
                            {
                                iGrillePrecedente = i;
                            }
                        }
                        else if (sens == -2 && listeIndices[iGrillePrecedente] < listeIndices[i])
                        {
                            iGrillePrecedente = i;
                        }
                    }
                }
            }
        }

        // The range checks reject the starting value -1, so a search that found nothing returns
        // null, as does any sens other than 1, 2, -1 or -2.
        switch (sens)
        {
            case 1:
                if (iPoteauSuivant < listeIndices.Length && iPoteauSuivant >= 0)
                {
                    if (!listeGrilles[iPoteauSuivant].parent.name.Contains("Angle")) return listeGrilles[iPoteauSuivant];
                    return null; // angle not allowed
                }
                break;

            case 2:
                if (iGrilleSuivante == -1) return null;

                if (iGrilleSuivante < listeIndices.Length && iGrilleSuivante >= 0) return listeGrilles[iGrilleSuivante];
                break;

            case -1:
                if (iPoteauPrecedent < listeIndices.Length && iPoteauPrecedent >= 0)
                {
                    if (!listeGrilles[iPoteauPrecedent].parent.name.Contains("Angle")) return listeGrilles[iPoteauPrecedent];
                    return null; // angle not allowed
                }
                break;

            case -2:
                if (iGrillePrecedente == -1) return null;

                if (iGrillePrecedente < listeIndices.Length && iGrillePrecedente >= 0) return listeGrilles[iGrillePrecedente];
                break;

            default:
                return null;
        }
        return null;
    }

    /// <summary>
    /// Asks a row object for one of its end entries. sens 1 or -1 goes to getFirstLastPoteau and 2
    /// or -2 goes to getFirstLastGrille, on the palissade component if there is one, otherwise on
    /// the fronton component. Any other sens, or an object with neither component, gives null.
    /// paliFrontonChercher itself must not be null.
    /// </summary>
    Transform GetFirstLastAutreBord(GameObject paliFrontonChercher, int sens)
    {
        if (paliFrontonChercher.GetComponent<palissade>() != null)
        {
            switch (sens)
            {
                case -1:
                case 1:
                    return paliFrontonChercher.GetComponent<palissade>().getFirstLastPoteau(sens);
                case -2:
                case 2:
                    return paliFrontonChercher.GetComponent<palissade>().getFirstLastGrille(sens);
                default:
                    return null;
            }
        }
        else if (paliFrontonChercher.GetComponent<fronton>() != null)
        {
            switch (sens)
            {
                case -1:
                case 1:
                    return paliFrontonChercher.GetComponent<fronton>().getFirstLastPoteau(sens);
                case -2:
                case 2:
                    return paliFrontonChercher.GetComponent<fronton>().getFirstLastGrille(sens);
                default:
                    return null;
            }
        }
        return null;
    }

    /// <summary>
    /// Applies a material code. An explicit code from 0 to 5 sets perso and marks the panel
    /// personalised; -1 takes Global.typeGrille without marking it and also updates the stacked
    /// children. Either way the mesh for perso is assigned and changeMateriau sets the materials.
    /// Angle-rond panels, combined panels and calls made during OnClick are ignored.
    /// </summary>
    public void changeMesh(int matiere)
    {
        if (!bAngleRond && !bCombineBresilien && !bEmpecherNotificationToggle)
        {
            if (matiere != -1)
            {
                perso = matiere;
                bPersonnalisee = true;
            }
            else
            {
                perso = Global.typeGrille;
            }

            // The slots are still empty if this runs before Start has called creerMeshes.
            if (nouvelleMesh[perso] == null)
            {
                creerMeshes();
            }

            if (matiere != -1)
            {
                gameObject.GetComponent<MeshFilter>().mesh = nouvelleMesh[perso];

                changeMateriau(perso);
            }
            else
            {
                gameObject.GetComponent<MeshFilter>().mesh = nouvelleMesh[perso];

                changeMateriau(perso);

                if (!bPortail)
                {
                    // Children 0 and 1 are the stacked levels. Each gets the same mesh and
                    // materials as the base, and a child without a grille component is skipped.
                    for (int i = 0; i < 2; i++) // pour modifier toutes les grilles superposées aussi
                    {
                        grille tempGrille = gameObject.transform.GetChild(i).GetComponent<grille>();
                        if (tempGrille != null)
                        {
                            tempGrille.gameObject.GetComponent<MeshFilter>().mesh = nouvelleMesh[perso];
                            tempGrille.changeMateriau(perso);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Public entry to changeMateriau. Unlike changeMesh it applies no guard, and it leaves the
    /// mesh and bPersonnalisee untouched.
    /// </summary>
    public void lancerChangeMateriau(int materiau)
    {
        changeMateriau(materiau);
    }

    /// <summary>
    /// Sets perso, then rewrites material slot 0 (matAcier or matInox) and slot 2 (wood, plastic or
    /// textureCacheVis) on this renderer, which needs at least three material slots. Codes outside
    /// 0 to 5 only change perso.
    /// </summary>
    void changeMateriau(int materiau)
    {
        perso = materiau;

        // Wood and plastic codes: 1 and 2 on steel, 4 and 5 on stainless. Combined panels keep
        // their materials in this branch.
        if (materiau == 1 || materiau == 2 || materiau == 4 || materiau == 5)
        {
            if (!bAngleRond && !bCombineBresilien)
            {
                Material mat = textureBois;

                // sharedMaterials returns a copy of the array, so the edited array has to be
                // assigned back before the change shows.
                Material[] matArray1 = GetComponent<Renderer>().sharedMaterials;

                if (materiau == 2 || materiau == 5) mat = texturePlastique;

                matArray1[2] = mat;
                matArray1[0] = (materiau == 1 || materiau == 2) ? matAcier : matInox;

                GetComponent<Renderer>().sharedMaterials = matArray1;
            }
        }
        else if (materiau == 0 || materiau == 3)
        {
            // Codes 0 and 3 use textureCacheVis, on steel for 0 and on stainless for 3. Unlike the
            // branch above, this one also applies to combined panels.
            if (!bAngleRond)
            {
                Material mat = textureCacheVis;

                if (materiau == 0)
                {
                    Material[] matArray1 = GetComponent<Renderer>().sharedMaterials;

                    matArray1[2] = mat;
                    matArray1[0] = matAcier;

                    GetComponent<Renderer>().sharedMaterials = matArray1;
                }
                else
                {
                    Material[] matArray1 = GetComponent<Renderer>().sharedMaterials;

                    matArray1[2] = mat;
                    matArray1[0] = matInox;

                    GetComponent<Renderer>().sharedMaterials = matArray1;
                }
            }
        }
    }

    /// <summary>
    /// Shows or hides the object that marks this panel as selected. For a base panel that object is
    /// the second child of its parent; for a stacked panel it is the panel's own first child. When
    /// bButBresilien is set, a base panel leaves this to the butBr component on its parent.
    /// </summary>
    public void activerGrille(bool bEtat)
    {
        if (!bButBresilien)
        {
            if (niveau == 1)
            {
                if (gameObject.transform.parent.GetChild(1) != null)
                {
                    gameObject.transform.parent.GetChild(1).gameObject.SetActive(bEtat);
                }
            }
            else
            {
                if (gameObject.transform.GetChild(0) != null)
                {
                    gameObject.transform.GetChild(0).gameObject.SetActive(bEtat);
                }
            }
        }
        else
        {
            if (niveau == 1)
            {
                transform.parent.GetComponent<butBr>().activerGrille(bEtat);
            }
            else
            {
                if (gameObject.transform.GetChild(0) != null)
                {
                    gameObject.transform.GetChild(0).gameObject.SetActive(bEtat);
                }
            }
        }
    }

    /// <summary>
    /// Selects this panel for editing when panels are editable and the pointer is not over a UI
    /// element. It sets up the two sub-panels and opens the editing panel, moves the selection mark
    /// from the previous panel to this one, and loads this panel's material and height into the
    /// toggles.
    /// </summary>
    void OnClick()
    {
        if (Global.bGrillesEditables && !EventSystem.current.IsPointerOverGameObject())
        {
            // permettre la modification en hauteur seulement si clic sur une grille + si pas de pare-ballon sur poteaux qui délimitent
            int pareBallonAvant = 0;
            // The default pare-ballon height of this row decides whether 3 m may be chosen. For
            // angle panels of the palissades when angles are not inside them, an indice above 1
            // takes the right fronton's default and any other indice takes the left one's.
            switch (palissadeFronton)
            {
                case 0: // palissade haut
                    pareBallonAvant = Global.hauteurPareBallonDefaut0;

                    if (bAngle && !Global.bAnglesDansPalissade)
                    {
                        if (indice > 1)
                        {
                            pareBallonAvant = Global.hauteurPareBallonDefaut3;
                        }
                        else
                        {
                            pareBallonAvant = Global.hauteurPareBallonDefaut2;
                        }
                    }
                    break;
                case 1: // palissade bas
                    pareBallonAvant = Global.hauteurPareBallonDefaut1;

                    if (bAngle && !Global.bAnglesDansPalissade)
                    {
                        if (indice > 1)
                        {
                            pareBallonAvant = Global.hauteurPareBallonDefaut3;
                        }
                        else
                        {
                            pareBallonAvant = Global.hauteurPareBallonDefaut2;
                        }
                    }
                    break;
                case 2: // fronton haut
                    pareBallonAvant = Global.hauteurPareBallonDefaut2;
                    break;
                case 3: // fronton bas
                    pareBallonAvant = Global.hauteurPareBallonDefaut3;
                    break;
            }

            CanvasGroup cg = GameObject.Find("PanelE31-1").GetComponent<CanvasGroup>();
            Toggle tg = GameObject.Find("ToggleGrillePerso3m").GetComponent<Toggle>();
            Text txt = tg.GetComponentInChildren<Text>();
            // Example: a default of 2 disables the 3 m toggle and greys its label, while 0, or 3
            // and above, leaves it enabled.
            if (pareBallonAvant != 0 && pareBallonAvant < 3)
            {
                tg.interactable = false;
                txt.color = new Color(0.706f, 0.706f, 0.706f);
            }
            else
            {
                tg.interactable = true;
                txt.color = new Color(1f, 1f, 1f);
            }
            // The height panel is half transparent and not interactable for accessory and combined
            // panels, whose height changeHauteur ignores.
            if (cg != null)
            {
                if (!bPortail)
                {
                    if (!bCombineBresilien)
                    {
                        cg.alpha = 1;
                        cg.interactable = true;
                    }
                    else
                    {
                        cg.alpha = 0.5f;
                        cg.interactable = false; // combiné, pareil que but bre
                    }
                }
                else
                {
                    cg.alpha = 0.5f;
                    cg.interactable = false; // grillages des accessoires non éditables hauteur
                }
            }

            CanvasGroup cg2 = GameObject.Find("PanelE31-2").GetComponent<CanvasGroup>();
            // The second panel is dimmed for angle-rond panels, which changeMesh and
            // changeMateriau leave unchanged.
            if (!bAngleRond)
            {
                if (cg2 != null)
                {
                    cg2.alpha = 1;
                    cg2.interactable = true;
                }
            }
            else
            {
                if (cg2 != null)
                {
                    cg2.alpha = 0.5f;
                    cg2.interactable = false;
                }
            }

            // Held true until majUIGrille has set the toggles, so changeHauteur and changeMesh
            // ignore any calls made in the meantime.
            bEmpecherNotificationToggle = true;

            GameObject.Find("PanelE31").GetComponent<notifierAnimPanneaux>().ouvrirPanneau31(true);

            // Only one panel carries the mark at a time: the previous selection loses it before
            // this panel gains it and becomes Global.grilleSelec.
            if (Global.grilleSelec != null && Global.grilleSelec != this)
            {
                Global.grilleSelec.activerGrille(false);
            }

            this.activerGrille(true);

            Global.grilleSelec = this;
            // Uses getHauteur rather than taille, so a stacked panel shows its base panel's
            // height.
            this.majUIGrille(perso, getHauteur());
            bEmpecherNotificationToggle = false;
        }
    }

    /// <summary>
    /// Switches on the toggle for the material code and the toggle for the height. Codes 0 to 4
    /// each have their own toggle, and every other value selects the PlastiqueGalva toggle. Heights
    /// other than 1 to 3 leave the height toggles as they are. The toggles must be active for
    /// GameObject.Find to reach them.
    /// </summary>
    public void majUIGrille(int typegrille, int hauteurgrille)
    {
        GameObject go;
        string gotxt = "ToggleGrillePerso";

        if (typegrille == 0)
        {
            go = GameObject.Find("ToggleGrillePersoAcier");
            go.GetComponent<Toggle>().isOn = true;
        }
        else if (typegrille == 1)
        {
            go = GameObject.Find("ToggleGrillePersoBois");
            go.GetComponent<Toggle>().isOn = true;
        }
        else if (typegrille == 2)
        {
            go = GameObject.Find("ToggleGrillePersoPlastique");
            go.GetComponent<Toggle>().isOn = true;
        }
        else if (typegrille == 3)
        {
            go = GameObject.Find("ToggleGrillePersoInox");
            go.GetComponent<Toggle>().isOn = true;
        }
        else if (typegrille == 4)
        {
            go = GameObject.Find("ToggleGrillePersoBoisGalva");
            go.GetComponent<Toggle>().isOn = true;
        }
        else
        {
            go = GameObject.Find("ToggleGrillePersoPlastiqueGalva");
            go.GetComponent<Toggle>().isOn = true;
        }

        if (hauteurgrille == 1)
        {
            go = GameObject.Find(gotxt + "1m");
            go.GetComponent<Toggle>().isOn = true;
        }
        else if (hauteurgrille == 2)
        {
            go = GameObject.Find(gotxt + "2m");
            go.GetComponent<Toggle>().isOn = true;
        }
        else if (hauteurgrille == 3)
        {
            go = GameObject.Find(gotxt + "3m");
            go.GetComponent<Toggle>().isOn = true;
        }
    }

    /// <summary>
    /// Resets the pare-filet pieces under this panel and shows the one that matches the row's
    /// default frame and pare-ballon heights. The five children of grilleparefilet45 and the three
    /// of grilleparefilet140 are hidden first. Nothing happens without a grilleparefilet45
    /// component, and without a grilleparefilet140 the first set is only hidden.
    /// </summary>
    public void majPareFilet()
    {
        grilleparefilet45 pf45 = gameObject.GetComponentInChildren<grilleparefilet45>();

        if (pf45 != null)
        {
            pf45.transform.GetChild(0).gameObject.SetActive(false);
            pf45.transform.GetChild(1).gameObject.SetActive(false);
            pf45.transform.GetChild(2).gameObject.SetActive(false);
            pf45.transform.GetChild(3).gameObject.SetActive(false);
            pf45.transform.GetChild(4).gameObject.SetActive(false);

            grilleparefilet140 pf140 = gameObject.GetComponentInChildren<grilleparefilet140>();

            if (pf140 != null)
            {
                pf140.transform.GetChild(0).gameObject.SetActive(false);
                pf140.transform.GetChild(1).gameObject.SetActive(false);
                pf140.transform.GetChild(2).gameObject.SetActive(false);

                // Starts from the upper row's defaults, which the HAUT branch keeps unless the
                // angle rule replaces them.
                int hauteurPersoInit = Global.hauteurCadresDefaut0;
                int pareBallonDefaut = Global.hauteurPareBallonDefaut0;

                if (palissadeFronton == 0) //HAUT
                {
                    if (bAngle && !Global.bAnglesDansPalissade)
                    {
                        if (iDernierPremier == -1)
                        {
                            hauteurPersoInit = Global.hauteurCadresDefaut2; // gauche
                            pareBallonDefaut = Global.hauteurPareBallonDefaut2;
                        }
                        else
                        {
                            hauteurPersoInit = Global.hauteurCadresDefaut3; // droite
                            pareBallonDefaut = Global.hauteurPareBallonDefaut3;
                        }
                    }

                    // A frame height up to 2 selects grilleparefilet45 child number pare-ballon
                    // height minus 2, so 2 maps to child 0 and 6 to child 4. A frame height of 3
                    // selects grilleparefilet140 child number height minus 4, so 4 maps to child 0
                    // and 6 to child 2. A pare-ballon height of 0, or one up to 3 with a 3 m
                    // frame, shows nothing.
                    if (hauteurPersoInit <= 2)
                    {
                        if (pareBallonDefaut > 0)
                        {
                            pf45.transform.GetChild(pareBallonDefaut - 2).gameObject.SetActive(true);
                        }
                    }
                    else if (hauteurPersoInit == 3)
                    {
                        if (pareBallonDefaut > 3)
                        {
                            pf140.transform.GetChild(pareBallonDefaut - 4).gameObject.SetActive(true);
                        }
                    }
                }
                else if (palissadeFronton == 1) // BAS
                {
                    // The lower row uses its own defaults, which a fronton's defaults replace for
                    // angle panels, as in the upper row.
                    hauteurPersoInit = Global.hauteurCadresDefaut1;
                    pareBallonDefaut = Global.hauteurPareBallonDefaut1;
                    if (bAngle && !Global.bAnglesDansPalissade)
                    {
                        if (iDernierPremier == -1)
                        {
                            hauteurPersoInit = Global.hauteurCadresDefaut2; // gauche
                            pareBallonDefaut = Global.hauteurPareBallonDefaut2;
                        }
                        else
                        {
                            hauteurPersoInit = Global.hauteurCadresDefaut3; // droite
                            pareBallonDefaut = Global.hauteurPareBallonDefaut3;
                        }
                    }

                    if (hauteurPersoInit <= 2)
                    {
                        if (pareBallonDefaut > 0)
                        {
                            pf45.transform.GetChild(pareBallonDefaut - 2).gameObject.SetActive(true);
                        }
                    }
                    else if (hauteurPersoInit == 3)
                    {
                        if (pareBallonDefaut > 3)
                        {
                            pf140.transform.GetChild(pareBallonDefaut - 4).gameObject.SetActive(true);
                        }
                    }
                }
                else if (palissadeFronton == 2) // GAUCHE
                {
                    // The frontons use their own defaults directly, with no angle rule, and the
                    // same index mapping as above.
                    if (Global.hauteurCadresDefaut2 <= 2)
                    {
                        if (Global.hauteurPareBallonDefaut2 > 0)
                        {
                            pf45.transform.GetChild(Global.hauteurPareBallonDefaut2 - 2).gameObject.SetActive(true);
                        }
                    }
                    else if (Global.hauteurCadresDefaut2 == 3)
                    {
                        if (Global.hauteurPareBallonDefaut2 > 3)
                        {
                            pf140.transform.GetChild(Global.hauteurPareBallonDefaut2 - 4).gameObject.SetActive(true);
                        }
                    }
                }
                else if (palissadeFronton == 3) // DROITE
                {
                    if (Global.hauteurCadresDefaut3 <= 2)
                    {
                        if (Global.hauteurPareBallonDefaut3 > 0)
                        {
                            pf45.transform.GetChild(Global.hauteurPareBallonDefaut3 - 2).gameObject.SetActive(true);
                        }
                    }
                    else if (Global.hauteurCadresDefaut3 == 3)
                    {
                        if (Global.hauteurPareBallonDefaut3 > 3)
                        {
                            pf140.transform.GetChild(Global.hauteurPareBallonDefaut3 - 4).gameObject.SetActive(true);
                        }
                    }
                }
            }
        }
    }
}
