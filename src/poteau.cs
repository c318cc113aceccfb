/*
 * Places and sizes one fence post on a rectangular layout of palisades (PalissadeHaut,
 * palissadeBas) and end walls (FrontonGauche, FrontonDroite), and handles clicks on it. Start
 * takes a default height from the Global settings for the post's side and position, then
 * changeHauteur or changeHauteurVolley switches on the matching height prefab among the children
 * and resizes the BoxCollider. Clicking either selects the post for the height panel, through the
 * shared Global.poteauSelec, or, in Global.bModePareBallon, toggles a ball-stop net.
 * recupTaillePareBallon works out the net height and the height of the neighbouring panels.
 * switchPareBallon and affMasqueAttaches use those two values to resize the post or to show
 * attachment diagrams.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class poteau : MonoBehaviour
{
    /// <summary>
    /// True when the second upright of each height prefab is shown; only changeDoublePoteau writes
    /// it, and majUIPoteau copies it into the double-post toggle.
    /// </summary>
    public bool bDouble = false;

    /// <summary>
    /// Current height in steps. changeHauteur maps 1..6 to children 0..5. changeHauteurVolley maps
    /// 2..6 to children 0..4 and clamps anything below 2 up to 2.
    /// </summary>
    public int taille = 1;
    public Color couleur;

    /// <summary>
    /// The child holding the prefab of the current height. changeHauteur and changeHauteurVolley
    /// reassign it, and the goal and pare-ballon branches of changeHauteur reach the net models
    /// through it.
    /// </summary>
    public GameObject poteauActif;
    /// <summary>
    /// Set to true only while OnClick opens the panel, changes the selection and syncs the toggle,
    /// then set back to false.
    /// </summary>
    private bool bEmpecherNotificationToggle = false;

    /// <summary>
    /// Set by changeDoublePoteau from the double and pare-ballon flags, and forced to true by every
    /// switchPareBallon call.
    /// </summary>
    public bool bPersonnalise = false;

    /// <summary>
    /// Which side the post stands on: 0 PalissadeHaut, 1 palissadeBas, 2 FrontonGauche, 3
    /// FrontonDroite. Start, recupTaillePareBallon and the goal branch of changeHauteur all branch
    /// on it.
    /// </summary>
    public int palissadeFronton = 0;
    /// <summary>
    /// Volley posts use the other prefab layout (changeHauteurVolley) and are never made double
    /// through majUIPoteau.
    /// </summary>
    public bool bVolley = false;
    public bool bPareBallon = false;
    /// <summary>
    /// Goal posts cannot be selected by clicking in normal mode, are not resized by Start, and are
    /// kept at height 3 at least by switchPareBallon.
    /// </summary>
    public bool bBut = false;

    /// <summary>
    /// Height prefabs 2 to 6. Child 0 of each is the extra upright that changeDoublePoteau shows or
    /// hides.
    /// </summary>
    public GameObject poteau2, poteau3, poteau4, poteau5, poteau6;

    /// <summary>
    /// Position of the post in its side's array. Start and recupTaillePareBallon treat 5 and
    /// tabBase.Length - 5 as the corner posts, and the fronton's getHauteurPrecNextGrille takes it
    /// as the lookup position.
    /// </summary>
    public int indice = -1;

    /// <summary>
    /// Side object found by name in Start. It holds a palissade component for sides 0 and 1 and a
    /// fronton component for sides 2 and 3, and must be set before recupTaillePareBallon runs.
    /// </summary>
    public GameObject paliFrontonObjet;


    public int iDernierPremier = 0;//0 non, -1 premier, 1 dernier

    //pour affichage masquage schémat
    public bool bPoteauCoteAccessoire1m = false;
    public bool bPoteauCoteAccessoire2m = false;
    public bool bPoteauCoteAccessoire3m = false;


    /// <summary>
    /// Only read in Start, where it enables the doubled height-3 posts at indices 39 and 11 of the
    /// end walls; Start then clears it, so that rule fires once.
    /// </summary>
    public bool bCreationProjet = false;
    /// <summary>
    /// A frozen post starts from height 3, and changeHauteur ignores every later call.
    /// changeHauteurVolley does not check this flag.
    /// </summary>
    public bool bFigé = false;



    /// <summary>
    /// Runs once when the post is created. It links the side object, picks a starting height and
    /// resizes the post unless it is frozen. It then refreshes the attachment diagrams.
    /// </summary>
    void Start()
    {
        // Side 0 default. Sides 1 to 3 replace it below unless the post is frozen. On the end
        // walls the fronton default is taken even for a frozen post, except at the doubled
        // positions.
        int iHauteur = Global.hauteurCadresDefaut0;

        // Only the start value; changeHauteur is still skipped later for a frozen post.
        if (bFigé) { iHauteur = 3; }

        if (palissadeFronton == 0) { paliFrontonObjet = GameObject.Find("PalissadeHaut"); }
        else if (palissadeFronton == 1)
        {
            paliFrontonObjet = GameObject.Find("palissadeBas");
            if (!bFigé) { iHauteur = Global.hauteurCadresDefaut1; }
        }
        else if(palissadeFronton == 2) {
            paliFrontonObjet = GameObject.Find("FrontonGauche");

            // Applies only on first creation: end-wall posts 39 and 11 become double and height 3
            // instead of the side default.
            if (bCreationProjet && (this.indice == 39 || this.indice == 11))
            {
                iHauteur = 3;
                changeDoublePoteau(true);
            }
            else
            {
                iHauteur = Global.hauteurCadresDefaut2;
            }
        }
        else if(palissadeFronton == 3) {
            paliFrontonObjet = GameObject.Find("FrontonDroite");

            if (bCreationProjet && (this.indice == 39 || indice == 11))
            {
                iHauteur = 3;
                changeDoublePoteau(true);
            }
            else
            {
                iHauteur = Global.hauteurCadresDefaut3;
            }
        }


        //création projet par démarrage
        if (!bFigé)
        {
            // Goal posts are never resized here; volley posts go through the else branch.
            if (!bVolley && !bBut)
            {
                // Middle posts. At a corner they take at least the end wall's default height, so
                // the corner post is as tall as the wall it meets.
                if(iDernierPremier == 0)
                {
                    if (Global.angleType > 0)
                    {
                        // With corners inside the palisade, or with no corners at all (angleType
                        // 0), the side default is applied unchanged.
                        if (!Global.bAnglesDansPalissade)
                        {
                            //angle haut gauche
                            if (indice == 5)
                            {
                                // Example: indice 5 on side 0, with hauteurCadresDefaut0 = 2 and
                                // hauteurCadresDefaut2 = 4, gives changeHauteur(4). On the end
                                // walls the side default stands.
                                if (palissadeFronton < 2)
                                {
                                    changeHauteur(Mathf.Max(iHauteur, Global.hauteurCadresDefaut2));
                                }
                                else { changeHauteur(iHauteur); }
                            }
                            //angle haut droit
                            else
                            {
                                if (palissadeFronton < 2)
                                {
                                    // If the side object has no palissade component, no height is
                                    // applied to this post.
                                    palissade paliCourante = paliFrontonObjet.GetComponent<palissade>();
                                    if (paliCourante){
                                        // The right corner mirrors indice 5 at the other end of
                                        // the base array. Example: tabBase.Length 40 gives indice
                                        // 35.
                                        if (indice == paliCourante.tabBase.Length - 5)
                                        {
                                            changeHauteur(Mathf.Max(iHauteur, Global.hauteurCadresDefaut3));
                                        }
                                        else { changeHauteur(iHauteur); }
                                    }
                                    
                                }
                                else { changeHauteur(iHauteur); }
                            }
                        }
                        else { changeHauteur(iHauteur); }

                    }
                    else
                    {
                        changeHauteur(iHauteur);
                    }
                }
                //premier poteau droit
                else if (iDernierPremier == -1)
                {
                    // First post. On a palisade it takes at least the left wall default. On an end
                    // wall it keeps its own default when corners are outside the palisade,
                    // otherwise it takes at least the top palisade default.
                    if(palissadeFronton < 2)
                    {
                        changeHauteur(Mathf.Max(iHauteur, Global.hauteurCadresDefaut2));
                    }
                    else if (!Global.bAnglesDansPalissade)
                    {
                        changeHauteur(iHauteur);
                    }
                    else
                    {
                        changeHauteur(Mathf.Max(iHauteur, Global.hauteurCadresDefaut0));
                    }
                }
                //dernier poteau droit
                else if (iDernierPremier == 1)
                {
                    // Last post, mirrored: right wall default on a palisade, bottom palisade
                    // default on an end wall when corners are inside.
                    if(palissadeFronton < 2)
                    {
                        changeHauteur(Mathf.Max(iHauteur, Global.hauteurCadresDefaut3));
                    }
                    else if (!Global.bAnglesDansPalissade)
                    {
                        changeHauteur(iHauteur);
                    }
                    else
                    {
                        changeHauteur(Mathf.Max(iHauteur, Global.hauteurCadresDefaut1));
                    }
                }
            }
            else
            {
                // Only volley posts on a palisade are resized. Volley posts on an end wall keep
                // their prefab as placed.
                if(!bBut && palissadeFronton < 2)
                {
                    changeHauteurVolley(iHauteur);
                }
            }
        }


        // Runs after the height is fixed, because the diagram choice compares the net height with
        // taille.
        lancerAffMasquePB();
        bCreationProjet = false;
    }



    /// <summary>
    /// Shows the diagrams only when the net height is above the current height. The two negated
    /// clauses together leave out any first or last post on sides 0 to 3, so in practice only
    /// middle posts qualify there.
    /// </summary>
    private void lancerAffMasquePB()
    {
        // Only the net height (index 0) matters here; index 1 is the neighbours' panel height.
        int iTaillePareBallon = recupTaillePareBallon()[0];

        if (iTaillePareBallon > taille && !(iDernierPremier != 0 && (palissadeFronton == 2 || palissadeFronton == 3)) && !(iDernierPremier != 0 && (palissadeFronton == 0 || palissadeFronton == 1)))
        {
            affMasqueAttaches(true);
        }
        else
        {
            affMasqueAttaches(false);
        }
    }



    //Clique souris gauche - Afficher menu de hauteur
    void OnClick()
    {
        // In pare-ballon mode, a click toggles the net instead of opening the height panel.
        if (!Global.bModePareBallon)
        {
            // Goal posts, locked editing and clicks landing on a UI element are all ignored.
            if (!bBut && Global.bPoteauxEditables && !EventSystem.current.IsPointerOverGameObject())
            {
                bEmpecherNotificationToggle = true;
                // Only one post is selected at a time. The previous one loses its highlight and
                // the shared reference before this post takes it.
                if (Global.poteauSelec != null && Global.poteauSelec != this)
                {
                    Global.poteauSelec.activerPoteau(false);
                    Global.poteauSelec = null;
                }
                // The panel is opened before the selection changes, and majUIPoteau runs last so
                // the toggle matches this post.
                GameObject.Find("PanelE41").GetComponent<notifierAnimPanneaux>().ouvrirPanneau41(true);
                Global.poteauSelec = this;
                activerPoteau(true);
                majUIPoteau();
                bEmpecherNotificationToggle = false;
            }

        }
        else
        {
            switchPareBallon();
        }
    }



    /// <summary>
    /// Shows or hides the selection marker inside the active height prefab. The marker's position
    /// depends on the prefab layout, so it must be called after taille is set.
    /// </summary>
    public void activerPoteau(bool bEtat)
    {
        if (!bVolley)
        {
            // Height 1 has its marker at child 0 of child 0, and taller prefabs at child 1.
            // Example: taille 4 uses child 3, child 1.
            if (taille == 1)
            {
                if (this.gameObject.transform.GetChild(0).GetChild(0) != null) { this.gameObject.transform.GetChild(0).GetChild(0).gameObject.SetActive(bEtat); }
            }
            else
            {
                if (this.gameObject.transform.GetChild(taille - 1).GetChild(1) != null) { this.gameObject.transform.GetChild(taille - 1).GetChild(1).gameObject.SetActive(bEtat); }
            }
        }
        else
        {
            // Volley children start at height 2, hence the offset of 2. Example: taille 4 uses
            // child 2, child 1.
            if (this.gameObject.transform.GetChild(taille - 2).GetChild(1) != null) { this.gameObject.transform.GetChild(taille - 2).GetChild(1).gameObject.SetActive(bEtat); }
        }
    }



    //défini si le poteau est double ou simple - mise à jour boutons/toggle & modification des modèles 3D poteaux
    public void changeDoublePoteau(bool bPoteauDouble)
    {
        //désactivation / activation des poteaux
        GameObject poteaux2_Double = this.poteau2.transform.GetChild(0).gameObject;
        // Height 1 has no extra upright, so only prefabs 2 to 6 are switched. They are all
        // switched whatever the current height, so the setting holds after a height change.
        GameObject poteaux3_Double = this.poteau3.transform.GetChild(0).gameObject;
        GameObject poteaux4_Double = this.poteau4.transform.GetChild(0).gameObject;
        GameObject poteaux5_Double = this.poteau5.transform.GetChild(0).gameObject;
        GameObject poteaux6_Double = this.poteau6.transform.GetChild(0).gameObject;

        this.bDouble = bPoteauDouble;
        poteaux2_Double.SetActive(this.bDouble);
        poteaux3_Double.SetActive(this.bDouble);
        poteaux4_Double.SetActive(this.bDouble);
        poteaux5_Double.SetActive(this.bDouble);
        poteaux6_Double.SetActive(this.bDouble);

        // A post counts as customised while it is double or has a net. switchPareBallon also sets
        // this flag directly.
        bPersonnalise = bPoteauDouble || bPareBallon;

    }

    /// <summary>
    /// Syncs the shared double-post toggle in the panel with the selected post. Volley posts leave
    /// the toggle as it was.
    /// </summary>
    private void majUIPoteau()
    {
        if (!bVolley)
        {
            //toggle poteau double actif seulement pour un poteau de taille supérieure à 1
            if (taille > 1)
            {
                // A post can be double only from height 2 up, so height 1 unchecks and disables
                // the toggle.
                GameObject.Find("TogglePoteauDouble").GetComponent<Toggle>().isOn = bDouble;
                GameObject.Find("TogglePoteauDouble").GetComponent<Toggle>().enabled = true;
            }
            else
            {
                GameObject.Find("TogglePoteauDouble").GetComponent<Toggle>().isOn = false;
                GameObject.Find("TogglePoteauDouble").GetComponent<Toggle>().enabled = false;
            }
        }
    }

    //changement hauteur - activation du prefab de la bonne taille et modification du box collider
    public void changeHauteur(int hauteur)
    {
        // A frozen post keeps its prefab, its collider and even its taille value.
        if (!bFigé)
        {
            taille = hauteur;
            // The collider grows with the height: its depth is the height plus 0.1 and its centre
            // is half of that. Example: height 3 gives size 3.1 and centre 1.55.
            BoxCollider b = this.gameObject.GetComponent<BoxCollider>();


            // Exactly one of children 0 to 5 stays active: the one at index taille - 1.
            switch (taille)
            {
                case 1:
                    {
                        this.poteauActif = this.gameObject.transform.GetChild(0).gameObject; //active le poteau un de la liste
                        this.poteauActif.SetActive(true); //active le poteau
                        this.gameObject.transform.GetChild(1).gameObject.SetActive(false); //désactive tout les poteaux enfants
                        this.gameObject.transform.GetChild(2).gameObject.SetActive(false);
                        this.gameObject.transform.GetChild(3).gameObject.SetActive(false);
                        this.gameObject.transform.GetChild(4).gameObject.SetActive(false);
                        this.gameObject.transform.GetChild(5).gameObject.SetActive(false);
                        //modification du collider
                        b.size = new Vector3(0.5f, 0.5f, 1.1f);
                        b.center = new Vector3(0, 0, 0.55f);
                    }
                    break;
                case 2:
                    {
                        this.poteauActif = this.gameObject.transform.GetChild(1).gameObject;
                        this.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                        this.poteauActif.SetActive(true);
                        this.gameObject.transform.GetChild(2).gameObject.SetActive(false);
                        this.gameObject.transform.GetChild(3).gameObject.SetActive(false);
                        this.gameObject.transform.GetChild(4).gameObject.SetActive(false);
                        this.gameObject.transform.GetChild(5).gameObject.SetActive(false);
                        // Heights 2 and 3 carry a net model at child 2 of their prefab, which
                        // follows bPareBallon.
                        b.size = new Vector3(0.5f, 0.5f, 2.1f);
                        b.center = new Vector3(0, 0, 1.05f);

                        //gestion affichages pare ballon
                        if (bPareBallon)
                        {
                            // Height 2 shows the net only when bPareBallon is set.
                            poteauActif.transform.GetChild(2).gameObject.SetActive(true);
                        }
                        else
                        {
                            poteauActif.transform.GetChild(2).gameObject.SetActive(false);
                        }
                    }
                    break;
                case 3:
                    {
                        this.poteauActif = this.gameObject.transform.GetChild(2).gameObject;
                        this.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                        this.gameObject.transform.GetChild(1).gameObject.SetActive(false);
                        this.poteauActif.SetActive(true);
                        // For non-goal posts the net at height 3 follows bPareBallon alone.
                        if (!bBut)
                        {
                            if (bPareBallon)
                            {
                                poteauActif.transform.GetChild(2).gameObject.SetActive(true);
                            }
                            else
                            {
                                poteauActif.transform.GetChild(2).gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            //désactiver pare ballon sans attache car le fronton requiert un poteau pour les filets
                            if (bPareBallon && ((palissadeFronton == 2 && Global.hauteurPareBallonDefaut2 == 3 && Global.hauteurCadresDefaut2 == 2) || (palissadeFronton == 3 && Global.hauteurPareBallonDefaut3 == 3 && Global.hauteurCadresDefaut3 == 2)))
                            {
                                // On a goal, the net is shown only on an end wall whose net
                                // default is 3 and whose frame default is 2. Which of the two net
                                // variants appears depends on how the fronton's case50 compares
                                // with indice.
                                poteauActif.transform.GetChild(2).gameObject.SetActive(true);
                                if (paliFrontonObjet.GetComponent<fronton>().case50 > indice)
                                {
                                    poteauActif.transform.GetChild(2).GetChild(0).gameObject.SetActive(true);
                                }
                                else
                                {
                                    poteauActif.transform.GetChild(2).GetChild(1).gameObject.SetActive(true);
                                }
                            }
                            else
                            {
                                // Otherwise both variants and their parent are hidden, so none is
                                // left over from an earlier call.
                                poteauActif.transform.GetChild(2).gameObject.SetActive(false);
                                poteauActif.transform.GetChild(2).GetChild(0).gameObject.SetActive(false);
                                poteauActif.transform.GetChild(2).GetChild(1).gameObject.SetActive(false);
                            }
                        }

                        this.gameObject.transform.GetChild(3).gameObject.SetActive(false);
                        this.gameObject.transform.GetChild(4).gameObject.SetActive(false);
                        this.gameObject.transform.GetChild(5).gameObject.SetActive(false);
                        // Height 3 applies the same collider rule: 3 + 0.1 deep, centred at half.
                        b.size = new Vector3(0.5f, 0.5f, 3.1f);
                        b.center = new Vector3(0, 0, 1.55f);
                    }
                    break;
                case 4:
                    {
                        this.poteauActif = this.gameObject.transform.GetChild(3).gameObject;
                        this.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                        this.gameObject.transform.GetChild(1).gameObject.SetActive(false);
                        this.gameObject.transform.GetChild(2).gameObject.SetActive(false);
                        this.poteauActif.SetActive(true);
                        this.gameObject.transform.GetChild(4).gameObject.SetActive(false);
                        this.gameObject.transform.GetChild(5).gameObject.SetActive(false);
                        b.size = new Vector3(0.5f, 0.5f, 4.1f);
                        b.center = new Vector3(0, 0, 2.05f);
                    }
                    break;
                case 5:
                    {
                        this.poteauActif = this.gameObject.transform.GetChild(4).gameObject;
                        this.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                        this.gameObject.transform.GetChild(1).gameObject.SetActive(false);
                        this.gameObject.transform.GetChild(2).gameObject.SetActive(false);
                        this.gameObject.transform.GetChild(3).gameObject.SetActive(false);
                        this.gameObject.transform.GetChild(5).gameObject.SetActive(false);

                        this.poteauActif.SetActive(true);
                        b.size = new Vector3(0.5f, 0.5f, 5.1f);
                        b.center = new Vector3(0, 0, 2.55f);
                    }
                    break;
                case 6:
                    {
                        this.poteauActif = this.gameObject.transform.GetChild(5).gameObject;
                        this.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                        this.gameObject.transform.GetChild(1).gameObject.SetActive(false);
                        this.gameObject.transform.GetChild(2).gameObject.SetActive(false);
                        this.gameObject.transform.GetChild(3).gameObject.SetActive(false);
                        this.gameObject.transform.GetChild(4).gameObject.SetActive(false);

                        this.poteauActif.SetActive(true);
                        b.size = new Vector3(0.5f, 0.5f, 6.1f);
                        b.center = new Vector3(0, 0, 3.05f);
                    }
                    break;
                // Any height outside 1 to 6 falls back to the height-1 prefab. The collider values
                // here differ from the height-1 case.
                default:
                    {
                        this.poteauActif = this.gameObject.transform.GetChild(0).gameObject; //active le poteau un de la liste
                        this.poteauActif.SetActive(true); //active le poteau
                        this.gameObject.transform.GetChild(1).gameObject.SetActive(false); //désactive tout les poteaux enfants
                        this.gameObject.transform.GetChild(2).gameObject.SetActive(false);
                        this.gameObject.transform.GetChild(3).gameObject.SetActive(false);
                        this.gameObject.transform.GetChild(4).gameObject.SetActive(false);

                        //modification du collider
                        b.size = new Vector3(0.5f, 0.5f, 6.1f);
                        b.center = new Vector3(0, 0, 3.55f);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Same job as changeHauteur for volley posts, whose children 0 to 4 hold heights 2 to 6.
    /// Unlike changeHauteur it runs on frozen posts too.
    /// </summary>
    public void changeHauteurVolley(int hauteur)
    {
        //par sécurité
        if(hauteur < 2) { hauteur = 2; }

        // taille is stored before the switch, so a height above 6 is recorded even though the
        // default case changes no prefab or collider.
        taille = hauteur;
        BoxCollider b = this.gameObject.GetComponent<BoxCollider>();

        // Exactly one child stays active: the one at index hauteur - 2. Example: 4 gives child 2.
        switch (hauteur)
        {
            // The collider follows the same rule as changeHauteur: height 2 gives depth 2.1 and
            // centre 1.05.
            case 2:
                {
                    this.poteauActif = this.gameObject.transform.GetChild(0).gameObject; //active le poteau un de la liste
                    this.poteauActif.SetActive(true); //active le poteau
                    this.gameObject.transform.GetChild(1).gameObject.SetActive(false); //désactive tout les poteaux enfants
                    this.gameObject.transform.GetChild(2).gameObject.SetActive(false);
                    this.gameObject.transform.GetChild(3).gameObject.SetActive(false);
                    this.gameObject.transform.GetChild(4).gameObject.SetActive(false);
                    //modification du collider
                    b.size = new Vector3(0.5f, 0.5f, 2.1f);
                    b.center = new Vector3(0, 0, 1.05f);
                }
                break;
            case 3:
                {
                    this.poteauActif = this.gameObject.transform.GetChild(1).gameObject;
                    this.poteauActif.SetActive(true);
                    this.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                    this.gameObject.transform.GetChild(2).gameObject.SetActive(false);
                    this.gameObject.transform.GetChild(3).gameObject.SetActive(false);
                    this.gameObject.transform.GetChild(4).gameObject.SetActive(false);
                    b.size = new Vector3(0.5f, 0.5f, 3.1f);
                    b.center = new Vector3(0, 0, 1.55f);
                }
                break;
            case 4:
                {
                    this.poteauActif = this.gameObject.transform.GetChild(2).gameObject;
                    this.poteauActif.SetActive(true);
                    this.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                    this.gameObject.transform.GetChild(1).gameObject.SetActive(false);
                    this.gameObject.transform.GetChild(3).gameObject.SetActive(false);
                    this.gameObject.transform.GetChild(4).gameObject.SetActive(false);
                    b.size = new Vector3(0.5f, 0.5f, 4.1f);
                    b.center = new Vector3(0, 0, 2.05f);
                }
                break;
            case 5:
                {
                    this.poteauActif = this.gameObject.transform.GetChild(3).gameObject;
                    this.poteauActif.SetActive(true);
                    this.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                    this.gameObject.transform.GetChild(1).gameObject.SetActive(false);
                    this.gameObject.transform.GetChild(2).gameObject.SetActive(false);
                    this.gameObject.transform.GetChild(4).gameObject.SetActive(false);
                    b.size = new Vector3(0.5f, 0.5f, 5.1f);
                    b.center = new Vector3(0, 0, 2.55f);
                }
                break;
            case 6:
                {
                    this.poteauActif = this.gameObject.transform.GetChild(4).gameObject;
                    this.poteauActif.SetActive(true);
                    this.gameObject.transform.GetChild(0).gameObject.SetActive(false);
                    this.gameObject.transform.GetChild(1).gameObject.SetActive(false);
                    this.gameObject.transform.GetChild(2).gameObject.SetActive(false);
                    this.gameObject.transform.GetChild(3).gameObject.SetActive(false);
                    b.size = new Vector3(0.5f, 0.5f, 6.1f);
                    b.center = new Vector3(0, 0, 3.05f);
                }
                break;
            // Heights above 6 leave the prefab and collider as they were.
            default:
                {

                }
                break;
        }
    }



    //algorithme : hauteur d'attaches automatiques en fonction de la taille des hauteurs adjacentes
    public void switchPareBallon()
    {
        // Toggles the net and resizes the post. Turning the net on uses the net height, and
        // turning it off falls back to the tallest neighbouring panel. Example: with [4, 3],
        // turning it on gives 4 and turning it off gives 3.
        bPersonnalise = true;

        bPareBallon = !bPareBallon;
        // The lookup runs after the flag flips. Its values do not depend on bPareBallon, so the
        // order changes only which index is picked.
        int[] tabTaillePareBallon = recupTaillePareBallon();
        int iHauteur;
        // A net height of 0 is replaced by the neighbours' height. Then, for a goal, any value
        // below 4 becomes 3; for example 2 becomes 3.
        if (bPareBallon) { iHauteur = tabTaillePareBallon[0]; }
        else { iHauteur = tabTaillePareBallon[1]; }

        //si hauteur pare ballon incorrecte remettre celle défini
        if (iHauteur == 0) { iHauteur = tabTaillePareBallon[1]; }

        //but pas de taille 2 en hauteur minimum
        if (bBut && iHauteur < 4) { iHauteur = 3; }

        //changement hauteur poteau
        if (!bVolley) { changeHauteur(iHauteur); } else { changeHauteurVolley(iHauteur); }

        //affichage des masques attaches
        lancerAffMasquePB();
    }


    /// <summary>
    /// Returns two heights: [0] is the net height and [1] is the tallest of the two panels on
    /// either side of the post. At a corner, [0] is the larger of the two sides' net defaults.
    /// </summary>
    private int[] recupTaillePareBallon()
    {
        int iHauteur, iHauteurStrict;
        // Holds the two neighbouring panel heights. Index 0 is the panel before the post and index
        // 1 the one after; only their maximum is returned.
        int[] iTabHauteur = new int[2];


        //en fonction de la palissade on détermine en obtenant le nom de l'orientation
        switch (palissadeFronton)
        {
            // Top palisade. Its first post borders the first panel of the left wall, and its last
            // post borders the first panel of the right wall.
            case 0: //haut
                if (iDernierPremier == -1) //poteau premier fronton gauche
                {
                    iHauteur = Mathf.Max(Global.hauteurPareBallonDefaut0, Global.hauteurPareBallonDefaut2);
                    iTabHauteur[0] =  GameObject.Find("FrontonGauche").GetComponent<fronton>().premiereGrille.taille;
                    // getHauteurPrecNextGrille takes the post index and a direction: -1 for the
                    // panel before the post, 1 for the panel after it.
                    iTabHauteur[1] =  paliFrontonObjet.GetComponent<palissade>().getHauteurPrecNextGrille(indice, 1);
                }
                else if (iDernierPremier == 1) //poteau dernier fronton droite
                {
                    iHauteur = Mathf.Max(Global.hauteurPareBallonDefaut0, Global.hauteurPareBallonDefaut3);
                    iTabHauteur[0] = GameObject.Find("FrontonDroite").GetComponent<fronton>().premiereGrille.taille;
                    iTabHauteur[1] = paliFrontonObjet.GetComponent<palissade>().getHauteurPrecNextGrille(indice, -1);
                }
                else               
                {
                    //angle premier/dernier poteau
                    if (Global.angleType > 0 && !Global.bAnglesDansPalissade)
                    {
                        // With corners outside the palisade, the posts at indices 5 and
                        // tabBase.Length - 5 are corners and take the larger of the two sides' net
                        // defaults.
                        int iTailleTab = paliFrontonObjet.GetComponent<palissade>().tabBase.Length;
                        //premier ou dernier poteau
                        if (indice == 5 || indice == iTailleTab - 5)
                        {
                            //premier poteau
                            if (indice == 5)
                            {
                                iHauteur = Mathf.Max(Global.hauteurPareBallonDefaut2, Global.hauteurPareBallonDefaut0);
                                iTabHauteur[0] = paliFrontonObjet.GetComponent<palissade>().getHauteurPrecNextGrille(indice, -1);
                                iTabHauteur[1] = paliFrontonObjet.GetComponent<palissade>().getHauteurPrecNextGrille(indice, 1);
                            }
                            else //dernier poteau
                            {
                                iHauteur = Mathf.Max(Global.hauteurPareBallonDefaut3, Global.hauteurPareBallonDefaut0);
                                iTabHauteur[0] = paliFrontonObjet.GetComponent<palissade>().getHauteurPrecNextGrille(indice, -1);
                                iTabHauteur[1] = paliFrontonObjet.GetComponent<palissade>().getHauteurPrecNextGrille(indice, 1);
                            }
                        }
                        else //poteau central
                        {
                            iHauteur = Global.hauteurPareBallonDefaut0;
                            iTabHauteur[0] = paliFrontonObjet.GetComponent<palissade>().getHauteurPrecNextGrille(indice, -1);
                            iTabHauteur[1] = paliFrontonObjet.GetComponent<palissade>().getHauteurPrecNextGrille(indice, 1);
                        }
                        
                    }
                    else //poteau centraux (pas d'angle)
                    {
                        iHauteur = Global.hauteurPareBallonDefaut0;
                        iTabHauteur[0] = paliFrontonObjet.GetComponent<palissade>().getHauteurPrecNextGrille(indice, -1);
                        iTabHauteur[1] = paliFrontonObjet.GetComponent<palissade>().getHauteurPrecNextGrille(indice, 1);
                    }
                }
                // Example: neighbours of heights 2 and 4 give [1] = 4.
                iHauteurStrict = Mathf.Max(iTabHauteur[0], iTabHauteur[1]);
                break;
            // Bottom palisade. The same structure as the top, except that the ends meet the last
            // panel of each end wall.
            case 1: //bas
                if (iDernierPremier == -1) //poteau premier fronton gauche
                {
                    iHauteur = Mathf.Max(Global.hauteurPareBallonDefaut1, Global.hauteurPareBallonDefaut2);
                    iTabHauteur[0] = GameObject.Find("FrontonGauche").GetComponent<fronton>().derniereGrille.taille;
                    iTabHauteur[1] = paliFrontonObjet.GetComponent<palissade>().getHauteurPrecNextGrille(indice, 1);
                }
                else if (iDernierPremier == 1) //poteau dernier fronton droite
                {
                    iHauteur = Mathf.Max(Global.hauteurPareBallonDefaut1, Global.hauteurPareBallonDefaut3);
                    // The wall panel is stored in slot 1 here and in slot 0 for the first post.
                    // Only the maximum is returned, so the slot does not change the result.
                    iTabHauteur[1] = GameObject.Find("FrontonDroite").GetComponent<fronton>().derniereGrille.taille;
                    iTabHauteur[0] = paliFrontonObjet.GetComponent<palissade>().getHauteurPrecNextGrille(indice, -1);
                }
                else                
                {
                    //angle premier/dernier poteau
                    if (Global.angleType > 0 && !Global.bAnglesDansPalissade)
                    {
                        int iTailleTab = paliFrontonObjet.GetComponent<palissade>().tabBase.Length;
                        //premier ou dernier poteau
                        if (indice == 5 || indice == iTailleTab - 5)
                        {
                            //premier poteau
                            if (indice == 5)
                            {
                                iHauteur = Mathf.Max(Global.hauteurPareBallonDefaut2, Global.hauteurPareBallonDefaut1);
                                iTabHauteur[0] = paliFrontonObjet.GetComponent<palissade>().getHauteurPrecNextGrille(indice, -1);
                                iTabHauteur[1] = paliFrontonObjet.GetComponent<palissade>().getHauteurPrecNextGrille(indice, 1);
                            }
                            else //dernier poteau
                            {
                                iHauteur = Mathf.Max(Global.hauteurPareBallonDefaut3, Global.hauteurPareBallonDefaut1);
                                iTabHauteur[0] = paliFrontonObjet.GetComponent<palissade>().getHauteurPrecNextGrille(indice, -1);
                                iTabHauteur[1] = paliFrontonObjet.GetComponent<palissade>().getHauteurPrecNextGrille(indice, 1);
                            }
                        }
                        else //poteau centraux
                        {
                            iHauteur = Global.hauteurPareBallonDefaut1;
                            iTabHauteur[0] = paliFrontonObjet.GetComponent<palissade>().getHauteurPrecNextGrille(indice, -1);
                            iTabHauteur[1] = paliFrontonObjet.GetComponent<palissade>().getHauteurPrecNextGrille(indice, 1);
                        }
                       
                    }
                    else //poteau centraux (pas d'angle)
                    {
                        iHauteur = Global.hauteurPareBallonDefaut1;
                        iTabHauteur[0] = paliFrontonObjet.GetComponent<palissade>().getHauteurPrecNextGrille(indice, -1);
                        iTabHauteur[1] = paliFrontonObjet.GetComponent<palissade>().getHauteurPrecNextGrille(indice, 1);
                    }
                }
                iHauteurStrict = Mathf.Max(iTabHauteur[0], iTabHauteur[1]);
                break;
            // Left end wall. Its first post meets the first panel of the top palisade, and its
            // last post meets the first panel of the bottom palisade.
            case 2: //haut gauche
                if (iDernierPremier == -1) //poteau premier fronton gauche
                {
                    // With corners outside the palisade, the corner height is this wall's own net
                    // default; otherwise it is the larger of this wall's and the adjoining
                    // palisade's defaults.
                    if (Global.angleType > 0 && !Global.bAnglesDansPalissade)
                    {
                        iHauteur = Global.hauteurPareBallonDefaut2;
                        iTabHauteur[0] = GameObject.Find("PalissadeHaut").GetComponent<palissade>().premiereGrille.taille;
                        iTabHauteur[1] = paliFrontonObjet.GetComponent<fronton>().getHauteurPrecNextGrille(indice, 1);
                    }
                    else
                    {
                        iHauteur = Mathf.Max(Global.hauteurPareBallonDefaut2, Global.hauteurPareBallonDefaut0);
                        iTabHauteur[0] = GameObject.Find("PalissadeHaut").GetComponent<palissade>().premiereGrille.taille;
                        iTabHauteur[1] = paliFrontonObjet.GetComponent<fronton>().getHauteurPrecNextGrille(indice, 1);
                    }
                }
                else if (iDernierPremier == 1) //poteau dernier fronton droite
                {
                    if (Global.angleType > 0 && !Global.bAnglesDansPalissade)
                    {
                        iHauteur = Global.hauteurPareBallonDefaut2;
                        iTabHauteur[1] = GameObject.Find("palissadeBas").GetComponent<palissade>().premiereGrille.taille;
                        iTabHauteur[0] = paliFrontonObjet.GetComponent<fronton>().getHauteurPrecNextGrille(indice, -1);
                    }
                    else
                    {
                        iHauteur = Mathf.Max(Global.hauteurPareBallonDefaut2, Global.hauteurPareBallonDefaut1);
                        iTabHauteur[1] = GameObject.Find("palissadeBas").GetComponent<palissade>().premiereGrille.taille;
                        iTabHauteur[0] = paliFrontonObjet.GetComponent<fronton>().getHauteurPrecNextGrille(indice, -1);
                    }
                }
                else
                {
                    // Middle posts of the end wall look up both neighbours in the fronton itself.
                    iHauteur = Global.hauteurPareBallonDefaut2;
                    iTabHauteur[1] = paliFrontonObjet.GetComponent<fronton>().getHauteurPrecNextGrille(indice, 1);
                    iTabHauteur[0] = paliFrontonObjet.GetComponent<fronton>().getHauteurPrecNextGrille(indice, -1);
                }

                

                iHauteurStrict = Mathf.Max(iTabHauteur[0], iTabHauteur[1]);
                
                break;
            // Right end wall. It mirrors the left, using the last panels of the two palisades.
            case 3: //haut droite
                if(iDernierPremier == -1) //poteau premier fronton gauche
                {
                    if (Global.angleType > 0 && !Global.bAnglesDansPalissade)
                    {
                        iHauteur = Global.hauteurPareBallonDefaut3;
                        iTabHauteur[0] = GameObject.Find("PalissadeHaut").GetComponent<palissade>().derniereGrille.taille;
                        iTabHauteur[1] = paliFrontonObjet.GetComponent<fronton>().getHauteurPrecNextGrille(indice, 1);
                    }
                    else
                    {
                        iHauteur = Mathf.Max(Global.hauteurPareBallonDefaut3, Global.hauteurPareBallonDefaut0);
                        iTabHauteur[0] = GameObject.Find("PalissadeHaut").GetComponent<palissade>().derniereGrille.taille;
                        iTabHauteur[1] = paliFrontonObjet.GetComponent<fronton>().getHauteurPrecNextGrille(indice, 1);
                    }
                }
                else if(iDernierPremier == 1) //poteau dernier fronton droite
                {
                    if (Global.angleType > 0 && !Global.bAnglesDansPalissade)
                    {
                        iHauteur = Global.hauteurPareBallonDefaut3;
                        iTabHauteur[1] = GameObject.Find("palissadeBas").GetComponent<palissade>().derniereGrille.taille;
                        iTabHauteur[0] = paliFrontonObjet.GetComponent<fronton>().getHauteurPrecNextGrille(indice, -1);
                    }
                    else
                    {
                        iHauteur = Mathf.Max(Global.hauteurPareBallonDefaut3, Global.hauteurPareBallonDefaut1);
                        iTabHauteur[1] = GameObject.Find("palissadeBas").GetComponent<palissade>().derniereGrille.taille;
                        iTabHauteur[0] = paliFrontonObjet.GetComponent<fronton>().getHauteurPrecNextGrille(indice, -1);
                    }
                }
                else
                {
                    iHauteur = Global.hauteurPareBallonDefaut3;
                    iTabHauteur[1] = paliFrontonObjet.GetComponent<fronton>().getHauteurPrecNextGrille(indice, 1);
                    iTabHauteur[0] = paliFrontonObjet.GetComponent<fronton>().getHauteurPrecNextGrille(indice, -1);
                }

                iHauteurStrict = Mathf.Max(iTabHauteur[0], iTabHauteur[1]);
                break;
            // Any other side value returns side 0 defaults and has no neighbour lookup, so [1] is
            // the side 0 frame height.
            default:
                if (iDernierPremier == -1)
                {
                    iHauteur = Mathf.Max(Global.hauteurPareBallonDefaut0, Global.hauteurPareBallonDefaut2);
                }
                else if (iDernierPremier == 1)
                {
                    iHauteur = Mathf.Max(Global.hauteurPareBallonDefaut0, Global.hauteurPareBallonDefaut3);
                }
                else
                {
                    iHauteur = Global.hauteurPareBallonDefaut0;
                }
                iHauteurStrict = Global.hauteurCadresDefaut0;
                break;
        }

        // The order matters: callers read index 0 as the net height and index 1 as the neighbour
        // height.
        int[] tabSortie = { iHauteur, iHauteurStrict };
        return tabSortie;
    }


    //affiche ou masque les schémas d'attaches pare ballon
    public void affMasqueAttaches(bool bAfficher)
    {
        // The diagrams sit under a poteauAttaches child. A post without one shows nothing and
        // keeps its height.
        poteauAttaches attaches = this.gameObject.GetComponentInChildren<poteauAttaches>();
        if(attaches != null)
        { 
            // All five diagrams are hidden first, so at most one is shown after the call.
            attaches.transform.GetChild(0).gameObject.SetActive(false);
            attaches.transform.GetChild(1).gameObject.SetActive(false);
            attaches.transform.GetChild(2).gameObject.SetActive(false);
            attaches.transform.GetChild(3).gameObject.SetActive(false);
            attaches.transform.GetChild(4).gameObject.SetActive(false);

            if (bAfficher)
            {

                // The lookup is done once more here, so the diagram matches the current
                // neighbours.
                int[] tab = recupTaillePareBallon();
                // Without a net, the diagram at index tab[0] - 2 is shown. Example: a net height
                // of 5 shows child 3.
                if (!bPareBallon)
                {
                    switch (tab[0])
                    {
                        case 2:
                            // Heights 2 and 3 show a diagram only when the neighbouring panels are
                            // lower than the net. From 4 up it is always shown.
                            if (tab[1] < tab[0]) { attaches.transform.GetChild(0).gameObject.SetActive(true); }
                            break;
                        case 3:
                            if (tab[1] < tab[0]) { attaches.transform.GetChild(1).gameObject.SetActive(true); }
                            break;
                        case 4:
                            attaches.transform.GetChild(2).gameObject.SetActive(true); 
                            break;
                        case 5:
                            attaches.transform.GetChild(3).gameObject.SetActive(true);
                            break;
                        case 6:
                            attaches.transform.GetChild(4).gameObject.SetActive(true);
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // With a net, the post is resized to the net height instead, under the same
                    // rules for heights 2 and 3.
                    switch (tab[0])
                    {
                        case 2:
                            if (tab[1] < tab[0]) {
                                // The resize follows the volley or regular layout, as in
                                // switchPareBallon.
                                if (!bVolley) { changeHauteur(2); } else { changeHauteurVolley(2); }
                            }
                            break;
                        case 3:
                            if (tab[1] < tab[0])
                            {
                                if (!bVolley) { changeHauteur(3); } else { changeHauteurVolley(3); }
                            }
                            break;
                        case 4:
                            if (!bVolley) { changeHauteur(4); } else { changeHauteurVolley(4); }
                            break;
                        case 5:
                            if (!bVolley) { changeHauteur(5); } else { changeHauteurVolley(5); }
                            break;
                        case 6:
                            if (!bVolley) { changeHauteur(6); } else { changeHauteurVolley(6); }
                            break;
                        default:
                            break;
                    }
                }

            }
        }
    }


}
