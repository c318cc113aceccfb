using UnityEngine;

/// <summary>
/// Element de l'interface que l'on glisse sur un capteur (capteurAccessoire) d'une palissade ou d'un fronton
/// pour y inserer un accessoire. Le systeme d'evenements envoie OnBeginDrag au debut, OnDragOver/OnDragOut
/// aux capteurs survoles, puis OnEndDrag au lacher.
/// </summary>
public class scriptDragAccessoire : MonoBehaviour
{
    //0:Portail, 1:Porte PMR, 2:PMR 3:Banc, 4:Poubelle 5:Velo
    public int iAccessoire;
    //nom du prefab sans la taille (ex : accessoirePortail)
    public string nomAccessoire;
    //taille en m ajoutee au nom (portail, PMR) ; 0 : nom sans taille
    public int tailleAccessoire;

    public void changeTailleAccessoire(int taille)
    {
        tailleAccessoire = taille;
    }

    public string getNomAccessoire()
    {
        return tailleAccessoire > 0 ? nomAccessoire + tailleAccessoire + "m" : nomAccessoire;
    }

    void OnBeginDrag()
    {
        Global.iAccessoirePalissade = iAccessoire;
        Global.bDragAccessoire = true;
    }

    void OnEndDrag()
    {
        GameObject capteur = Global.CapteurReceptionAccessoire;
        Global.bDragAccessoire = false;
        Global.bDragAccessoireLache = true;
        if (capteur != null)
        {
            int indice = capteur.GetComponent<capteurAccessoire>().getIndiceBloc();
            // le conteneur du capteur porte le nom de sa ligne, comme dans capteurAccessoire.OnDragOver
            string nomConteneur = capteur.transform.parent.parent.name;
            if (nomConteneur.Contains("Gauche"))
            {
                GameObject.Find("FrontonGauche").GetComponent<fronton>().ajoutAccessoire(getNomAccessoire(), indice);
            }
            else if (nomConteneur.Contains("Droite"))
            {
                GameObject.Find("FrontonDroite").GetComponent<fronton>().ajoutAccessoire(getNomAccessoire(), indice);
            }
            else if (nomConteneur.Contains("Bas"))
            {
                GameObject.Find("palissadeBas").GetComponent<palissade>().ajoutAccessoire(getNomAccessoire(), indice);
            }
            else
            {
                GameObject.Find("PalissadeHaut").GetComponent<palissade>().ajoutAccessoire(getNomAccessoire(), indice);
            }
        }
    }
}
