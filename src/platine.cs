using UnityEngine;

/// <summary>
/// Platine au pied d'un poteau : ses enfants sont le modele, montre ou cache.
/// </summary>
public class platine : MonoBehaviour
{
    void Start()
    {
        masquePlatine(Global.bPlatine);
    }

    public void masquePlatine(bool bAfficher)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(bAfficher);
        }
    }
}
