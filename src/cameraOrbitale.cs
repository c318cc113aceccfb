using UnityEngine;

/// <summary>
/// Camera du but : tourne autour du but, en partant de l'angle initialAngleX (degres) autour de l'axe vertical.
/// </summary>
public class cameraOrbitale : MonoBehaviour
{
    public float initialAngleX = 70;

    void Start()
    {
        transform.localRotation = Quaternion.Euler(0, initialAngleX, 0);
    }
}
