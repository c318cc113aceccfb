using UnityEngine;

/// <summary>
/// Camera du but : tourne autour du but (son parent), a distance metres, en partant de l'angle initialAngleX (degres)
/// autour de l'axe vertical du monde. Le but est couche (prefab en Z haut) : son axe Y local n'est pas la verticale.
/// </summary>
public class cameraOrbitale : MonoBehaviour
{
    public float initialAngleX = 70;
    public float distance = 8;

    void Start()
    {
        transform.rotation = Quaternion.Euler(0, initialAngleX, 0);
        transform.position = transform.parent.position + transform.rotation * new Vector3(0, 0, -distance);
    }
}
