using UnityEngine;

/// <summary>
/// But d'un fronton (prefab "objets/but") : remplissages des cotes, du haut et du bas, panier de basket,
/// panier et grilles hautes du but principal, personnages secondaires et filet pare-ballon.
/// Le cote du terrain (2 gauche, 3 droite) est celui du fronton parent.
/// Enfants de modeleBut : 0 remplissageCoteGauche, 1 remplissageCoteDroite, 2 remplissageHaut, 3 remplissageBas,
/// 4 panierBasket, 5 panierBasketPrincipal, 6 grillesHautes, 7 persosSeconds, 8 lignesCercles, 9 filet.
/// </summary>
public class but : MonoBehaviour
{
    public cameraOrbitale cameraBut;

    void Start()
    {
        majBut(2);
        majBut(3);
        majFondBut(1);
        majFondBut(0);
        afficherPanier(getLigne() == 2 ? Global.hauteurPanierBasketGauche : Global.hauteurPanierBasketDroite);
        affichePaniersButPrincipal();
    }

    //un clic sur le but le choisit pour le panneau but
    void OnClick()
    {
        Global.coteTerrainChoisi = getLigne();
    }

    private int getLigne()
    {
        return transform.parent.GetComponent<fronton>().getLigneActu();
    }

    private Transform partie(int indice)
    {
        return transform.GetChild(0).GetChild(indice);
    }

    //montre l'enfant "valeur" de la partie, cache les autres
    private void afficherValeur(int indice, int valeur)
    {
        Transform t = partie(indice);
        for (int i = 0; i < t.childCount; i++)
        {
            t.GetChild(i).gameObject.SetActive(i == valeur);
        }
    }

    //coteBut 2 : cote gauche du but, sinon cote droit
    public void majBut(int coteBut)
    {
        if (getLigne() == 2)
        {
            afficherValeur(coteBut == 2 ? 0 : 1, coteBut == 2 ? Global.butGaucheRemplissageCoteGauche : Global.butGaucheRemplissageCoteDroite);
        }
        else
        {
            afficherValeur(coteBut == 2 ? 0 : 1, coteBut == 2 ? Global.butDroiteRemplissageCoteGauche : Global.butDroiteRemplissageCoteDroite);
        }
    }

    //1 : remplissage du haut, 0 : du bas
    public void majFondBut(int haut)
    {
        if (getLigne() == 2)
        {
            afficherValeur(haut == 1 ? 2 : 3, haut == 1 ? Global.butGaucheRemplissageHaut : Global.butGaucheRemplissageBas);
        }
        else
        {
            afficherValeur(haut == 1 ? 2 : 3, haut == 1 ? Global.butDroiteRemplissageHaut : Global.butDroiteRemplissageBas);
        }
    }

    //0 : pas de panier, 1 : panier haut, 2 : grille haute
    public void majPanierBasketBut(int valeur)
    {
        if (getLigne() == 2)
        {
            Global.hauteurPanierBasketGauche = valeur;
            Global.bPanierBasketGauche = valeur > 0;
        }
        else
        {
            Global.hauteurPanierBasketDroite = valeur;
            Global.bPanierBasketDroite = valeur > 0;
        }
        afficherPanier(valeur);
    }

    private void afficherPanier(int valeur)
    {
        partie(4).gameObject.SetActive(valeur > 0);
        afficherValeur(4, valeur - 1);
    }

    public void majPareFilet()
    {
        int hauteurCadre = getLigne() == 2 ? Global.hauteurCadresDefaut2 : Global.hauteurCadresDefaut3;
        int pareBallon = getLigne() == 2 ? Global.hauteurPareBallonDefaut2 : Global.hauteurPareBallonDefaut3;
        // comme les grilles : avec des cadres de 3 m, le filet ne commence qu'a 4 m
        afficherValeur(9, (hauteurCadre <= 2 || pareBallon > 3) ? pareBallon - 2 : -1);
    }

    public void affichePaniersButPrincipal()
    {
        partie(5).gameObject.SetActive(getLigne() == 2 ? Global.bButPanierBasketPrincipalGauche : Global.bButPanierBasketPrincipalDroite);
        partie(6).gameObject.SetActive(getLigne() == 2 ? Global.bGrilleHauteButGauche : Global.bGrilleHauteButDroite);
    }

    public void affichePersosSeconds()
    {
        partie(7).gameObject.SetActive(true);
    }
}
