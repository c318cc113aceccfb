/*
 * Runs the welcome screens, which collect a name, a phone number with its country prefix, a postal
 * code and a city, or a secret code for opening a project. Each field handler checks its entry,
 * stores the last accepted value in static fields that other classes can read, and writes that
 * value back into the field when a new entry is rejected. Every handler then calls
 * testerTousChamps, which turns the validate button on or off. validerInfos and ouvrirAppli switch
 * to the editor, show a wait panel and call InitPiste. The three public result lists are read by
 * the rafficher methods, which send each entry to one of the two palissades or two frontons by a
 * side index; rafficherPoteauxPerso then closes the wait panel and builds the track.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using SimpleFileBrowser;
using UnityEngine.Networking;

public class accueil : MonoBehaviour
{
    public GameObject panneauAccueil;
    public GameObject panneauInfos;
    public GameObject panneauSMS;
    public GameObject panneauOuvrir;
    public GameObject panneauRappel;

    /// <summary>
    /// The country prefix starts at 33. That matches the 9-digit pattern that Start assigns, and it
    /// is the value testerInternational restores when its field is emptied.
    /// </summary>
    public static string international="33";

    /// <summary>
    /// The leading 1-7 keeps out a national 0 prefix. Nine digits always fit in an int, since the
    /// largest is 799999999. Both patterns match the whole entry; the 8-digit one also takes 9
    /// digits, which testerTousChamps accepts under 32.
    /// </summary>
    string phoneNumberRegex9 = @"^([1-7][0-9]{8})$";
    string phoneNumberRegex8 = @"^([1-7][0-9]{7,8})$";
    /// <summary>
    /// Holds whichever of the two patterns above is current. testerTousChamps compares it with
    /// those fields to tell which rule applies.
    /// </summary>
    string phoneNumberRegex;
    /// <summary>
    /// A value of 0 means no accepted number yet. Because the first digit is always 1-7, the
    /// number's decimal string has exactly as many characters as the entry had digits.
    /// </summary>
    public static int telephone = 0;

    string CPRegex5 = @"^([0-9]{5})$";
    string CPRegex4 = @"^([0-9]{4})$";
    /// <summary>
    /// Held as a string so that a 4-digit code can keep the 0 added in front of it; "0" means no
    /// accepted code yet.
    /// </summary>
    public static string CodePostal = "0";


    public static int id_projet = 0;
    public static int id_parent=0;
    public static int nb_variantes = 0;
    public static List<int> tabIdVariantes;
    public static List<string> tabDatesVariantes;

    public GameObject boutonValiderInfos;
    public GameObject boutonsHeader;
    public GameObject infosHeader;
    public GameObject toggleDimensions;
    public GameObject toggleMasquages;
    public GameObject deroulantsHeader;

    public piste scriptPiste;
    public palissade palissadeHaut;
	public palissade palissadeBas;
    public fronton frontonGauche;
    public fronton frontonDroite;
    public savePHP scriptSave;
    public InputField imputRappelTelInternational;
    public InputField imputRappelTel;
    public InputField imputRappelCP;
    public InputField inputTelephoneInternational;
    public InputField nomUtilisateur;
    public InputField inputTelephone;
    public InputField inputCP;
    public InputField inputVille;
    public InputField inputCodeSecret;

    /*parfois pour ralentir le chargement c'en pas sur qu'il soit toujours au bon endroit donc faut le deco
    un ptit tweenalpha on enfait fixé blocRaycast false mais il en avait pas toujours soit il y avait des bug au chargement et fallait tj attendre parfois plus d'une seconde soit pendant au chargement ca racliquait pour naviguer*/
    public CanvasGroup conteneurAlerte;
    /*ajouté le petit panneau attente lol*/
    public GameObject panneauWait;
    public Scrollbar scrollWait;

    //bSociete appeler ds la modif UI pour pas tous les remettre a zero (on les reouvre aprés) Modif de reloadUI
    public static int bSociete = 1;
    public static string ville = "";
    public static string nomU = "";

    public string version;

    // Start is called before the first frame update
    void Start()
    {
        // This pattern goes with the default prefix 33. Without this line phoneNumberRegex would
        // stay null until a prefix was entered, and Regex.Match throws on a null pattern.
        phoneNumberRegex = phoneNumberRegex9;
        tabIdVariantes = new List<int>();
		tabDatesVariantes = new List<string>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void toggleSociete(bool bSociete)
    {
        // The parameter hides the static field of the same name, so the field has to be named
        // through the class.
        accueil.bSociete = bSociete ? 1 : 0;
    }

    public void nouveauProjet()
    {
        // New projects clear this flag. ouvrirProjet sets it, and rafficherPoteauxPerso clears it
        // again once a loaded project has been drawn.
        Global.bBloquerNouveau = false;
        panneauAccueil.SetActive(false);
        panneauInfos.SetActive(true);
        nomUtilisateur.Select();
    }

    public void ouvrirProjet()
    {
        Global.bBloquerNouveau = true;
        panneauAccueil.SetActive(false);
        panneauOuvrir.SetActive(true);
        inputCodeSecret.Select();
    }

    public void oubliCode()
    {
        panneauOuvrir.SetActive(false);
        panneauRappel.SetActive(true);
        imputRappelTel.Select();
    }

	public void tester1ercaracRappel(string tel)
	{
        tester1erCaracterePhone(tel, true);
	}
    public void tester1ercaracInit(string tel)
    {
        tester1erCaracterePhone(tel, false);
    }

    private void tester1erCaracterePhone(string tel, bool bRappel)
    {
        InputField imputTel = inputTelephone;

        if (bRappel)
        {
            imputTel = imputRappelTel;
        }

        // This only fires when the field holds exactly one character. A lone "0" is erased, so a
        // national 0 prefix never starts the number, which the phone patterns would reject anyway.
        if (tel.Length < 2 && tel.Length > 0)
        {
            if (tel == "0")
            {
                imputTel.text = "";
            }
        }
    }

    public void testerPhone(string tel)
    {
        Debug.Log(tel);
        Match match = Regex.Match(tel, phoneNumberRegex);
        if (match.Success)
        {
            Debug.Log("success");
            // The info field and the reminder field share one static value. A rejected entry in
            // either field restores the same number in both.
            telephone = int.Parse(tel);
        }
        else
        {
            Debug.Log("no success");
            if (telephone != 0)
            {
                inputTelephone.text = "" + telephone;
                imputRappelTel.text = "" + telephone;
            }
            else
            {
                inputTelephone.text = "";
                imputRappelTel.text = "";
            }
        }
        testerTousChamps();
        // Focus moves to the postal code field of whichever panel is active, trying the info panel
        // first.
        if (inputCP.gameObject.activeInHierarchy)
		{
            Debug.Log("111");
            inputCP.Select();
		}
		else
		{
            Debug.Log("222");
            if (imputRappelCP.gameObject.activeInHierarchy)
			{
                Debug.Log("333");
                imputRappelCP.Select();
			}
		}
    }

    public void testerInternationalTel(string numInternational)
    {
        testerInternational(numInternational, "info");
        // testerInternational has already selected this field.
        inputTelephone.Select();
    }

    public void testerInternationalRappel(string numInternational)
    {
        testerInternational(numInternational, "rappel");
    }

    private void testerInternational(string numInternational, string from)
    {
        // 33 and 41 share the 9-digit rule. Each branch copies the prefix into the other panel's
        // prefix field so the two panels stay in step.
        if (numInternational == "33" || numInternational == "41")
        {
            international = numInternational;
            phoneNumberRegex = phoneNumberRegex9;
            if (from == "info")
            {
                imputRappelTelInternational.text = international;
            }
            else
            {
                inputTelephoneInternational.text = international;
            }
        }
        else if (numInternational == "32")
        {
            international = numInternational;
            // Prefix 32 switches to the 8-digit pattern, which also takes 9. 33 and 41 use 9 digits.
            phoneNumberRegex = phoneNumberRegex8;
            if (from == "info")
            {
                imputRappelTelInternational.text = international;
            }
            else
            {
                inputTelephoneInternational.text = international;
            }
        }
        else if (numInternational == "")
        {
            phoneNumberRegex = phoneNumberRegex9;

            international = "33";
            inputTelephoneInternational.text = "33";
            imputRappelTelInternational.text = "33";
        }
        // Focus goes back to the phone field of the panel that raised the call.
        if (from == "info")
        {
            inputTelephone.Select();
        }
        else
        {
            imputRappelTel.Select();
        }
        testerTousChamps();
    }

    public void testerCP(string cp)
    {
        //tester le CP
        Debug.Log("tester CP");
        // Each pattern matches the whole entry: 5 digits, or 4 digits outside 33.
        Match match5 = Regex.Match(cp, CPRegex5);
        Match match4 = Regex.Match(cp, CPRegex4);

        bool bCP=false;
        // Under prefix 33 only five digits are accepted. Under any other prefix, "8001" fails
        // CPRegex5, matches CPRegex4 and is stored as "08001".
        if (international == "33")
        {
            if (match5.Success)
            {
                bCP=true;
            }
        }
        else
        {
            if (match5.Success)
            {
                bCP=true;
            }
            else if (match4.Success)
            {
                /*ajout d'un 0 devant un CP à 4 chiffres*/
                cp = "0" + cp;
                bCP=true;
            }
        }
        if (bCP)
        {
            CodePostal = cp;
        }
        else
        {
            // A rejected entry brings back the last accepted code in both panels, or empties both
            // when none has been accepted.
            if (CodePostal != "0")
            {
                inputCP.text = "" + CodePostal;
                imputRappelCP.text = "" + CodePostal;
            }
            else
            {
                inputCP.text = "";
                imputRappelCP.text = "";
            }
        }
        testerTousChamps();
        if (inputVille.gameObject.activeInHierarchy)
        {
            inputVille.Select();
        }
    }

    public void entrerVille(string vil)
    {
        if (vil != "")
        {
            ville = vil;
        }
        else
        {
            // An empty entry puts the previous city back. The field is looked up by object name,
            // so it has to be active and keep that name.
            GameObject.Find("InputVille").GetComponent<InputField>().text = ville;
        }
        testerTousChamps();
    }

    public void entrerNom(string nm)
    {
        if (nm != "")
        {
            nomU = nm;
        }
        else
        {
            GameObject.Find("InputNom").GetComponent<InputField>().text = nomU;
        }
        testerTousChamps();
    }

    public void testerTousChamps()
    {
        Debug.Log("tester tous champs");

        if (ville != "" && CodePostal != "0" && telephone != 0 && nomU != "")
        {
            Debug.Log("champs ok");
            // The number is checked again here because changing the prefix swaps the pattern
            // without re-testing the stored number. For example, with prefix 32 and 41234567 the
            // pattern is the 8-digit one and the length is 8, so the button is enabled. With 33
            // and that same number, the length is not 9, so the button stays off.
            if (
                (phoneNumberRegex == phoneNumberRegex8 && (telephone + "").Length == 9 && international == "32")
                || ((phoneNumberRegex == phoneNumberRegex9 && (telephone + "").Length == 9) || (phoneNumberRegex == phoneNumberRegex8 && (telephone + "").Length == 8))
                )
            {
                Debug.Log("tester tous regex");
                boutonValiderInfos.GetComponent<Button>().interactable = true;
            }
            else
            {
                Debug.Log("tester tous regex pas ok");

                boutonValiderInfos.GetComponent<Button>().interactable = false;
            }
        }
        else
        {
            Debug.Log("champs pas ok");
            boutonValiderInfos.GetComponent<Button>().interactable = false;
        }
    }


    public void validerInfos(bool bValider)
    {
        if (bValider)
        {
            // The header is only rewritten when name, city and postal code are all set; the phone
            // number is not checked here. true shows the SMS panel, and false marks a new project
            // and goes straight to the editor.
            if (nomU != "" && ville != "" && CodePostal != "0")
            {
                GameObject.Find("HeaderCPVille").GetComponent<Text>().text = "" + nomU + " - " + ville + " - " + CodePostal;
                scriptSave.majUI(1);
            }
            panneauRappel.SetActive(false);
            panneauInfos.SetActive(false);
            panneauSMS.SetActive(true);
        }
        else
        {
            if (nomU != "" && ville != "" && CodePostal != "0")
            {
                GameObject.Find("HeaderCPVille").GetComponent<Text>().text = "" + nomU + " - " + ville + " - " + CodePostal;
                scriptSave.majUI(1);
            }
            Global.bNouveauProjet = true;
            ouvrirAppli();
        }
    }


    public void ouvrirAppli()
    {
        Global.bRechargeUI = false;
        // The welcome panel is turned back on before its parent is hidden below, so it shows again
        // the next time that parent is shown.
        panneauAccueil.SetActive(true);
        panneauInfos.SetActive(false);
        panneauSMS.SetActive(false);
        panneauOuvrir.SetActive(false);
        panneauRappel.SetActive(false);
        //car c'est Parent>UI>Panel si on est dans le loademplacement dans le cas du nouveau projet ou du previw rapide
        panneauAccueil.transform.parent.gameObject.SetActive(false);

        boutonsHeader.SetActive(true);
        infosHeader.SetActive(true);
        deroulantsHeader.SetActive(true);
        toggleDimensions.SetActive(true);
        toggleMasquages.SetActive(true);

        //pour ralentir le chargement car c'en pas sur qu'il soit toujours au bon endroit 
        scrollWait.size = 0.2f;
        //affichage du conteneur alerte
        conteneurAlerte.alpha = 1f;
        conteneurAlerte.interactable = true;
        conteneurAlerte.blocksRaycasts = true;
        //apparition du panneau attente
        panneauWait.SetActive(true);

        // Both palissade lines are updated before InitPiste(true) runs.
        palissadeHaut.majLigne();
        palissadeBas.majLigne();

        scriptPiste.InitPiste(true);
    }

    /// <summary>
    /// Waits one second, then sets the wait bar to half and calls three of the loaders. It does not
    /// call openCouleurs, which lanceSuiteOpenAccessories calls first and with no delay.
    /// </summary>
    IEnumerator waitForAccessories()
    {
        /*ajour de ca comme les animation ne sont pas toujours au bon endroit (tween alpha de la boite alerte)
        on fait une pause de 1 seconde*/
        yield return new WaitForSeconds(1);
        scrollWait.size = 0.5f;
        scriptSave.openGrilles();
        scriptSave.openPoteaux();
        scriptSave.openAccessoires();
    }
    public void lanceSuiteOpenAccessories()
    {
        scrollWait.size = 0.5f;
        scriptSave.openCouleurs();
        scriptSave.openGrilles();
        scriptSave.openPoteaux();
        scriptSave.openAccessoires();
    }

    /// <summary>
    /// In resultat each entry is an int[] whose index 1 selects the side. resultat2 uses index 2
    /// for the side. resultat3 holds string[] entries: index 0 is passed through, index 1 is parsed
    /// as an int and index 2 is the side as text. Side 0 is the top palissade, 1 the bottom one, 2
    /// the left fronton and 3 the right one.
    /// </summary>
    public ArrayList resultat=new ArrayList();
    public ArrayList resultat2 = new ArrayList();
    public ArrayList resultat3 = new ArrayList();

    public void rafficherGrillesPerso()
    {
        foreach (int[] s in resultat)
        {
            // A side value outside 0-3 is skipped silently. An entry that is not an int[] throws
            // at the foreach cast.
            switch (s[1])
            {
                case 0:
                    palissadeHaut.rafficheGrillePerso(s);
                    break;
                case 1:
                    palissadeBas.rafficheGrillePerso(s);
                    break;
                case 2:
                    frontonGauche.rafficheGrillePerso(s);
                    break;
                case 3:
                    frontonDroite.rafficheGrillePerso(s);
                    break;
            }
        }
    }

    public void rafficherPoteauxPerso()
    {
        foreach(int[] s in resultat2)
        {
            switch (s[2])
            {
                case 0:
                    palissadeHaut.raffichePoteauPerso(s);
                    break;
                case 1:
                    palissadeBas.raffichePoteauPerso(s);
                    break;
                case 2:
                    frontonGauche.raffichePoteauPerso(s);
                    break;
                case 3:
                    frontonDroite.raffichePoteauPerso(s);
                    break;
            }
        }

		/*a la fin de l'affichage des elements on ferme le panneau attente*/
		conteneurAlerte.alpha = 0;
        conteneurAlerte.interactable = false;
        conteneurAlerte.blocksRaycasts = false;
		panneauWait.SetActive(false);
		scrollWait.size = 0;

        // This method runs at the end of loading. It hides the wait panel, builds the track and
        // clears bBloquerNouveau, so it has to be called after the other lists have been drawn.
        scriptPiste.construirePiste();
        Global.bBloquerNouveau = false;
    }

    public void rafficherAccessoiresPalissade()
    {
        ArrayList supprTab = new ArrayList();
        // The first pass adds every palissade accessory before any fronton accessory is added in
        // the second pass. int.Parse throws if index 1 is not a number.
        foreach (string[] s in resultat3)
        {
            switch (s[2])
            {
                case "0":
                    palissadeHaut.ajoutAccessoire(s[0], int.Parse(s[1]));
                    supprTab.Add(s);
                    break;
                case "1":
                    palissadeBas.ajoutAccessoire(s[0], int.Parse(s[1]));
                    supprTab.Add(s);
                    break;
            }
        }
        foreach (string[] s in resultat3)
        {
            switch (s[2])
            {
                case "2":
                    frontonGauche.ajoutAccessoire(s[0], int.Parse(s[1]));
                    supprTab.Add(s);
                    break;
                case "3":
                    frontonDroite.ajoutAccessoire(s[0], int.Parse(s[1]));
                    supprTab.Add(s);
                    break;
            }
        }
        // Handled entries are removed only here, because removing them from an ArrayList while a
        // foreach runs over it throws. Entries with any other side code stay in resultat3.
        foreach (string[] s in supprTab)
        {
            resultat3.Remove(s);
        }
    }
}
