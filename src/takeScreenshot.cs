/*
 * Renders the camera at twice the screen resolution into a PNG. When Global.bAdmin is set it
 * writes the file into the user's Pictures folder, otherwise it uploads it to screenShotURL behind
 * a wait overlay. Both paths end by clearing takeHiResShot and calling scriptScreenshot.screen().
 * A successful upload stores the server's reply in savePHP.lastScreenshotURL, which popUpImage
 * opens.
 */
using SimpleFileBrowser;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using System;

public class takeScreenshot : MonoBehaviour
{

    /// <summary>
    /// Checked after the frame ends, and cleared once the image has been saved or the upload has
    /// finished.
    /// </summary>
    private bool takeHiResShot;
    /// <summary>
    /// These defaults are overwritten in lancerScreen with twice the current screen size.
    /// </summary>
    public int resWidth = 1920;
    public int resHeight = 1200;
    public string screenShotURL = "http://screenshots.example/upload_file.php";
    public screenshot scriptScreenshot;
    public CanvasGroup conteneurAlerte;
    public GameObject panneauWait;
    void Start()
    {
    }

    public static string ScreenShotName(int width, int height)
    {
        string strPath = "";
        // Admin captures go into a subfolder of Pictures that is created on demand. Otherwise the
        // name carries no folder and serves only as the uploaded file's name.
        if (Global.bAdmin)
        {
            string strFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures) + "/FreeSport-3D/";
            if (!Directory.Exists(strFolder))
            {
                Directory.CreateDirectory(strFolder);
            }

            strPath = strFolder;
        }
        else
        {
            strPath = "";
        }

        // Joins the folder, the postal code, "-+", the international prefix, the telephone, the
        // date and the time; a capture at 14:05:09 ends in "14h05mn09s.png".
        return string.Format("{0}{1}-+{2}{3}--{4}--a--{5}h{6}mn{7}s.png",
                             strPath,
                             accueil.CodePostal,
                             accueil.international,
                             accueil.telephone,
                             System.DateTime.Now.ToString("dd-MM-yyyy"),
                             System.DateTime.Now.ToString("HH"),
                             System.DateTime.Now.ToString("mm"),
                             System.DateTime.Now.ToString("ss")
                            );
    }
    public void TakeHiResShot()
    {
        takeHiResShot = true;
        StartCoroutine(lancerScreen());
    }
    IEnumerator lancerScreen()
    {

        // A 1280×800 screen gives a 2560×1600 capture.
        resWidth = Screen.width * 2;
        resHeight = Screen.height * 2;

        // Waiting for the end of the frame lets the current frame finish rendering before the
        // camera is redirected into the render texture.
        yield return new WaitForEndOfFrame();

        if (takeHiResShot)
        {

            RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
            GetComponent<Camera>().targetTexture = rt;
            Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
            GetComponent<Camera>().Render();
            // ReadPixels copies from the active render texture, so that texture is set just before
            // reading. The camera target and the active texture are both reset before rt is
            // destroyed.
            RenderTexture.active = rt;
            screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
            GetComponent<Camera>().targetTexture = null;
            RenderTexture.active = null; 
            Destroy(rt);
            byte[] bytes = screenShot.EncodeToPNG();
            Destroy(screenShot);
            string filename = ScreenShotName(resWidth, resHeight);
            if (Global.bAdmin)
            {
                enregistreImage(bytes, filename);
            }
            else
            {
                conteneurAlerte.alpha = 1;
                conteneurAlerte.interactable = true;
                conteneurAlerte.blocksRaycasts = true;
                panneauWait.SetActive(true);
                StartCoroutine(uploadFichier(bytes, filename));
            }
        }
    }

    IEnumerator uploadFichier(byte[] bytes,string filename)
    {
        Debug.Log("ENVOI SCREENSHOT");
        WWWForm form = new WWWForm();
        form.AddField("action", "Upload Image");
        form.AddBinaryData("fileUpload", bytes, filename, "image/png");

        // A WWW built with a form sends a POST; yielding it resumes the coroutine once the request
        // completes.
        WWW wscreen = new WWW(screenShotURL, form);

        yield return wscreen;

        if (wscreen.error != null && wscreen.error != "")
            print(wscreen.error);
        else
        {
            print("Finished Uploading Screenshot to" + wscreen.text);
            // The response body is kept as the address of the uploaded image.
            savePHP.lastScreenshotURL = wscreen.text;
        }
        Debug.Log(string.Format("Took screenshot to: {0}", filename));
        takeHiResShot = false;
        conteneurAlerte.alpha = 0;
        conteneurAlerte.interactable = false;
        conteneurAlerte.blocksRaycasts = false;
        panneauWait.SetActive(false);
        scriptScreenshot.screen();
        // Without an uploaded image there is nothing to e-mail: the prompt that screen() opened
        // closes again.
        if (wscreen.error != null && wscreen.error != "")
        {
            scriptScreenshot.AlerteScreenWebPlayer.SetActive(false);
            scriptScreenshot.PanneauAlertes.alpha = 0;
            scriptScreenshot.PanneauAlertes.interactable = false;
            scriptScreenshot.PanneauAlertes.blocksRaycasts = false;
        }
    }

    private void enregistreImage(byte[] bytes,string filename)
    {
        if (Global.bAdmin)
        {
            // Under admin the file name already holds the full path into the Pictures subfolder.
            File.WriteAllBytes(filename, bytes);
            Debug.Log(string.Format("Took screenshot to-: {0}", filename));
            takeHiResShot = false;
            scriptScreenshot.screen();
        }
    }

    public void popUpImage()
    {
        Application.OpenURL(savePHP.lastScreenshotURL);
    }
}
