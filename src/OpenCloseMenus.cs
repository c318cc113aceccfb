/*
 * Plays a menu's opening or reverse clip and, when the object has a CanvasGroup, makes it block
 * raycasts only while open.
 */
using UnityEngine;

public class OpenCloseMenus : MonoBehaviour {
    private CanvasGroup canvasRaycast;

    void Start()
    {
        canvasRaycast = this.gameObject.GetComponent<CanvasGroup>();
    }

    public void lancerAnim(bool bOuvrir)
    {
        if (bOuvrir)
        {
            GetComponent<Animation>().Play("AnimMenusDeroulants");
        }
        else
        {
            GetComponent<Animation>().Play("AnimMenusDeroulantsReverse");
        }
        // Null when Start found no CanvasGroup.
        if(canvasRaycast != null)
        {
            canvasRaycast.blocksRaycasts = bOuvrir;
        }
    }
}
