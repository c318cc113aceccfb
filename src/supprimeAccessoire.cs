using UnityEngine;

/// <summary>
/// Alerte de suppression d'un accessoire (sur CanvasAlertes) : garde l'accessoire clique,
/// le retire de sa palissade ou de son fronton si on confirme, ferme l'alerte dans les deux cas.
/// </summary>
public class supprimeAccessoire : MonoBehaviour
{
    private GameObject accessoireASupprimer;
    private GameObject palissadeParent;
    private string nomAccessoire;
    private int indicePos;

    public void lancerAlerte(GameObject accessoire, GameObject palissadeParent, string nomAccessoire, int indicePos)
    {
        accessoireASupprimer = accessoire;
        this.palissadeParent = palissadeParent;
        this.nomAccessoire = nomAccessoire;
        this.indicePos = indicePos;
    }

    public void confirmerSuppression()
    {
        if (accessoireASupprimer != null)
        {
            if (palissadeParent.GetComponent<palissade>() != null)
            {
                palissadeParent.GetComponent<palissade>().suppressionAccessoire(nomAccessoire, indicePos);
            }
            else
            {
                palissadeParent.GetComponent<fronton>().suppressionAccessoire(nomAccessoire, indicePos);
            }
            // le fronton libere sa case sans detruire l'objet ; la palissade l'a deja detruit en se reconstruisant
            Destroy(accessoireASupprimer);
        }
        fermerAlerte();
    }

    public void fermerAlerte()
    {
        accessoireASupprimer = null;
        GameObject panneauAlertes = GameObject.Find("PanelAlertes");
        CanvasGroup alertCanvasGroup = panneauAlertes.GetComponent<CanvasGroup>();
        alertCanvasGroup.alpha = 0;
        alertCanvasGroup.blocksRaycasts = false;
        alertCanvasGroup.interactable = false;
        panneauAlertes.transform.GetChild(6).gameObject.SetActive(false);
    }
}
