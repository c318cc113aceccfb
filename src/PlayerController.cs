using UnityEngine;

public class PlayerController : MonoBehaviour {
    public int speed;

    // Start is called before the first frame update
    void Start () {

    }

    // Update is called once per frame
    void Update () {
        float x = Input.GetAxis ("Horizontal");
        float z = Input.GetAxis ("Vertical");

        Vector3 pos = transform.position;
        // Multiplying by Time.deltaTime makes speed a rate in units per second, so a full axis
        // with speed 5 moves 5 units each second.
        pos.x += x * speed * Time.deltaTime;
        pos.z += z * speed * Time.deltaTime;
        transform.position = pos;
    }
}
