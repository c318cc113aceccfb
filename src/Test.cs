using UnityEngine;

public class test : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Public so a UI event or another script can invoke it.
    /// </summary>
    public void toto() 
    {
        Debug.Log("toto");
    }
}
