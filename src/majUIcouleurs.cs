/*
 * Drives the colour picker for the court's parts: selectionnerObjet records which part is being
 * edited and fills a panel of toggles with that part's palette, and changeCouleur or
 * changeCouleurAction apply the clicked index to that part's material and store it. Palettes,
 * names, textures and the entretoise visibility flag come from static members of Global, all
 * indexed by the same colour index. The stored per-part indices are what the reminder swatch shows
 * when a part is reselected, so each must stay within its palette. Start gives the materials their
 * first colours, matching the default indices.
 */
using UnityEngine;
using UnityEngine.UI;

public class majUIcouleurs : MonoBehaviour
{
    /// <summary>
    /// Number of toggles shown for poteaux and grilles, which share the tabCouleur palette instead
    /// of a per-part array.
    /// </summary>
    int nbCouleursMax = 12;

    public GameObject panneauToggleCouleurs;

    /// <summary>
    /// Per-part colour indices are written by changeCouleurAction and read back by
    /// selectionnerObjet for the reminder. Their defaults match the colours Start assigns, for
    /// example poteaux start at tabCouleur[10].
    /// </summary>
    public int indiceCouleurPoteaux = 10;

    public int indiceCouleurGrilles = 8;

    public int indiceCouleurTerrain = 4;

    public int indiceCouleurRaquette = 4;

    /// <summary>
    /// Part being edited: 1 terrain, 2 raquette, 3 poteaux, 4 grilles, 5 plastique, 6 bois, 7
    /// piste. The default of 0, and any other value, falls to the terrain branch in both
    /// selectionnerObjet and changeCouleurAction.
    /// </summary>
    public int objetSelec = 0;

    public Material matPoteaux;

    public Material matEntretoises;

    public Material matGrilles;

    public Material matGrillesHautBut;

    public Material materiauPiste;

    public int indiceCouleurPiste = 0;

    public Material materiauTerrain;

    public Material materiauRaquette;

    public Material materiauPF;

    public int indiceCouleurPF = 0;

    public Material materiauBois;

    public int indiceCouleurBois = 0;

    public Material materiauPlastique;

    public int indiceCouleurPlastique = 0;

    /// <summary>
    /// Its child at index 2 holds the Image that majRappelCouleur tints.
    /// </summary>
    public GameObject imageRappelCouleur;

    public fronton frontonGauche;

    public Text UITextCouleurchoisie;

    public Global scriptGlobal;

    void Start()
    {
        // Gives each material the colour of its default index, so the 3D view agrees with the
        // stored indices before the user picks anything.
        materiauBois.color = Global.couleursBois[0];
        materiauPlastique.color = Global.couleursPlastique[0];
        materiauPF.color = Global.couleursPF[0];
        matGrilles.color = Global.tabCouleur[8];
        matGrillesHautBut.color = Global.tabCouleur[8];
        matPoteaux.color = Global.tabCouleur[10];
        // The entretoise material starts with tabCouleur[9]. Color is a struct, so zeroing alpha
        // on temp leaves the palette entry itself unchanged.
        Color temp = Global.tabCouleur[9];
        if (!Global.bEntretoiseVisible) {
            temp.a = 0;
        }
        matEntretoises.color = temp;
        materiauTerrain.color = Global.couleursTerrain[4];
        materiauPiste.color = Global.couleursPiste[0];
        materiauPiste.mainTexture = Global.texturePiste[0];
        materiauRaquette.color = Global.couleursRaquette[4];
    }

    public void majCouleurs()
    {

    }

    /// <summary>
    /// Rebuilds the toggle panel for one part. Every toggle is first hidden and disabled. Then the
    /// first N toggles in hierarchy order, where N is that part's palette length, are shown,
    /// enabled and tinted. Finally the reminder shows the part's stored colour and name. Example:
    /// with a 6-colour raquette palette and 12 toggles, toggles 0 to 5 show colours 0 to 5 and
    /// toggles 6 to 11 stay hidden. Each toggle needs a CanvasGroup and a child at index 1 carrying
    /// an Image.
    /// </summary>
    public void selectionnerObjet(int indiceObjet)
    {
        objetSelec = indiceObjet;
        int cptIndice = 0;
        Toggle[] tabToggle = panneauToggleCouleurs.transform.GetComponentsInChildren<Toggle>();
        switch (objetSelec)
        {
            case 2:
                foreach (Toggle toggleTemp in tabToggle)
                {
                    // Hiding first keeps toggles beyond the palette off. cptIndice counts only the
                    // toggles that were shown, so toggle k takes colour k.
                    toggleTemp.GetComponent<CanvasGroup>().alpha = 0;
                    toggleTemp.interactable = false;

                    if (cptIndice < Global.couleursRaquette.Length)
                    {
                        toggleTemp.GetComponent<CanvasGroup>().alpha = 1;
                        toggleTemp.interactable = true;
                        toggleTemp.transform.GetChild(1).GetComponent<Image>().color = Global.couleursRaquette[cptIndice];
                        cptIndice++;
                    }
                }

                majRappelCouleur(Global.couleursRaquette[indiceCouleurRaquette], Global.sCouleursRaquette[indiceCouleurRaquette]);
                break;
            case 1:
                
                foreach (Toggle toggleTemp in tabToggle)
                {
                    toggleTemp.GetComponent<CanvasGroup>().alpha = 0;
                    toggleTemp.interactable = false;

                    if (cptIndice < Global.couleursTerrain.Length)
                    {
                        toggleTemp.GetComponent<CanvasGroup>().alpha = 1;
                        toggleTemp.interactable = true;
                        toggleTemp.transform.GetChild(1).GetComponent<Image>().color = Global.couleursTerrain[cptIndice];
                        cptIndice++;
                    }
                }

                majRappelCouleur(Global.couleursTerrain[indiceCouleurTerrain], Global.sCouleursTerrain[indiceCouleurTerrain]);
                break;
            // Poteaux and grilles share the tabCouleur palette and layout; only the reminder
            // differs, chosen by indiceObjet.
            case 3: //poteaux
            case 4: //grilles
                foreach (Toggle toggleTemp in tabToggle)
                {
                    toggleTemp.GetComponent<CanvasGroup>().alpha = 0;
                    toggleTemp.interactable = false;

                    // nbCouleursMax (12) rather than a palette length, so tabCouleur must hold at least
                    // 12 colours.
                    if (cptIndice < nbCouleursMax)
                    {
                        toggleTemp.GetComponent<CanvasGroup>().alpha = 1;
                        toggleTemp.interactable = true;
                        toggleTemp.transform.GetChild(1).GetComponent<Image>().color = Global.tabCouleur[cptIndice];
                        cptIndice++;
                    }
                }

                if (indiceObjet == 3)
                {
                    majRappelCouleur(Global.tabCouleur[indiceCouleurPoteaux],Global.tabNomCouleur[indiceCouleurPoteaux]);
                }
                else
                {
                    majRappelCouleur(Global.tabCouleur[indiceCouleurGrilles], Global.tabNomCouleur[indiceCouleurGrilles]);
                }
                break;

            case 5: //plastique
                foreach (Toggle toggleTemp in tabToggle)
                {
                    toggleTemp.GetComponent<CanvasGroup>().alpha = 0;
                    toggleTemp.interactable = false;

                    if (cptIndice < Global.couleursPlastique.Length)
                    {
                        toggleTemp.GetComponent<CanvasGroup>().alpha = 1;
                        toggleTemp.interactable = true;
                        // The count is bounded by couleursPlastique, but the swatches come from
                        // couleursPlastiqueIcones, so the icon array needs at least as many
                        // entries. The bois branch works the same way with its own arrays.
                        toggleTemp.transform.GetChild(1).GetComponent<Image>().color = Global.couleursPlastiqueIcones[cptIndice];
                        cptIndice++;
                    }
                }

                majRappelCouleur(Global.couleursPlastiqueIcones[indiceCouleurPlastique], Global.sCouleursPlastique[indiceCouleurPlastique]);
                break;

            case 6: //bois
                foreach (Toggle toggleTemp in tabToggle)
                {
                    toggleTemp.GetComponent<CanvasGroup>().alpha = 0;
                    toggleTemp.interactable = false;

                    if (cptIndice < Global.couleursBois.Length)
                    {
                        toggleTemp.GetComponent<CanvasGroup>().alpha = 1;
                        toggleTemp.interactable = true;
                        toggleTemp.transform.GetChild(1).GetComponent<Image>().color = Global.couleursBoisIcones[cptIndice];
                        cptIndice++;
                    }
                }

                majRappelCouleur(Global.couleursBoisIcones[indiceCouleurBois], Global.sCouleursBois[indiceCouleurBois]);

                break;

            case 7:
                foreach (Toggle toggleTemp in tabToggle)
                {
                    toggleTemp.GetComponent<CanvasGroup>().alpha = 0;
                    toggleTemp.interactable = false;

                    if (cptIndice < Global.couleursPiste.Length)
                    {
                        toggleTemp.GetComponent<CanvasGroup>().alpha = 1;
                        toggleTemp.interactable = true;
                        toggleTemp.transform.GetChild(1).GetComponent<Image>().color = Global.couleursPiste[cptIndice];
                        cptIndice++;
                    }
                }

                majRappelCouleur(Global.couleursPiste[indiceCouleurPiste], Global.sCouleursPiste[indiceCouleurPiste]);
                break;
            // Any other code, including the startup value 0, shows the terrain palette exactly as
            // case 1 does.
            default:
                foreach (Toggle toggleTemp in tabToggle)
                {
                    toggleTemp.GetComponent<CanvasGroup>().alpha = 0;
                    toggleTemp.interactable = false;

                    if (cptIndice < Global.couleursTerrain.Length)
                    {
                        toggleTemp.GetComponent<CanvasGroup>().alpha = 1;
                        toggleTemp.interactable = true;
                        toggleTemp.transform.GetChild(1).GetComponent<Image>().color = Global.couleursTerrain[cptIndice];
                        cptIndice++;
                    }
                }
                majRappelCouleur(Global.couleursTerrain[indiceCouleurTerrain], Global.sCouleursTerrain[indiceCouleurTerrain]);
                break;
        }

    }

    /// <summary>
    /// Finds the toggle named ToggleCouleur followed by the index, for example ToggleCouleur3 for
    /// index 3. It applies the colour only when that toggle is on, so a call made as a toggle
    /// switches off changes nothing. A missing object or Toggle is ignored.
    /// </summary>
    public void changeCouleur(int indiceCouleur)
    {
        GameObject toCheck = GameObject.Find("ToggleCouleur" + indiceCouleur);
        if (toCheck != null)
        {
            Toggle toggleTemp = toCheck.GetComponent<Toggle>();
            if (toggleTemp != null)
            {
                if (toggleTemp.isOn)
                {
                    changeCouleurAction(indiceCouleur);
                }
            }
        }
    }

    /// <summary>
    /// Applies colour indiceCouleur to the part in objetSelec: it stores the index, recolours the
    /// material(s) and updates the reminder. bGalva forces the poteaux branch and replaces the
    /// colour with Global.couleurInox, whatever objetSelec is. indiceCouleur is not range-checked
    /// and must be valid for the chosen branch's arrays.
    /// </summary>
    public void changeCouleurAction(int indiceCouleur, bool bGalva = false)
    {
        // Replaced in every case below; any part other than 2 to 7 takes the terrain colour, as
        // selectionnerObjet shows the terrain palette for it.
        Color tobeAssigned = Global.couleursRaquette[0];
        string texteCouleurSelec = "";
        // Copying objetSelec means the bGalva override never changes which part the panel is
        // showing.
        int objTemp = objetSelec;
        if (bGalva)
        {
            objTemp = 3; //fake objet a galva
        }
        switch (objTemp)
        {
            case 2:
                tobeAssigned = Global.couleursRaquette[indiceCouleur];
                texteCouleurSelec = Global.sCouleursRaquette[indiceCouleur];
                indiceCouleurRaquette = indiceCouleur;
                materiauRaquette.color = tobeAssigned;
                // Both raquette and terrain recolours end with frontonGauche.majLignesTerrain, so
                // frontonGauche must be assigned.
                frontonGauche.majLignesTerrain();
                break;
            case 1:
            default:
                tobeAssigned = Global.couleursTerrain[indiceCouleur];
                texteCouleurSelec = Global.sCouleursTerrain[indiceCouleur];
                indiceCouleurTerrain = indiceCouleur;
                materiauTerrain.color = tobeAssigned;
                frontonGauche.majLignesTerrain();
                break;

            case 3: //poteaux
                // This is read before the bGalva test, so indiceCouleur must be a valid tabCouleur
                // index even when inox replaces the colour. That index is still stored in
                // indiceCouleurPoteaux.
                tobeAssigned = Global.tabCouleur[indiceCouleur];
                texteCouleurSelec = Global.tabNomCouleur[indiceCouleur];
                if (bGalva)
                {
                    tobeAssigned = Global.couleurInox;
                    texteCouleurSelec = Global.sCouleurInox;
                }
                indiceCouleurPoteaux = indiceCouleur;
                matPoteaux.color = tobeAssigned;
                // Here the entretoise material follows the poteaux colour, unlike Start, which
                // used tabCouleur[9]. Only the copy gets zero alpha, so matPoteaux keeps its
                // alpha.
                Color tmpColor = tobeAssigned;
                if (!Global.bEntretoiseVisible) {
                    tmpColor.a = 0;
                }
                matEntretoises.color = tmpColor;
                break;
            case 4: //grilles
                tobeAssigned = Global.tabCouleur[indiceCouleur];
                texteCouleurSelec = Global.tabNomCouleur[indiceCouleur];
                indiceCouleurGrilles = indiceCouleur;
                matGrilles.color = tobeAssigned;
                // For typeGrille 3 and above, every grille in the scene whose perso is below 3
                // calls changeMesh with its own perso value after the colour change.
                if (Global.typeGrille>=3)
                {
                    grille[] tabGrille;
                    tabGrille = (grille[])FindObjectsOfType(typeof(grille));
                    foreach (grille grilleTemp in tabGrille)
                    {
                        if(grilleTemp.perso<3)
                            grilleTemp.changeMesh(grilleTemp.perso);
                    }
                }

                // In this branch the matGrillesHautBut material always takes the same colour as
                // matGrilles.
                matGrillesHautBut.color = tobeAssigned;
                break;
            case 5: //plastique
                tobeAssigned = Global.couleursPlastique[indiceCouleur];
                texteCouleurSelec = Global.sCouleursPlastique[indiceCouleur];
                indiceCouleurPlastique = indiceCouleur;
                materiauPlastique.color = tobeAssigned;
                // The material gets the couleursPlastique colour, while the reminder gets the icon
                // colour at the same index. The bois branch does the same with its own arrays.
                tobeAssigned = Global.couleursPlastiqueIcones[indiceCouleur];
                break;
            case 6: //bois
                tobeAssigned = Global.couleursBois[indiceCouleur];
                texteCouleurSelec = Global.sCouleursBois[indiceCouleur];
                indiceCouleurBois = indiceCouleur;
                materiauBois.color = tobeAssigned;
                tobeAssigned = Global.couleursBoisIcones[indiceCouleur];
                break;
            case 7: //piste
                tobeAssigned = Global.couleursPiste[indiceCouleur];
                texteCouleurSelec = Global.sCouleursPiste[indiceCouleur];
                indiceCouleurPiste = indiceCouleur;
                materiauPiste.color = tobeAssigned;

                // The piste texture is swapped by the same index, so texturePiste must line up
                // with couleursPiste.
                materiauPiste.mainTexture = Global.texturePiste[indiceCouleur];


                break;
        }

        // Runs after whichever branch was taken, once its material has changed.
        majRappelCouleur(tobeAssigned, texteCouleurSelec);
    }

    /// <summary>
    /// Tints child 2 of imageRappelCouleur and sets the label; both references must be assigned.
    /// </summary>
    public void majRappelCouleur(Color couleurChoisie, string texteCouleurChoisie)
    {
        imageRappelCouleur.transform.GetChild(2).GetComponent<Image>().color = couleurChoisie;
        UITextCouleurchoisie.text = texteCouleurChoisie;
    }
}
