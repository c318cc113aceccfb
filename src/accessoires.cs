/*
 * Lets a click on this object raise a deletion alert through a shared alert panel, and rebuilds
 * its pare-filet and attache children from per-side heights held in Global. Start caches the
 * panel, its alert child and the supprimeAccessoire script, and OnClick relies on them.
 * majPareFilet and affMasqueAttaches both hide every variant child first. They then call
 * definirParent to turn the parent's name into a side index, and show at most one child chosen
 * from that side's heights, read directly or through recupTaillePareBallon.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class accessoires : MonoBehaviour
{
    /// <summary>
    /// Set to the direct parent both on click and in definirParent; its name decides the side
    /// index.
    /// </summary>
    private GameObject palissadeParent;
    /// <summary>
    /// Side index 0 to 3 that selects which pair of Global heights applies. It stays 0 until
    /// definirParent matches a parent name, and keeps its last value when no name matches.
    /// </summary>
    private int palissadeFronton;
    /// <summary>
    /// A value of -1 and an empty name mark an unset accessory; OnClick passes both on to
    /// lancerAlerte.
    /// </summary>
    public int indicePos = -1;
    public string nomAccessoire = "";
    public bool bHorsLigne;
    public supprimeAccessoire scriptSuppression;
    public CanvasGroup PanneauAlertes;
    public GameObject AlerteAccessoire;
    void Start()
    {
        PanneauAlertes = GameObject.Find("PanelAlertes").GetComponent<CanvasGroup>();
        // The accessory alert is the seventh child (index 6) of PanelAlertes, so reordering that
        // panel's children changes which object is shown.
        AlerteAccessoire = GameObject.Find("PanelAlertes").transform.GetChild(6).gameObject;
        scriptSuppression = GameObject.Find("CanvasAlertes").GetComponent<supprimeAccessoire>();
    }

    void Update()
    {

    }

    void OnClick()
    {
        // Clicks that land on a UI element are ignored, so no alert is raised through an open
        // panel.
        if (!EventSystem.current.IsPointerOverGameObject ())
        {
            // Deletion is only offered while the global flag allows accessories to be removed.
            if (Global.bAccessoiresEffacables)
            {
                palissadeParent = gameObject.transform.parent.gameObject;
                // These locals read the values from this same component and shadow the fields of
                // the same name.
                int indicePos = gameObject.GetComponent<accessoires>().indicePos;
                string nomAccessoire = gameObject.GetComponent<accessoires>().nomAccessoire;
                // The deletion script receives the object, its parent, name and position before
                // the panel appears. Showing the panel then makes it visible, interactive and
                // raycast-blocking, so it captures the following clicks.
                scriptSuppression.lancerAlerte(gameObject, palissadeParent, nomAccessoire, indicePos);
                afficheAlerte();
            }
        }
    }

    private void afficheAlerte()
    {
        PanneauAlertes.alpha = 1;
        PanneauAlertes.interactable = true;
        PanneauAlertes.blocksRaycasts = true;
        AlerteAccessoire.SetActive(true);
    }

    private void definirParent()
    {
        palissadeParent = gameObject.transform.parent.gameObject;
        // The checks run in order, so a name containing both "Bas" and "Gauche" maps to 1. A name
        // matching none leaves palissadeFronton unchanged.
        if (palissadeParent.name.Contains("Bas"))
        {
            palissadeFronton = 1;
        }
        else if (palissadeParent.name.Contains("Gauche"))
        {
            palissadeFronton = 2;
        }
        else if (palissadeParent.name.Contains("Droite"))
        {
            palissadeFronton = 3;
        }
    }

    /// <summary>
    /// With a cadre height of 2 or less, shows the grilleparefilet45 child at index (pare-ballon
    /// height - 2), so a height of 4 shows child 2. With a cadre height of exactly 3, shows the
    /// grilleparefilet140 child at index (height - 4), so a height of 5 shows child 1.
    /// </summary>
    public void majPareFilet()
    {
        // Reset
        grilleparefilet45 PareFilet45 = gameObject.GetComponentInChildren<grilleparefilet45>();
        // Everything is hidden first. When no case below matches, or no grilleparefilet140 exists,
        // the object ends with no pare-filet shown.
        if (PareFilet45 != null)
        {
            PareFilet45.transform.GetChild(0).gameObject.SetActive(false);
            PareFilet45.transform.GetChild(1).gameObject.SetActive(false);
            PareFilet45.transform.GetChild(2).gameObject.SetActive(false);
            PareFilet45.transform.GetChild(3).gameObject.SetActive(false);
            PareFilet45.transform.GetChild(4).gameObject.SetActive(false);

            grilleparefilet140 PareFilet140 = gameObject.GetComponentInChildren<grilleparefilet140>();
            if (PareFilet140 != null)
            {
                PareFilet140.transform.GetChild(0).gameObject.SetActive(false);
                PareFilet140.transform.GetChild(1).gameObject.SetActive(false);
                PareFilet140.transform.GetChild(2).gameObject.SetActive(false);

                // The side is resolved only after the reset and just before the switch that reads
                // it.
                definirParent();

                switch (palissadeFronton)
                {
                    // Each case returns right after activating one child, so at most one variant
                    // is visible. A pare-ballon height of 0, or a cadre height above 3, shows
                    // none.
                    case 0:
                        if (Global.hauteurCadresDefaut0 <= 2)
                        {
                            if (Global.hauteurPareBallonDefaut0 > 0)
                            {
                                PareFilet45.transform.GetChild(Global.hauteurPareBallonDefaut0 - 2).gameObject.SetActive(true);
                                return;
                            }
                        }
                        else if (Global.hauteurCadresDefaut0 == 3)
                        {
                            if (Global.hauteurPareBallonDefaut0 > 3)
                            {
                                PareFilet140.transform.GetChild(Global.hauteurPareBallonDefaut0 - 4).gameObject.SetActive(true);
                                return;
                            }
                        }
                        break;
                    case 1:
                        if (Global.hauteurCadresDefaut1 <= 2)
                        {
                            if (Global.hauteurPareBallonDefaut1 > 0)
                            {
                                PareFilet45.transform.GetChild(Global.hauteurPareBallonDefaut1 - 2).gameObject.SetActive(true);
                                return;
                            }
                        }
                        else if (Global.hauteurCadresDefaut1 == 3)
                        {
                            if (Global.hauteurPareBallonDefaut1 > 3)
                            {
                                PareFilet140.transform.GetChild(Global.hauteurPareBallonDefaut1 - 4).gameObject.SetActive(true);
                                return;
                            }
                        }
                        break;
                    case 2:
                        if (Global.hauteurCadresDefaut2 <= 2)
                        {
                            if (Global.hauteurPareBallonDefaut2 > 0)
                            {
                                PareFilet45.transform.GetChild(Global.hauteurPareBallonDefaut2 - 2).gameObject.SetActive(true);
                                return;
                            }
                        }
                        else if (Global.hauteurCadresDefaut2 == 3)
                        {
                            if (Global.hauteurPareBallonDefaut2 > 3)
                            {
                                PareFilet140.transform.GetChild(Global.hauteurPareBallonDefaut2 - 4).gameObject.SetActive(true);
                                return;
                            }
                        }
                        break;
                    case 3:
                        if (Global.hauteurCadresDefaut3 <= 2)
                        {
                            if (Global.hauteurPareBallonDefaut3 > 0)
                            {
                                PareFilet45.transform.GetChild(Global.hauteurPareBallonDefaut3 - 2).gameObject.SetActive(true);
                                return;
                            }
                        }
                        else if (Global.hauteurCadresDefaut3 == 3)
                        {
                            if (Global.hauteurPareBallonDefaut3 > 3)
                            {
                                PareFilet140.transform.GetChild(Global.hauteurPareBallonDefaut3 - 4).gameObject.SetActive(true);
                                return;
                            }
                        }
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Hides all five poteauAttaches children and, when bAfficher is true, shows one chosen by this
    /// side's pare-ballon height. Heights 2 and 3 show children 0 and 1 only when the cadre height
    /// is lower. Heights 4, 5 and 6 show children 2 to 4 whatever the cadre is. For example,
    /// pare-ballon 3 with cadre 2 shows child 1, while pare-ballon 3 with cadre 3 shows nothing.
    /// </summary>
    public void affMasqueAttaches(bool bAfficher)
    {
        poteauAttaches Attaches = gameObject.GetComponentInChildren<poteauAttaches>();
        if (Attaches != null)
        {
            Attaches.transform.GetChild(0).gameObject.SetActive(false);
            Attaches.transform.GetChild(1).gameObject.SetActive(false);
            Attaches.transform.GetChild(2).gameObject.SetActive(false);
            Attaches.transform.GetChild(3).gameObject.SetActive(false);
            Attaches.transform.GetChild(4).gameObject.SetActive(false);

            if (bAfficher)
            {
                definirParent();
                // Index 0 holds the pare-ballon height and index 1 the cadre height.
                int[] tTailles = recupTaillePareBallon();

                switch (tTailles[0])
                {
                    case 2:
                        if (tTailles[1] < tTailles[0])
                        {
                            Attaches.transform.GetChild(0).gameObject.SetActive(true);
                            return;
                        }
                        break;
                    case 3:
                        if (tTailles[1] < tTailles[0])
                        {
                            Attaches.transform.GetChild(1).gameObject.SetActive(true);
                            return;
                        }
                        break;
                    case 4:
                        Attaches.transform.GetChild(2).gameObject.SetActive(true);
                        break;
                    case 5:
                        Attaches.transform.GetChild(3).gameObject.SetActive(true);
                        break;
                    case 6:
                        Attaches.transform.GetChild(4).gameObject.SetActive(true);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Returns this side's pare-ballon and cadre heights as a two-element array. It depends on
    /// palissadeFronton having been set by definirParent, and any side value outside 0 to 3 falls
    /// back to the side-0 heights.
    /// </summary>
    int[] recupTaillePareBallon()
    {
        int taillePareBallon;
        int tailleCadre;
        switch (palissadeFronton)
        {
            case 0:
                taillePareBallon = Global.hauteurPareBallonDefaut0;
                tailleCadre = Global.hauteurCadresDefaut0;
                break;
            case 1:
                taillePareBallon = Global.hauteurPareBallonDefaut1;
                tailleCadre = Global.hauteurCadresDefaut1;
                break;
            case 2:
                taillePareBallon = Global.hauteurPareBallonDefaut2;
                tailleCadre = Global.hauteurCadresDefaut2;
                break;
            case 3:
                taillePareBallon = Global.hauteurPareBallonDefaut3;
                tailleCadre = Global.hauteurCadresDefaut3;
                break;
            default:
                taillePareBallon = Global.hauteurPareBallonDefaut0;
                tailleCadre = Global.hauteurCadresDefaut0;
                break;
        }
        return new int[] { taillePareBallon, tailleCadre };
    }
}
