/*
 * Builds a running track around a rectangular field from sizes in centimetres. It derives the
 * platform size from the field size, the lane count, the lane width and two margins. It then
 * creates lane pieces and the lines between lanes under two container objects. Each piece gets its
 * length or radius by freezing its "AnimPiste" animation at a time proportional to that size.
 * Start runs calculAB and then construirePiste, which first clears the earlier pieces and finally
 * shows, in every lane piece, the sub-object for the current lane width. The layout is chosen by
 * size: either two long straights with curves at two end centres, or four straights joined by
 * quarter curves at four corner centres.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// All sizes are integer centimetres; world positions divide them by 100, and the scales set in
/// Update divide them by 1000.
/// </summary>
public class piste : MonoBehaviour
{
    /// <summary>
    /// Replaced by calculAB when Start runs and by changerLongueurTerrain, so the 5000 initial
    /// value only lasts until Start; calculAB gives 3080 with the defaults.
    /// </summary>
    public int longueurPF = 5000;
    public int largeurPF = 2500;
    /// <summary>
    /// The two maximums are only compared in calculAB, where going over them just writes a log
    /// message.
    /// </summary>
    public int longueurPFMax = 5000;
    public int largeurPFMax = 2500;
    /// <summary>
    /// Static, so the field size is shared by every instance and by other classes without a
    /// reference; Update reads it every frame.
    /// </summary>
    public static int longueurTerrain = 2400;
    public static int largeurTerrain = 1500;
    /// <summary>
    /// One loop pass per lane in construirePiste; each lane adds largeurCouloirs on every side of
    /// the field.
    /// </summary>
    public int nbCouloirs = 2;
    /// <summary>
    /// Also picks which sub-object variant each lane piece shows, e.g. "objet_piste_70cm" and
    /// "objet_rond_70cm" for 70.
    /// </summary>
    public int largeurCouloirs = 70;
    /// <summary>
    /// Margin between the platform edge and the outer edge of the outermost lane; every position
    /// and radius in construirePiste subtracts it from the platform half-size.
    /// </summary>
    public int securiteAutourPiste = 100;
    /// <summary>
    /// Margin between the field and the inner edge of the innermost lane; only calculAB and
    /// RayonPisteInfo use it.
    /// </summary>
    public int securiteInterieurPiste = 100;
    public int nbCouloirsPrec = 2;
    /// <summary>
    /// Written by changerLargeurTerrain together with largeurPF.
    /// </summary>
    public int largeurTerrainVraie = 1500;
    //true : plateforme calculee d'apres le terrain, false : plateforme saisie
    public bool PFLibre = true;
    //true : quarts de cercle aux angles, false : demi-cercles aux bouts
    public bool QuartOuDemi = true;
    //rayon en cm d'un demi-cercle au-dela du bout du terrain
    public static int RayonPisteInfo = 1500 / 2 + 100 + 2 * 70;
    public GameObject PisteNO;
    public GameObject PisteHAUT;
    public GameObject PisteNE;
    public GameObject PisteDROITE;
    public GameObject PisteSE;
    public GameObject PisteBAS;
    public GameObject PisteSO;
    public GameObject PisteGAUCHE;
    public GameObject RondBandes;
    public GameObject PisteBandes;
    public GameObject ConteneurPiste;
    public GameObject ConteneurLigne;
    public GameObject PlateForme;
    public GameObject Terrain;
    /// <summary>
    /// Working values below are overwritten for each lane and reused by the line pieces, so they
    /// hold nothing between calls.
    /// </summary>
    protected int largeurPiste = 0;
    protected float positionX = 0f;
    protected float positionZ = 0f;
    /// <summary>
    /// z of the corner curve centres in the four-straight layout.
    /// </summary>
    protected float positionZAngle = 0f;
    protected float rayonPiste = 0f;
    /// <summary>
    /// x of the corner curve centres in the four-straight layout; the field's half-length.
    /// </summary>
    protected float positionXRond = 0f;
    /// <summary>
    /// pistei and lignei only hold the clone being set up; ownership passes to the containers
    /// through the parent assignment.
    /// </summary>
    protected GameObject pistei;
    protected GameObject lignei;


    /// <summary>
    /// calculAB must run first, because construirePiste reads longueurPF and largeurPF to choose
    /// the layout and place every piece.
    /// </summary>
    void Start()
    {
         calculAB();
         construirePiste();

    }
   // Update is called once per frame
   void Update()
    {      
        // Scales are rewritten every frame, so outside changes to the scale of these two objects
        // do not last. Dividing by 1000 gives 3.08 by 2.18 for the default platform.
        PlateForme.transform.localScale = new Vector3(longueurPF/1000.0f, 0.1f,largeurPF/1000.0f);
        Terrain.transform.localScale = new Vector3(longueurTerrain / 1000.0f, 0.1f, largeurTerrain / 1000.0f);
    }

    /*calcule les valeurs de la piste en fonction de la hauteur et de la largeur du terrain*/
    void calculAB()
    {
        // Each side adds the inner margin, all lanes and the outer margin once. Defaults give 2400
        // + 2 * (100 + 140 + 100) = 3080, and 2180 for the width.
        longueurPF = longueurTerrain + 2 * (securiteInterieurPiste + nbCouloirs * largeurCouloirs + securiteAutourPiste);
        largeurPF = largeurTerrain + 2 * (securiteInterieurPiste + nbCouloirs * largeurCouloirs + securiteAutourPiste);
        // Going over a maximum only logs; the oversized value is kept and the track is still built
        // with it.
        if (longueurPF > longueurPFMax)
        {
            Debug.Log("Longueur trop grande !!!");
        }
        if (largeurPF > largeurPFMax)
        {
            Debug.Log("Largeur trop grande !!!");
        }
        // Distance from the field's long axis to the outer edge of the lanes: 750 + 100 + 140 =
        // 990 with the defaults, the same as the static initializer.
        RayonPisteInfo = largeurTerrain / 2 + securiteInterieurPiste + nbCouloirs * largeurCouloirs;
    }

    /*fin de l'ouverture du configurateur : construit la piste puis charge couleurs, grilles, poteaux et accessoires*/
    public void InitPiste(bool bConstruire)
    {
        // Recomputed without touching longueurPF or largeurPF, so platform sizes set through the
        // changer methods are kept.
        RayonPisteInfo = largeurTerrain / 2 + securiteInterieurPiste + nbCouloirs * largeurCouloirs;
        // With false the existing pieces stay as they are, but the accessory loading on the
        // scene's accueil object still runs; an accueil object must be present in the scene.
        if (bConstruire)
        {
            construirePiste();
        }
        (FindObjectOfType(typeof(accueil)) as accueil).lanceSuiteOpenAccessories();
    }

    /*largeur de la plateforme calculee par les frontons (cm)*/
    public void changerLargeurTerrain(int largeurPFcm, int largeurVraiecm)
    {
        // Nothing is rebuilt here: Update shows the new platform scale on the next frame, while
        // the track only follows on the next construirePiste.
        largeurPF = largeurPFcm;
        largeurTerrainVraie = largeurVraiecm;
    }

    /*longueur minimale du terrain (m) pour ce type d'angle : la palissade (le terrain moins 200 cm et le surplus des angles, palissade.majLigne) doit tenir les deux angles et les buts bresiliens*/
    public int checkLongueurMinButBr(int typeAngle)
    {
        // Base length of 200 cm, to which the angle pieces and the goals are added.
        int longueurcm = 200;
        // Only types 1 and 2 add angle pieces, twice each for the two ends; any other value adds
        // nothing.
        if (typeAngle == 1)
        {
            longueurcm += 2 * (int)Global.tailleObjets["grilleAngleRond"];
        }
        else if (typeAngle == 2)
        {
            longueurcm += 2 * (int)Global.tailleObjets["grilleAngleDroit"];
        }
        if (Global.bButBresilienGauche)
        {
            // A goal narrower than 200 cm counts for 100 cm, and one of 200 cm or more counts for
            // 200 cm.
            longueurcm += Global.largeurButBresilienGauche >= 200 ? 200 : 100;
        }
        if (Global.bButBresilienDroite)
        {
            longueurcm += Global.largeurButBresilienDroite >= 200 ? 200 : 100;
        }
        // Rounds up to whole metres: 300 cm gives 399 / 100 = 3.99, floored to 3, and 350 cm gives
        // 4.49, floored to 4.
        return Mathf.FloorToInt((longueurcm + 99) / 100f);
    }

    /*longueur de la plateforme calculee par les palissades (cm)*/
    public void changerLongueurTerrain(int longueurPFcm)
    {
        // Like changerLargeurTerrain, this does not rebuild; the new length takes effect at the
        // next construirePiste.
        longueurPF = longueurPFcm;
    }

    /* construire la piste en fonction du nombre de couloirs, des largeurs et des longueurs*/

    public void construirePiste()
    {
        // Old pieces are cleared first so that rebuilding does not stack copies; their destruction
        // is deferred to the end of the frame.
        RazPiste();
        largeurPiste = nbCouloirs* largeurCouloirs;
        /*Afficher la piste*/
        if ((longueurTerrain < (longueurPF - largeurPF)))
        {
            // Two-straight layout, taken when longueurPF - largeurPF exceeds longueurTerrain. With
            // sizes from calculAB the difference is longueurTerrain - largeurTerrain (900 by
            // default), which stays below longueurTerrain for any positive largeurTerrain. This
            // branch therefore needs platform sizes set through changerLongueurTerrain or
            // changerLargeurTerrain, e.g. 5000 by 2500.
            for (int i = 0; i < nbCouloirs; i++)
            {
                // Curve centres sit at plus and minus this x on the z = 0 axis; integer division
                // drops half a centimetre on an odd difference. For 5000 by 2500 it is 1250.
                positionX = (longueurPF - largeurPF) / 2;
                // Centre of lane i, one lane width further in per lane: 1250 - 100 - 35 = 1115 for
                // i = 0 and 1045 for i = 1 with a 2500 platform.
                positionZ = largeurPF / 2 - securiteAutourPiste - largeurCouloirs / 2 - i * largeurCouloirs;
                // Equal to positionZ because the curve centres lie on z = 0, so each half circle
                // meets both straights.
                rayonPiste = largeurPF / 2 - securiteAutourPiste - largeurCouloirs / 2 - i * largeurCouloirs;

                /*Haut de la piste*/
                string SInom1 = "pisteHAUT" + i.ToString();
                // Dividing by 100 turns centimetres into world units; the top straight sits at +z
                // and the bottom one mirrors it at -z.
                pistei = Instantiate(PisteHAUT, new Vector3(0f, 0.0f, positionZ / 100), Quaternion.Euler(0f, 0f, 0f));
                pistei.gameObject.SetActive(true);
                pistei.gameObject.name = SInom1;
                pistei.transform.parent = ConteneurPiste.transform;
                // The clip time stands for the piece's length at 300 cm per second of clip: a 2500
                // cm straight gives 250 / 30 = 8.33.
                pistei.GetComponent<Animation>()["AnimPiste"].time = ((longueurPF - largeurPF) / 10.0f) / 30.0f;
                // Speed 0 keeps the piece at the sampled frame instead of animating it.
                pistei.GetComponent<Animation>()["AnimPiste"].speed = 0;
                pistei.GetComponent<Animation>().Play("AnimPiste");

                /*Bas de la piste*/
                SInom1 = "pisteBAS" + i.ToString();
                // Same length and clip time as the top straight, mirrored to -z.
                pistei = Instantiate(PisteBAS, new Vector3(0.0f, 0f, -positionZ / 100), Quaternion.Euler(0f, 0, 0));
                pistei.gameObject.SetActive(true);
                pistei.gameObject.name = SInom1;
                pistei.transform.parent = ConteneurPiste.transform;
                pistei.GetComponent<Animation>()["AnimPiste"].time = ((longueurPF - largeurPF) / 10.0f) / 30.0f;
                pistei.GetComponent<Animation>()["AnimPiste"].speed = 0;
                pistei.GetComponent<Animation>().Play("AnimPiste");


                /*Piste droite*/

                PisteDROITE.gameObject.SetActive(false);

                /*Piste gauche*/

                PisteGAUCHE.gameObject.SetActive(false);


                /*Piste Nord Ouest*/

                SInom1 = "pisteNO" + i.ToString();
                // NO and SO share the centre at -positionX with rotations 90 and 0, and NE and SE
                // share +positionX with 180 and -90. Each pair of quarter curves therefore closes
                // one end of the track.
                pistei = Instantiate(PisteNO, new Vector3(-positionX / 100, 0.0f, 0.0f), Quaternion.Euler(0f, 90f, 0));
                pistei.gameObject.SetActive(true);
                pistei.gameObject.name = SInom1;
                pistei.transform.parent = ConteneurPiste.transform;
                // The radius is a float here, so the division is not truncated: 1115 gives 111.5 /
                // 30 = 3.72.
                pistei.GetComponent<Animation>()["AnimPiste"].time = (rayonPiste / 10) / 30.0f;
                pistei.GetComponent<Animation>()["AnimPiste"].speed = 0;
                pistei.GetComponent<Animation>().Play("AnimPiste");

                /*Piste Nord Est*/

                SInom1 = "pisteNE" + i.ToString();
                pistei = Instantiate(PisteNE, new Vector3(positionX / 100, 0.0f, 0f), Quaternion.Euler(0f, 180, 0));
                pistei.gameObject.SetActive(true);
                pistei.gameObject.name = SInom1;
                pistei.transform.parent = ConteneurPiste.transform;
                pistei.GetComponent<Animation>()["AnimPiste"].time = (rayonPiste / 10) / 30.0f;
                pistei.GetComponent<Animation>()["AnimPiste"].speed = 0;
                pistei.GetComponent<Animation>().Play("AnimPiste");

                /*Piste Sud Est*/

                SInom1 = "pisteSE" + i.ToString();
                pistei = Instantiate(PisteSE, new Vector3(positionX / 100, 0.0f, 0f), Quaternion.Euler(0f, -90, 0));
                pistei.gameObject.SetActive(true);
                pistei.gameObject.name = SInom1;
                pistei.transform.parent = ConteneurPiste.transform;
                pistei.GetComponent<Animation>()["AnimPiste"].time = (rayonPiste / 10) / 30.0f;
                pistei.GetComponent<Animation>()["AnimPiste"].speed = 0;
                pistei.GetComponent<Animation>().Play("AnimPiste");

                /*Piste Sud Ouest*/

                SInom1 = "pisteSO" + i.ToString();
                pistei = Instantiate(PisteSO, new Vector3(-positionX / 100, 0.0f, 0f), Quaternion.Euler(0f, 0, 0));
                pistei.gameObject.SetActive(true);
                pistei.gameObject.name = SInom1;
                pistei.transform.parent = ConteneurPiste.transform;
                pistei.GetComponent<Animation>()["AnimPiste"].time = (rayonPiste / 10) / 30.0f;
                pistei.GetComponent<Animation>()["AnimPiste"].speed = 0;
                pistei.GetComponent<Animation>().Play("AnimPiste");


                /*-----------------------*/
                /*Afficher les lignes    */
                /*-----------------------*/
                /*Haut de la piste*/
                positionX = (longueurPF - largeurPF) / 2;
                // Lines lie on lane edges, so the half-lane offset is dropped: for i = 1 with a
                // 2500 platform, 1250 - 100 - 70 = 1080.
                positionZ = largeurPF / 2 - securiteAutourPiste - i * largeurCouloirs;
                rayonPiste = largeurPF / 2 - securiteAutourPiste - i * largeurCouloirs;
                // Skipping i = 0 leaves out the outer edge, so only the edges between lanes get
                // lines: one set for two lanes and none for a single lane.
                if (i > 0)
                {
                    SInom1 = "ligneHAUT" + i.ToString();
                    // Lines go under ConteneurLigne, which changeCouloirs never touches, so they
                    // keep their single variant.
                    lignei = Instantiate(PisteBandes, new Vector3(0f, 0f, positionZ / 100), Quaternion.Euler(0f, 0f, 0f));

                    lignei.gameObject.SetActive(true);
                    lignei.gameObject.name = SInom1;
                    lignei.transform.parent = ConteneurLigne.transform;
                    lignei.GetComponent<Animation>()["AnimPiste"].time = ((longueurPF - largeurPF) / 10.0f) / 30.0f;
                    lignei.GetComponent<Animation>()["AnimPiste"].speed = 0;
                    lignei.GetComponent<Animation>().Play("AnimPiste");

                    /*Bas de la piste*/
                    SInom1 = "ligneBAS" + i.ToString();
                    lignei = Instantiate(PisteBandes, new Vector3(0.0f, 0f, -positionZ / 100), Quaternion.Euler(0f, 0f, 0f));
                    lignei.gameObject.SetActive(true);
                    lignei.gameObject.name = SInom1;
                    lignei.transform.parent = ConteneurLigne.transform;
                    lignei.GetComponent<Animation>()["AnimPiste"].time = ((longueurPF - largeurPF) / 10.0f) / 30.0f;
                    lignei.GetComponent<Animation>()["AnimPiste"].speed = 0;
                    lignei.GetComponent<Animation>().Play("AnimPiste");

                    SInom1 = "ligneNE" + i.ToString();
                    // Curved line pieces come from RondBandes and use the same centres and
                    // rotations as the curved lanes.
                    lignei = Instantiate(RondBandes, new Vector3(positionX / 100, 0f, 0), Quaternion.Euler(0f, 180, 0));
                    lignei.gameObject.SetActive(true);
                    lignei.gameObject.name = SInom1;
                    lignei.transform.parent = ConteneurLigne.transform;
                    lignei.GetComponent<Animation>()["AnimPiste"].time = (rayonPiste / 10) / 30.0f;
                    lignei.GetComponent<Animation>()["AnimPiste"].speed = 0;
                    lignei.GetComponent<Animation>().Play("AnimPiste");

                    SInom1 = "ligneSE" + i.ToString();
                    lignei = Instantiate(RondBandes, new Vector3(positionX / 100, 0f, 0), Quaternion.Euler(0f, -90, 0));
                    lignei.gameObject.SetActive(true);
                    lignei.gameObject.name = SInom1;
                    lignei.transform.parent = ConteneurLigne.transform;
                    lignei.GetComponent<Animation>()["AnimPiste"].time = (rayonPiste / 10) / 30.0f;
                    lignei.GetComponent<Animation>()["AnimPiste"].speed = 0;
                    lignei.GetComponent<Animation>().Play("AnimPiste");

                    SInom1 = "ligneNO" + i.ToString();
                    lignei = Instantiate(RondBandes, new Vector3(-positionX / 100, 0f, 0), Quaternion.Euler(0f, 90, 0));
                    lignei.gameObject.SetActive(true);
                    lignei.gameObject.name = SInom1;
                    lignei.transform.parent = ConteneurLigne.transform;
                    lignei.GetComponent<Animation>()["AnimPiste"].time = (rayonPiste / 10) / 30.0f;
                    lignei.GetComponent<Animation>()["AnimPiste"].speed = 0;
                    lignei.GetComponent<Animation>().Play("AnimPiste");

                    SInom1 = "ligneSO" + i.ToString();
                    lignei = Instantiate(RondBandes, new Vector3(-positionX / 100, 0f, 0), Quaternion.Euler(0f, 0, 0));
                    lignei.gameObject.SetActive(true);
                    lignei.gameObject.name = SInom1;
                    lignei.transform.parent = ConteneurLigne.transform;
                    lignei.GetComponent<Animation>()["AnimPiste"].time = (rayonPiste / 10) / 30.0f;
                    lignei.GetComponent<Animation>()["AnimPiste"].speed = 0;
                    lignei.GetComponent<Animation>().Play("AnimPiste");
                }
            }
        }
        else
        {
            // Four-straight layout with quarter curves at the corners; it is the one used with the
            // default sizes.
            for (int i = 0; i < nbCouloirs; i++)
            {
                // Centre of lane i on the straight sides, measured from the platform's end.
                // Defaults with i = 0 give 1540 - 100 - 35 = 1405.
                positionX = longueurPF / 2 - securiteAutourPiste - largeurCouloirs / 2 - i * largeurCouloirs;
                // positionXRond + rayonPiste always equals positionX, apart from integer rounding:
                // 1200 + 205 = 1405, so each corner curve meets the side straight.
                positionXRond = longueurTerrain / 2;
                // Also equals positionZAngle + rayonPiste: 750 + 205 = 955, so each corner curve
                // also meets the top or bottom straight.
                positionZ = largeurPF / 2 - securiteAutourPiste - largeurCouloirs / 2 - i * largeurCouloirs;
                // Offset along z of the curve centres, equal to half the straight side length.
                // Defaults give (2180 - 680) / 2 = 750.
                positionZAngle = (largeurPF - (longueurPF - longueurTerrain)) / 2;
                // The radius shrinks by one lane per i. Defaults with i = 0 give 680 / 2 - 35 -
                // 100 = 205, and 135 with i = 1.
                rayonPiste= (longueurPF-longueurTerrain)/2 - largeurCouloirs / 2 - securiteAutourPiste - i * largeurCouloirs;
                                               

                /*Haut de la piste*/
                string SInom1 = "pisteHAUT" + i.ToString();
                // The top and bottom straights span exactly the field length, twice positionXRond:
                // 2400 cm gives 8 s of clip.
                pistei = Instantiate(PisteHAUT, new Vector3(0f, 0.0f, positionZ / 100), Quaternion.Euler(0f, 0f, 0f));
                pistei.gameObject.SetActive(true);
                pistei.gameObject.name = SInom1;
                pistei.transform.parent = ConteneurPiste.transform;
                pistei.GetComponent<Animation>()["AnimPiste"].time = (longueurTerrain / 10.0f) / 30.0f;
                pistei.GetComponent<Animation>()["AnimPiste"].speed = 0;
                pistei.GetComponent<Animation>().Play("AnimPiste");

                /*Bas de la piste*/
                SInom1 = "pisteBAS" + i.ToString();
                pistei = Instantiate(PisteBAS, new Vector3(0.0f, 0f , -positionZ / 100), Quaternion.Euler(0f, 0, 0));
                pistei.gameObject.SetActive(true);
                pistei.gameObject.name = SInom1;
                pistei.transform.parent = ConteneurPiste.transform;
                pistei.GetComponent<Animation>()["AnimPiste"].time = (longueurTerrain / 10.0f) / 30.0f;
                pistei.GetComponent<Animation>()["AnimPiste"].speed = 0;
                pistei.GetComponent<Animation>().Play("AnimPiste");


                /*Piste droite*/

                SInom1 = "pisteDROITE" + i.ToString();
                // The 90 degree rotation lays the side straight along z at x = positionX; the left
                // one mirrors it at -positionX.
                pistei = Instantiate(PisteDROITE, new Vector3(positionX / 100, 0.0f, 0f), Quaternion.Euler(0f, 90, 0));
                pistei.gameObject.SetActive(true);
                pistei.gameObject.name = SInom1;
                pistei.transform.parent = ConteneurPiste.transform;
                // The side straight's length is largeurPF + longueurTerrain - longueurPF. Defaults
                // give 2180 + 2400 - 3080 = 1500, the same as largeurTerrain.
                pistei.GetComponent<Animation>()["AnimPiste"].time = ((largeurPF+longueurTerrain-longueurPF) / 10.0f) / 30.0f;
                pistei.GetComponent<Animation>()["AnimPiste"].speed = 0;
                pistei.GetComponent<Animation>().Play("AnimPiste");

                /*Piste gauche*/

                SInom1 = "pisteGAUCHE" + i.ToString();
                pistei = Instantiate(PisteGAUCHE, new Vector3(-positionX / 100, 0.0f, 0f), Quaternion.Euler(0f, 90, 0));
                pistei.gameObject.SetActive(true);
                pistei.gameObject.name = SInom1;
                pistei.transform.parent = ConteneurPiste.transform;
                pistei.GetComponent<Animation>()["AnimPiste"].time = ((largeurPF + longueurTerrain - longueurPF) / 10.0f) / 30.0f;
                pistei.GetComponent<Animation>()["AnimPiste"].speed = 0;
                pistei.GetComponent<Animation>().Play("AnimPiste");


                /*Piste Nord Ouest*/

                SInom1 = "pisteNO" + i.ToString();
                // The four corner centres are plus and minus positionXRond by plus and minus
                // positionZAngle, and each rotation turns one quarter curve outward at its own
                // corner.
                pistei = Instantiate(PisteNO, new Vector3(-positionXRond / 100, 0.0f, positionZAngle / 100), Quaternion.Euler(0f, 90f, 0));
                pistei.gameObject.SetActive(true);
                pistei.gameObject.name = SInom1;
                pistei.transform.parent = ConteneurPiste.transform;
                // With the defaults, 205 gives 20.5 / 30 = 0.683 for lane 0 and 135 gives 0.45 for
                // lane 1.
                pistei.GetComponent<Animation>()["AnimPiste"].time = (rayonPiste / 10) / 30.0f;
                pistei.GetComponent<Animation>()["AnimPiste"].speed = 0;
                pistei.GetComponent<Animation>().Play("AnimPiste");

                /*Piste Nord Est*/

                SInom1 = "pisteNE" + i.ToString();
                pistei = Instantiate(PisteNE, new Vector3(positionXRond / 100, 0.0f, positionZAngle / 100), Quaternion.Euler(0f, 180, 0));
                pistei.gameObject.SetActive(true);
                pistei.gameObject.name = SInom1;
                pistei.transform.parent = ConteneurPiste.transform;
                pistei.GetComponent<Animation>()["AnimPiste"].time = (rayonPiste / 10) / 30.0f;
                pistei.GetComponent<Animation>()["AnimPiste"].speed = 0;
                pistei.GetComponent<Animation>().Play("AnimPiste");

                /*Piste Sud Est*/

                SInom1 = "pisteSE" + i.ToString();
                pistei = Instantiate(PisteSE, new Vector3(positionXRond / 100, 0.0f, -positionZAngle / 100), Quaternion.Euler(0f, -90, 0));
                pistei.gameObject.SetActive(true);
                pistei.gameObject.name = SInom1;
                pistei.transform.parent = ConteneurPiste.transform;
                pistei.GetComponent<Animation>()["AnimPiste"].time = (rayonPiste / 10) / 30.0f;
                pistei.GetComponent<Animation>()["AnimPiste"].speed = 0;
                pistei.GetComponent<Animation>().Play("AnimPiste");

                /*Piste Sud Ouest*/

                SInom1 = "pisteSO" + i.ToString();
                pistei = Instantiate(PisteSO, new Vector3(-positionXRond / 100, 0.0f, -positionZAngle / 100), Quaternion.Euler(0f, 0, 0));
                pistei.gameObject.SetActive(true);
                pistei.gameObject.name = SInom1;
                pistei.transform.parent = ConteneurPiste.transform;
                pistei.GetComponent<Animation>()["AnimPiste"].time = (rayonPiste / 10) / 30.0f;
                pistei.GetComponent<Animation>()["AnimPiste"].speed = 0;
                pistei.GetComponent<Animation>().Play("AnimPiste");

                /*-----------------------*/
                /*Afficher les lignes    */
                /*-----------------------*/
                /*Haut de la piste*/
                positionX = longueurPF /2 - securiteAutourPiste - i * largeurCouloirs;
                // Line positions repeat the lane formulas without the half lane: with the
                // defaults, i = 1 gives positionX 1370 and positionZ 920.
                positionZ =  largeurPF/2 -securiteAutourPiste - i*largeurCouloirs;
                positionZAngle = (largeurPF - (longueurPF - longueurTerrain)) / 2;
                // Radius of the edge between lanes: 340 - 100 - 70 = 170 for i = 1, and 1200 + 170
                // = 1370 matches positionX.
                rayonPiste = (longueurPF - longueurTerrain) / 2  - securiteAutourPiste - i * largeurCouloirs;
                // As in the other layout, only the edges between lanes get lines.
                if (i > 0)
                {
                    SInom1 = "ligneHAUT" + i.ToString();
                    lignei = Instantiate(PisteBandes, new Vector3(0f, 0f, positionZ / 100), Quaternion.Euler(0f, 0f, 0f));
                    
                    lignei.gameObject.SetActive(true);
                    lignei.gameObject.name = SInom1;
                    lignei.transform.parent = ConteneurLigne.transform;
                    lignei.GetComponent<Animation>()["AnimPiste"].time = (longueurTerrain / 10.0f) / 30.0f;
                    lignei.GetComponent<Animation>()["AnimPiste"].speed = 0;
                    lignei.GetComponent<Animation>().Play("AnimPiste");

                    /*Bas de la piste*/
                    SInom1 = "ligneBAS" + i.ToString();
                    lignei = Instantiate(PisteBandes, new Vector3(0.0f, 0f, -positionZ / 100), Quaternion.Euler(0f, 0, 0));
                    lignei.gameObject.SetActive(true);
                    lignei.gameObject.name = SInom1;
                    lignei.transform.parent = ConteneurLigne.transform;
                    lignei.GetComponent<Animation>()["AnimPiste"].time = (longueurTerrain / 10.0f) / 30.0f;
                    lignei.GetComponent<Animation>()["AnimPiste"].speed = 0;
                    lignei.GetComponent<Animation>().Play("AnimPiste");

                    /*droite de la piste*/

                    SInom1 = "ligneDROITE" + i.ToString();
                    // Side lines reuse the straight PisteBandes piece, rotated 90 degrees, with
                    // the same length as the side lane pieces.
                    lignei = Instantiate(PisteBandes, new Vector3(positionX / 100, 0f, 0), Quaternion.Euler(0f, 90, 0));
                    lignei.gameObject.SetActive(true);
                    lignei.gameObject.name = SInom1;
                    lignei.transform.parent = ConteneurLigne.transform;
                    lignei.GetComponent<Animation>()["AnimPiste"].time = ((largeurPF + longueurTerrain - longueurPF) / 10.0f) / 30.0f;
                    lignei.GetComponent<Animation>()["AnimPiste"].speed = 0;
                    lignei.GetComponent<Animation>().Play("AnimPiste");

                    /*Gauche de la piste*/
                    SInom1 = "ligneGAUCHE" + i.ToString();
                    lignei = Instantiate(PisteBandes, new Vector3(-positionX / 100, 0f, 0), Quaternion.Euler(0f, 90, 0));
                    lignei.gameObject.SetActive(true);
                    lignei.gameObject.name = SInom1;
                    lignei.transform.parent = ConteneurLigne.transform;
                    lignei.GetComponent<Animation>()["AnimPiste"].time = ((largeurPF + longueurTerrain - longueurPF) / 10.0f) / 30.0f;
                    lignei.GetComponent<Animation>()["AnimPiste"].speed = 0;
                    lignei.GetComponent<Animation>().Play("AnimPiste");

                    /*Ronds de la piste*/

                    SInom1 = "ligneNE" + i.ToString();
                    // Corner lines share the corner centres of the lanes and only differ by their
                    // edge radius.
                    lignei = Instantiate(RondBandes, new Vector3(positionXRond / 100, 0f, positionZAngle / 100), Quaternion.Euler(0f, 180, 0));
                    lignei.gameObject.SetActive(true);
                    lignei.gameObject.name = SInom1;
                    lignei.transform.parent = ConteneurLigne.transform;
                    lignei.GetComponent<Animation>()["AnimPiste"].time = (rayonPiste / 10) / 30.0f;
                    lignei.GetComponent<Animation>()["AnimPiste"].speed = 0;
                    lignei.GetComponent<Animation>().Play("AnimPiste");

                    SInom1 = "ligneSE" + i.ToString();
                    lignei = Instantiate(RondBandes, new Vector3(positionXRond / 100, 0f, -positionZAngle / 100), Quaternion.Euler(0f, -90, 0));
                    lignei.gameObject.SetActive(true);
                    lignei.gameObject.name = SInom1;
                    lignei.transform.parent = ConteneurLigne.transform;
                    lignei.GetComponent<Animation>()["AnimPiste"].time = (rayonPiste / 10) / 30.0f;
                    lignei.GetComponent<Animation>()["AnimPiste"].speed = 0;
                    lignei.GetComponent<Animation>().Play("AnimPiste");

                    SInom1 = "ligneNO" + i.ToString();
                    lignei = Instantiate(RondBandes, new Vector3(-positionXRond / 100, 0f, positionZAngle / 100), Quaternion.Euler(0f, 90, 0));
                    lignei.gameObject.SetActive(true);
                    lignei.gameObject.name = SInom1;
                    lignei.transform.parent = ConteneurLigne.transform;
                    lignei.GetComponent<Animation>()["AnimPiste"].time = (rayonPiste / 10) / 30.0f;
                    lignei.GetComponent<Animation>()["AnimPiste"].speed = 0;
                    lignei.GetComponent<Animation>().Play("AnimPiste");

                    SInom1 = "ligneSO" + i.ToString();
                    lignei = Instantiate(RondBandes, new Vector3(-positionXRond / 100, 0f, -positionZAngle / 100), Quaternion.Euler(0f, 0, 0));
                    lignei.gameObject.SetActive(true);
                    lignei.gameObject.name = SInom1;
                    lignei.transform.parent = ConteneurLigne.transform;
                    lignei.GetComponent<Animation>()["AnimPiste"].time = (rayonPiste / 10) / 30.0f;
                    lignei.GetComponent<Animation>()["AnimPiste"].speed = 0;
                    lignei.GetComponent<Animation>().Play("AnimPiste");
                }
            }


        }
        // Runs after every piece exists, so that each new lane piece shows the variant for the
        // current lane width.
        changeCouloirs(largeurCouloirs);

    }

    /*Changement couloirs variabe largeurCouloirs en global (fonction modif dans manageListenerPTU) :
     https://answers.unity.com/questions/1583793/handling-ui-interaction-via-scripting-in-unity.html*/
    public void ChoixLargeurCouloir()
    {
        // Only swaps the visible variant; positions and radii keep the lane width used at the last
        // construirePiste until it runs again.
        changeCouloirs(largeurCouloirs);
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the removed children are still listed in
    /// both containers for the rest of the current call.
    /// </summary>
    private void RazPiste()
    {
        foreach (Transform child in ConteneurPiste.transform)
        {
            Destroy(child.gameObject);
        }
        foreach (Transform child in ConteneurLigne.transform)
        {
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// For every lane piece, the active variant's name tells whether it is a curve or a straight,
    /// and the variant of that kind for the given width is then shown. It also visits old pieces
    /// that RazPiste has queued for destruction in the same frame.
    /// </summary>
    private void changeCouloirs(int largeur)
    {      
        foreach (Transform child in ConteneurPiste.transform)
        {
            string NomActif = "";
            string NomAAfficher = "";
          // Every variant is hidden; if several were active, the name of the last one visited
          // wins.
          foreach (Transform sousChild in child)
                {
                if (sousChild.gameObject.activeSelf)
                {
                    NomActif = sousChild.gameObject.name;                    
                }
                sousChild.gameObject.SetActive(false);
            }
            // The curve prefix is checked first, so a name holding both prefixes is treated as a
            // curve.
            if (NomActif.Contains("objet_rond_"))
            {
                 NomAAfficher = "objet_rond_" + largeur.ToString()+ "cm";
            }
            else if (NomActif.Contains("objet_piste_"))
            {
                NomAAfficher = "objet_piste_" + largeur.ToString()+ "cm";
            }
            // Each piece needs one active variant named with either prefix and a child named for
            // the requested width; Transform.Find returns null when no child has the name, and
            // reading gameObject on it then throws.
            child.Find(NomAAfficher).gameObject.SetActive(true);
        }
    }
}
