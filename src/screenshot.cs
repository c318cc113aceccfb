/*
 * Switches between a capture layout and the normal one. takeScreenshot hides the header, footer
 * and panel canvases, whitens the main camera background, shows canvaCartouche and requests a
 * high-resolution shot from the main camera's takeScreenshot component. screen undoes those
 * changes, restores the blue background and opens the alerts panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class screenshot : MonoBehaviour {

    public GameObject canvaHeader;
    public GameObject canvaFooter;
    public GameObject canvaPanneaux;
    public CanvasGroup canvaCartouche;
    public CanvasGroup PanneauAlertes;
    public GameObject AlerteScreen;
    public GameObject AlerteScreenWebPlayer;
    public InputField inputEmail;
    public GameObject boutonFull;
    public GameObject boutonScreen;
    public Global scriptGlobal;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void takeScreenshot()
    {

        canvaHeader.SetActive(false);
        canvaFooter.SetActive(false);
        canvaPanneaux.SetActive(false);

        Camera.main.backgroundColor = new Color(1, 1, 1);
        canvaCartouche.alpha = 1;

        Camera.main.GetComponent<takeScreenshot>().TakeHiResShot();
    }

    public void screen()
    {
        canvaHeader.SetActive(true);
        canvaFooter.SetActive(true);
        canvaPanneaux.SetActive(true);
        canvaCartouche.alpha = 0;
        PanneauAlertes.alpha = 1;
        PanneauAlertes.interactable = true;
        PanneauAlertes.blocksRaycasts = true;
        Camera.main.backgroundColor = new Color(0.451f, 0.686f, 0.835f);
        // Admins get AlerteScreen; other users get AlerteScreenWebPlayer, with focus placed on the
        // email field.
        if (Global.bAdmin)
        {
            AlerteScreen.SetActive(true);
        }
        else
        {
            AlerteScreenWebPlayer.SetActive(true);
            inputEmail.Select();
        }
    }
}
