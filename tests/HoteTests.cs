/*
 * Drives the scene-only jobs through text commands sent with Action and reads component state
 * back: motion states on animated panels, canvas and sprite state on menus, camera position under
 * held axes, screen mode and the quit flag. Etat is the shared probe for motion states.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The jobs that need nothing but the scene: animated panels and menus, the player, quit, fullscreen, help.
public class HoteTests : Banc
{
    public HoteTests() : base(true) { }

    /// <summary>
    /// Scans every EMSimpleMotion on the object's GameObject, not only the one Composant returns,
    /// and gives the state of the first whose motionName matches. It returns null when none
    /// matches, so a wrong name fails the equality check instead of throwing.
    /// </summary>
    static string Etat(string objet, string motion)
    {
        foreach (var m in Composant<EMSimpleMotion>(objet).GetComponents<EMSimpleMotion>())
            if (m.motionName == motion) return m.etat;
        return null;
    }

    [Theory]
    [InlineData("Etape1", "lancerAnim", "Motion1-off", false)]
    [InlineData("Etape2", "lancerAnimAutres", "Motion2-on", true)]
    [InlineData("Etape1", "lancerAnimOff", "Motion-1-off", false)]
    [InlineData("Etape2", "lancerAnimOff2", "Motion-2-off", false)]
    [InlineData("Etape3", "lancerAnim3", "Motion3-on", true)]
    [InlineData("PanelE11", "ouvrirPanneau11", "MotionP1-1", false)]
    [InlineData("PanelE12", "ouvrirPanneau12", "MotionP1-2", false)]
    [InlineData("PanelE13", "ouvrirPanneau13", "MotionP1-3", false)]
    [InlineData("PanelE21", "ouvrirPanneau21", "MotionP2-1", false)]
    [InlineData("PanelE31", "ouvrirPanneau31", "MotionP3-1", false)]
    [InlineData("PanelE33", "ouvrirPanneau33", "MotionP3-3", false)]
    [InlineData("PanelE41", "ouvrirPanneau41", "MotionP4-1", false)]
    [InlineData("PanelE51", "ouvrirPanneau51", "MotionP5-1", false)]
    [InlineData("PanelE61", "ouvrirPanneau61", "MotionP6-1", false)]
    [InlineData("PanelE71", "ouvrirPanneau71", "MotionP7-1", false)]
    public void PanneauxAnimesJouentOuRembobinent(string panneau, string gestionnaire, string motion, bool bInverse)
    {
        // The flag is formatted by bool.ToString, so it goes out as True or False, and bInverse
        // picks which one plays. For Etape2 lancerAnimAutres (bInverse true), False plays
        // Motion2-on and True rewinds it.
        Action(panneau + " " + gestionnaire + " " + !bInverse);
        Assert.Equal("played", Etat(panneau, motion));
        Action(panneau + " " + gestionnaire + " " + bInverse);
        Assert.Equal("rewound", Etat(panneau, motion));
    }

    [Fact]
    public void MasquerEtape2RemetPuisJoue()
    {
        // Hiding and returning swap: true plays the hide motion and resets the return one, and
        // false does the reverse.
        Action("Etape2 masquerEtape2 true");
        Assert.Equal("played", Etat("Etape2", "Motion2-masquer"));
        Assert.Equal("reset", Etat("Etape2", "Motion2-retour"));
        Action("Etape2 masquerEtape2 false");
        Assert.Equal("reset", Etat("Etape2", "Motion2-masquer"));
        Assert.Equal("played", Etat("Etape2", "Motion2-retour"));
    }

    [Fact]
    public void MenusDeroulantsEtPiedDePage()
    {
        // The menu header starts inactive, so it is switched on and the engine run before its menu
        // gets any action.
        Hote.Trouver("DeroulantsHeader").SetActive(true);
        Moteur.Executer();
        Action("MenuDeroulantProjet lancerAnim true");
        // The dump reply names the clip that is playing, so opening and closing are told apart by
        // the forward and Reverse clips. The canvas group blocks raycasts only while the menu is
        // open.
        Assert.Contains("playing=AnimMenusDeroulants@", Action("dump MenuDeroulantProjet 0"));
        Assert.True(Composant<CanvasGroup>("MenuDeroulantProjet").blocksRaycasts);
        Action("MenuDeroulantProjet lancerAnim false");
        Assert.Contains("playing=AnimMenusDeroulantsReverse@", Action("dump MenuDeroulantProjet 0"));
        Assert.False(Composant<CanvasGroup>("MenuDeroulantProjet").blocksRaycasts);

        Action("Etape2 ouvrirMenu");
        // The footer sprite suffix gives the state: _1 after opening, _0 after closing.
        Assert.Equal("footer-etape2-all-536x226_1", Composant<Image>("Etape2").overrideSprite.name);
        Action("Etape3 fermerMenu");
        Assert.Equal("footer-etape3-all-526x226_0", Composant<Image>("Etape3").overrideSprite.name);
    }

    [Fact]
    public void JoueurAvanceSelonVitesseAxeEtTemps()
    {
        float x = Hote.Trouver("CameraMain").transform.position.x;
        System.Threading.Thread.Sleep(500);  // the wait for the next action does not count
        Action("hold Horizontal 1 0.5");
        // The move is speed times axis times held time: with axis 1 held for 0.5 s, the 2 to 3
        // range accepts speeds of 4 to 6 units per second.
        Assert.InRange(Hote.Trouver("CameraMain").transform.position.x - x, 2f, 3f);
        // an incomplete action leaves no axis held
        x = Hote.Trouver("CameraMain").transform.position.x;
        Assert.Contains("incomplete action", Action("hold Horizontal 1"));
        Action("hold Vertical 1 0.2");
        // x is unchanged after the Vertical hold, which would fail if the incomplete Horizontal
        // hold had stayed active.
        Assert.Equal(x, Hote.Trouver("CameraMain").transform.position.x);
        Assert.Contains("toto", Action("Global toto"));
    }

    [Fact]
    public void QuitterPleinEcranEtAide()
    {
        // swithGlobal toggles the screen mode: the first call goes fullscreen at 1920 wide, the
        // second returns to a 960 by 600 window.
        Action("Global swithGlobal");
        Assert.True(Screen.fullScreen);
        Assert.Equal(1920, Screen.width);
        Action("Global swithGlobal");
        Assert.Equal((960, 600, false), (Screen.width, Screen.height, Screen.fullScreen));
        Assert.Contains("OpenURL https://www.youtube.com/watch?v=kCbqtW8AEi0", Action("Global lancerAideVideo"));
        Action("Global QuitterAppli");
        Assert.True(Moteur.bQuitte);
    }
}
