using UnityEngine;

/// <summary>
/// Porte le panneau du but bresilien (enfant 4 du prefab) : enfant 0 la grille, enfant 1 sa surbrillance.
/// </summary>
public class butBr : MonoBehaviour
{
    public void activerGrille(bool bActiver)
    {
        transform.GetChild(1).gameObject.SetActive(bActiver);
    }
}
