using UnityEngine;

/// <summary>
/// Unity still calls these empty Start and Update methods every frame.
/// </summary>
public class poteauAttaches : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
