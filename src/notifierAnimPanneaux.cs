/*
 * Exposes one public method per motion of the EMSimpleMotion component on the same object, each
 * taking a bool that chooses between playing the named motion and rewinding it. The component is
 * fetched on every call, so the object must carry one, and each string must match a motion name
 * defined on it exactly. The flag's sense varies: in lancerAnimAutres and lancerAnim3 true
 * rewinds, and masquerEtape2 plays a motion whichever value it gets.
 */
using UnityEngine;

public class notifierAnimPanneaux : MonoBehaviour
{
    /// <summary>
    /// True plays Motion1-off and false rewinds it.
    /// </summary>
    public void lancerAnim(bool bJouer)
    {
        if (bJouer)
        {
            this.gameObject.GetComponent<EMSimpleMotion>().PlayMotion("Motion1-off");
        }
        else
        {
            this.gameObject.GetComponent<EMSimpleMotion>().RewindMotion("Motion1-off");
        }
    }

    /// <summary>
    /// Inverted flag: false plays Motion2-on and true rewinds it.
    /// </summary>
    public void lancerAnimAutres(bool bRembobiner)
    {
        if (!bRembobiner)
        {
            this.gameObject.GetComponent<EMSimpleMotion>().PlayMotion("Motion2-on");
        }
        else
        {
            this.gameObject.GetComponent<EMSimpleMotion>().RewindMotion("Motion2-on");
        }
    }

    /// <summary>
    /// Drives Motion-1-off, with a hyphen after Motion, which is a different name from the
    /// Motion1-off used by lancerAnim.
    /// </summary>
    public void lancerAnimOff(bool bJouer)
    {
        if (bJouer)
        {
            this.gameObject.GetComponent<EMSimpleMotion>().PlayMotion("Motion-1-off");
        }
        else
        {
            this.gameObject.GetComponent<EMSimpleMotion>().RewindMotion("Motion-1-off");
        }
    }

    /// <summary>
    /// Resets both Motion2-retour and Motion2-masquer before playing one of them: false plays
    /// Motion2-retour, true plays Motion2-masquer.
    /// </summary>
    public void masquerEtape2(bool bMasquer)
    {
        this.gameObject.GetComponent<EMSimpleMotion>().Reset("Motion2-retour");
        this.gameObject.GetComponent<EMSimpleMotion>().Reset("Motion2-masquer");
        if (!bMasquer)
        {
            this.gameObject.GetComponent<EMSimpleMotion>().PlayMotion("Motion2-retour");

        }
        else
        {
            this.gameObject.GetComponent<EMSimpleMotion>().PlayMotion("Motion2-masquer");
        }
    }

    /// <summary>
    /// Same play-or-rewind pattern as lancerAnimOff, for Motion-2-off.
    /// </summary>
    public void lancerAnimOff2(bool bJouer)
    {
        if (bJouer)
        {
            this.gameObject.GetComponent<EMSimpleMotion>().PlayMotion("Motion-2-off");
        }
        else
        {
            this.gameObject.GetComponent<EMSimpleMotion>().RewindMotion("Motion-2-off");
        }
    }

    /// <summary>
    /// Inverted flag like lancerAnimAutres: true rewinds Motion3-on and false plays it.
    /// </summary>
    public void lancerAnim3(bool bRembobiner)
    {
        if (bRembobiner)
        {
            this.gameObject.GetComponent<EMSimpleMotion>().RewindMotion("Motion3-on");
        }
        else
        {
            this.gameObject.GetComponent<EMSimpleMotion>().PlayMotion("Motion3-on");
        }
    }

    /// <summary>
    /// The ouvrirPanneau methods share one pattern: the two digits in the method name give MotionP,
    /// the first digit, a hyphen and the second digit. For example, ouvrirPanneau33 drives
    /// MotionP3-3. True plays the motion and false rewinds it.
    /// </summary>
    public void ouvrirPanneau11(bool bOuvrir)
    {
        if (bOuvrir)
        {
            this.gameObject.GetComponent<EMSimpleMotion>().PlayMotion("MotionP1-1");
        }
        else
        {
            this.gameObject.GetComponent<EMSimpleMotion>().RewindMotion("MotionP1-1");
        }
    }

    public void ouvrirPanneau12(bool bOuvrir)
    {
        if (bOuvrir)
        {
            this.gameObject.GetComponent<EMSimpleMotion>().PlayMotion("MotionP1-2");
        }
        else
        {
            this.gameObject.GetComponent<EMSimpleMotion>().RewindMotion("MotionP1-2");
        }
    }

    public void ouvrirPanneau13(bool bOuvrir)
    {
        if (bOuvrir)
        {
            this.gameObject.GetComponent<EMSimpleMotion>().PlayMotion("MotionP1-3");
        }
        else
        {
            this.gameObject.GetComponent<EMSimpleMotion>().RewindMotion("MotionP1-3");
        }
    }

    public void ouvrirPanneau21(bool bOuvrir)
    {
        if (bOuvrir)
        {
            this.gameObject.GetComponent<EMSimpleMotion>().PlayMotion("MotionP2-1");
        }
        else
        {
            this.gameObject.GetComponent<EMSimpleMotion>().RewindMotion("MotionP2-1");
        }
    }

    public void ouvrirPanneau31(bool bOuvrir)
    {
        if (bOuvrir)
        {
            this.gameObject.GetComponent<EMSimpleMotion>().PlayMotion("MotionP3-1");
        }
        else
        {
            this.gameObject.GetComponent<EMSimpleMotion>().RewindMotion("MotionP3-1");
        }
    }

    public void ouvrirPanneau41(bool bOuvrir)
    {
        if (bOuvrir)
        {
            this.gameObject.GetComponent<EMSimpleMotion>().PlayMotion("MotionP4-1");
        }
        else
        {
            this.gameObject.GetComponent<EMSimpleMotion>().RewindMotion("MotionP4-1");
        }
    }

    public void ouvrirPanneau51(bool bOuvrir)
    {
        if (bOuvrir)
        {
            this.gameObject.GetComponent<EMSimpleMotion>().PlayMotion("MotionP5-1");
        }
        else
        {
            this.gameObject.GetComponent<EMSimpleMotion>().RewindMotion("MotionP5-1");
        }
    }

    public void ouvrirPanneau61(bool bOuvrir)
    {
        if (bOuvrir)
        {
            this.gameObject.GetComponent<EMSimpleMotion>().PlayMotion("MotionP6-1");
        }
        else
        {
            this.gameObject.GetComponent<EMSimpleMotion>().RewindMotion("MotionP6-1");
        }
    }
    public void ouvrirPanneau71(bool bOuvrir)
    {
        if (bOuvrir)
        {
            this.gameObject.GetComponent<EMSimpleMotion>().PlayMotion("MotionP7-1");
        }
        else
        {
            this.gameObject.GetComponent<EMSimpleMotion>().RewindMotion("MotionP7-1");
        }
    }

    public void ouvrirPanneau33(bool bOuvrir)
    {
        if (bOuvrir)
        {
            this.gameObject.GetComponent<EMSimpleMotion>().PlayMotion("MotionP3-3");
        }
        else
        {
            this.gameObject.GetComponent<EMSimpleMotion>().RewindMotion("MotionP3-3");
        }
    }
}
