// Replacement of the third-party UI-motion asset (own code, written from its callers in notifierAnimPanneaux):
// one component per motion name on a panel; playing, rewinding or resetting a motion changes that motion's state.
using UnityEngine;

public class EMSimpleMotion : MonoBehaviour
{
    public string motionName;
    public string etat = "reset";

    public void PlayMotion(string motionName) => Changer(motionName, "played");
    public void RewindMotion(string motionName) => Changer(motionName, "rewound");
    public void Reset(string motionName) => Changer(motionName, "reset");

    void Changer(string nom, string nouvelEtat)
    {
        foreach (var m in gameObject.GetComponents<EMSimpleMotion>())
            if (m.motionName == nom)
            {
                m.etat = nouvelEtat;
                Debug.Log(gameObject.name + ": motion " + nom + " " + nouvelEtat);
                return;
            }
        Debug.LogError(gameObject.name + ": no motion " + nom);
    }
}
