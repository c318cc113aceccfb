/*
 * Acts as a drop target while an accessory is dragged. On drag-over it shows a red box sized to
 * the accessory and registers itself in Global.CapteurReceptionAccessoire, and on drag-out or when
 * disabled it removes the box and clears that registration.
 */
using UnityEngine;

public class capteurAccessoire : MonoBehaviour
{
    public bool rotatePlacedObject;
    private GameObject bloc;
    /// <summary>
    /// Position index set through setIndiceBloc; it stays -1 until assigned.
    /// </summary>
    public int indiceBloc = -1;

    public void setIndiceBloc(int indice)
    {
        indiceBloc = indice;
    }

    public int getIndiceBloc()
    {
        return indiceBloc;
    }

    void OnDragOver(GameObject draggedObject)
    {
        if (Global.bDragAccessoire)
        {
            // Each drag-over replaces the box, so only one is ever shown and tracked for destruction.
            Destroy(bloc);
            bloc = (GameObject)Instantiate(Resources.Load("objets/utils/conteneurBoiteRouge"), gameObject.transform.position, Quaternion.Euler(0, 0, 0));
            int tailleAccessoire = Global.tailleAccessoireInsert;
            // Grandparent names containing "Gauche" or "Droite" lay the box along z and all others
            // along x, so a size of 3 gives 0.5×1×3 on those sides and 3×1×0.5 elsewhere.
            if (gameObject.transform.parent.parent.name.Contains("Gauche") || gameObject.transform.parent.parent.name.Contains("Droite"))
            {
                bloc.transform.localScale = new Vector3(0.5f, 1f, tailleAccessoire);

            }
            else
            {
                bloc.transform.localScale = new Vector3(tailleAccessoire, 1, 0.5f);
            }
            Global.CapteurReceptionAccessoire = gameObject;
        }

    }

    void OnDragOut(GameObject draggedObject)
    {

        if (Global.bDragAccessoireLache || Global.bDragAccessoire)
        {
            Global.bDragAccessoireLache = false;
            Destroy(bloc);
            Global.CapteurReceptionAccessoire = null;
        }
    }
    public void OnDisable()
    {
        Destroy(bloc);
        // Only the sensor that is currently registered clears the shared target, so disabling any
        // other sensor keeps the current one in place.
        if (Global.CapteurReceptionAccessoire == gameObject)
        {
            Global.bDragAccessoireLache = false;
            Global.CapteurReceptionAccessoire = null;
        }
    }
}
